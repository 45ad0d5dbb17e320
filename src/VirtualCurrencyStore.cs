/*
 * Singleton that holds the PlayFab catalog and splits it into lists by ItemClass. Assigning
 * Catalog sorts the items, raises CatalogSet, then copies virtual-currency prices onto the local
 * cosmetic items. Those local items come from Storage when its storageLoaded event fires.
 * SetLocalCatalog only swaps the list, so prices are copied only when UpdateCosPrices runs after
 * both the catalog and the local list exist.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class VirtualCurrencyStore : MonoBehaviour
{
    public static VirtualCurrencyStore vcs;
    public delegate void VirtualItemsEvent();
    /// <summary>
    /// Raised inside SortCatalog before catalogSorted is set to true, so handlers still see
    /// catalogSorted as false.
    /// </summary>
    public static event VirtualItemsEvent CatalogSet;

    List<CatalogItem> catalog;
    public List<CatalogItem> cosmetics;
    public List<CosmeticItem> localCosmetics;
    public List<CatalogItem> rmItems;
    public List<CatalogItem> mixedBundles;
    public List<CatalogItem> prizeBundles;   

    public bool catalogSorted = false;

    public List<CatalogItem> Catalog
    {
        get{return catalog;}
        // Sorting has to come first because UpdateCosPrices walks the cosmetics list that
        // SortCatalog fills.
        set{catalog = value; SortCatalog(); UpdateCosPrices();}
    }

    private void Awake(){
        if(vcs == null){
            DontDestroyOnLoad(this.gameObject);
            vcs = this;
        }else if(vcs != this){
            Destroy(this.gameObject);
        }
        // Every instance subscribes, including a duplicate that is about to be destroyed.
        // OnDestroy removes the handler again.
        Storage.storageLoaded += SetLocalCatalog;
    }

    private void OnDestroy(){
        Storage.storageLoaded -= SetLocalCatalog;
    }

    /// <summary>
    /// Appends to the existing lists without clearing them, so those lists must be non-null, as
    /// Unity's serializer leaves public list fields. Four classes (creditsBundle, gemsBundle,
    /// singleItem, rmBundle) all go to rmItems, and unknown classes are skipped.
    /// </summary>
    private void SortCatalog(){
        foreach(CatalogItem cItem in catalog)
        {
            if(cItem.ItemClass == "cosmeticItem"){
                cosmetics.Add(cItem);
            }
            else if(cItem.ItemClass == "creditsBundle"){
                rmItems.Add(cItem);
            }
            else if(cItem.ItemClass == "gemsBundle"){
                rmItems.Add(cItem);
            }
            else if(cItem.ItemClass == "mixedBundle"){
                mixedBundles.Add(cItem);
            }
            else if(cItem.ItemClass == "prizeBundle"){
                prizeBundles.Add(cItem);
            }
            else if(cItem.ItemClass == "singleItem"){
                rmItems.Add(cItem);
            }
            else if(cItem.ItemClass == "rmBundle"){
                rmItems.Add(cItem);
            }
        }
        if (CatalogSet != null)
        {
            CatalogSet();
        }
        catalogSorted = true;
    }

    /// <summary>
    /// For each cosmetic catalog item matched by id to a local item, sets the price from its "CR"
    /// or "GE" entry. If both entries exist, the one enumerated last wins. For example, a price map
    /// of {CR: 500} gives price 500.
    /// </summary>
    public void UpdateCosPrices(){
        print("updating cosmetic item prices");
        if(catalog != null && localCosmetics != null){
            foreach(CatalogItem i in cosmetics){
                foreach(CosmeticItem j in localCosmetics){
                    if(i.ItemId == j.pf_item_id){
                        foreach(var kvp in i.VirtualCurrencyPrices){
                            if(kvp.Key == "CR" || kvp.Key == "GE"){
                                j.price = System.Convert.ToInt32(kvp.Value);                        
                            }
                        }                        
                    }
                }
            }
        }
    }

    public void SetLocalCatalog(){
        localCosmetics = Storage.st.allCosItems;
    }
}
