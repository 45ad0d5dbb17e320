/*
 * Singleton MonoBehaviour that sets up Unity IAP with a fixed list of consumable product ids plus
 * one non-consumable, starts purchases, and hands finished purchases to PlayFabController for
 * receipt validation. INIT_IAP must run first. The store then calls OnInitialized, which stores
 * the controller and extensions. IsInitialized checks both, and OnPurchaseClicked and
 * RestorePurchases refuse to act until they are set. Purchase outcomes arrive through the
 * IStoreListener callbacks, which raise the static PurchaseSuccess and PurchaseFailed delegates.
 * ProcessPurchase looks up item classes in VirtualCurrencyStore.vcs.rmItems, so the catalog should
 * be sorted before consumables are bought.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Serialization;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using PlayFab;
using PlayFab.ClientModels;

public class UnityIAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// The first instance to run Awake claims this and survives scene loads; any later copy
    /// destroys its own GameObject.
    /// </summary>
    public static UnityIAPManager unityiap_manager;
    /// <summary>
    /// Stays null until OnInitialized runs. OnInitializeFailed leaves it null, so IsInitialized
    /// stays false.
    /// </summary>
    public IStoreController controller;
    private IExtensionProvider extensions;

    /// <summary>
    /// These are plain static delegate fields, not events. Callers combine handlers with +=, and
    /// every invocation here is guarded by a null check.
    /// </summary>
    public static IAPError PurchaseFailed;
    public static IAPError PurchaseSuccess;

    public delegate void IAPError();

    /// <summary>
    /// INIT_IAP appends the ids to this list, so any ids set in the inspector are registered too.
    /// ProcessPurchase also uses this list to decide which purchases to validate as catalog items.
    /// </summary>
    public List<string> con_productIds;
    public List<string> nonCon_productIds;
    public int count = 0;

    /// <summary>
    /// INIT_IAP and FindOwnedProducts use doubleCoins, but ProcessPurchase compares against the
    /// literal "dc001" rather than this field.
    /// </summary>
    public string disable_adsID = "da001";
    public string doubleCoins = "dc001";

    private static Action<bool> btk;

    private void Awake(){
        if(unityiap_manager == null){
            DontDestroyOnLoad(this.gameObject);
            unityiap_manager = this;
        }
        else if(unityiap_manager != this){
            Destroy(this.gameObject);
        }
    }
    private void OnDisable(){}

    /// <summary>
    /// Returns early once the controller and extensions exist. Otherwise it builds the product list
    /// and starts asynchronous store initialization.
    /// </summary>
    public void INIT_IAP(){
        if (IsInitialized()) {
            print("IAP already initialized...returning");
            return;
        }

        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);
        con_productIds.Add("cb000");
        con_productIds.Add("cb001");
        con_productIds.Add("cb002");
        con_productIds.Add("cb003");
        con_productIds.Add("cb004");
        con_productIds.Add("gb000");
        con_productIds.Add("gb001");
        con_productIds.Add("gb002");
        con_productIds.Add("gb003");
        con_productIds.Add("gb004");
        con_productIds.Add("gb003");
        con_productIds.Add("sb001");
        con_productIds.Add("sb002");
        con_productIds.Add("sb003");
        // Every entry is registered as Consumable. The doubleCoins id is added separately as
        // NonConsumable.
        foreach(string s in con_productIds){
            builder.AddProduct(s, ProductType.Consumable);
        }
        builder.AddProduct(doubleCoins, ProductType.NonConsumable);
        // Returns right away. The result arrives later through OnInitialized or OnInitializeFailed
        // on this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        print("UNITY IAP - OnInitialized: PASS");

        this.controller = controller;
        this.extensions = extensions;
    }

    public bool IsInitialized(){
        return (controller != null && extensions != null);
    }
    
    
    /// <summary>
    /// Only logs the reason. A reason with no case here gets only the first print. Either way the
    /// manager stays uninitialized.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        print("UnityIAP Initialization FAILED!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;

                case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("No products available for purchase!");
                break;

            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("Billing disabled!");
                break;
        }
    }

    /// <summary>
    /// Buying needs IAP initialized plus a logged-in PlayFab session with its inventory checked.
    /// Each failure path, including an exception, raises PurchaseFailed. The success path only
    /// starts the purchase, and its outcome arrives in ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public void OnPurchaseClicked(string itemID)
    {
        try
        {
            if (IsInitialized() && PlayFabController.playfab_control.logged_in && PlayFabController.playfab_control.inventoryChecked)
            {
                Product product = controller.products.WithID(itemID);

                if (product != null && product.availableToPurchase)
                {
                    print(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    controller.InitiatePurchase(product);
                }
                else
                {
                    if(PurchaseFailed != null){ PurchaseFailed(); }
                    print("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                if(PurchaseFailed != null){ PurchaseFailed(); }
                print("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            if(PurchaseFailed != null){ PurchaseFailed(); }
            print("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    /// <summary>
    /// Consumable ids raise PurchaseSuccess and are then validated through PlayFab with the item
    /// class found in rmItems. The "dc001" id is validated as "doubleCredits" unless PlayFab
    /// already reports that item. Returning Complete tells Unity IAP the transaction is finished
    /// whatever the validation result.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        print("Unity IAP -- Process purchase start");
        print(e.purchasedProduct.definition.id);
        if(con_productIds.Contains(e.purchasedProduct.definition.id)){
            if(PurchaseSuccess != null){ PurchaseSuccess(); }
            // Find returns null when no catalog item has this id. The null-conditional access then
            // passes a null item class instead of throwing.
            CatalogItem rmItem = VirtualCurrencyStore.vcs.rmItems.Find(item => item.ItemId == e.purchasedProduct.definition.id);
            print("Validating item of class: " + rmItem?.ItemClass);
            PlayFabController.playfab_control.ValidatePurchase(e, "Google", rmItem?.ItemClass);
        }
        if(e.purchasedProduct.definition.id == "dc001"){
            print("Process purchase dc001");
            try
            {
                if(!PlayFabController.playfab_control.playfabDoubleItem){
                    PlayFabController.playfab_control.ValidatePurchase(e, "Google", "doubleCredits");
                }
                else{print("Already have playfabdoubleitem --- not validating through playfab");}
            }
            catch(Exception ex)
            {
                print(ex.Message);
                print(ex.StackTrace);
            }
        }
        print("Process purchase end");
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) 
    {
        if(PurchaseFailed != null){ PurchaseFailed();}
        else{print("Purchase Failed Event is null...damn son");}
        print("Purchase failed: " + product.definition.id);
        print("reason:" + reason);
        print(product);
    }

    /// <summary>
    /// Restoring works only on iOS and macOS, through the Apple extension. The callback reports
    /// just whether the restore ran, and restored products are delivered again through
    /// ProcessPurchase.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            print("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            print("RestorePurchases started ...");

            var apple = extensions.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions(
                (result) =>
                {
                    print("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
        }
        else
        {
            print("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// The controller is dereferenced before the try block, so calling this before initialization
    /// throws out of the method. A null product or a missing receipt is caught or logged inside.
    /// </summary>
    private void FindOwnedProducts(){
        var IAP_Product_DC = controller.products.WithID(doubleCoins);
        try{
            if(IAP_Product_DC.hasReceipt){
                print("Has double credits receipt!");
                // Records ownership in the locally stored player data, separately from the PlayFab
                // flag checked below.
                Storage.st.pd.twocreditsIAP = true;

                if(!PlayFabController.playfab_control.playfabDoubleItem){
                    
                }
            }
            else{
                print("Does not have credits receipt!");
            }
        }
        catch(Exception ex){
            print(ex.Message);
            print(ex.StackTrace);
        }
    }
}
