/*
 * Checks in-app purchases against the purchasing module and the simulated title server. Tapped
 * packs reach the store, where every purchase fails, so balances stay as they started. Receipts
 * built by Bought and passed straight to ProcessPurchase credit gems only once the server accepts
 * receipts, with the amount taken from the catalog bundle. A double-credits receipt and the
 * Android restore message are checked as well.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class IAPTests
{
    static TitlePlayer Me => PlayFabTitle.FindPlayer(SystemInfo.deviceUniqueIdentifier);

    /// <summary>
    /// The receipt nests JSON in strings: Payload is a string holding json and signature, and json
    /// is a string naming the product, so the id sits two serializations deep. Every call reuses
    /// transaction t1.
    /// </summary>
    static Product Bought(string id)
    {
        Product p = UnityIAPManager.unityiap_manager.controller.products.WithID(id);
        string json = new JObject { ["productId"] = id }.ToString();
        string payload = new JObject { ["json"] = json, ["signature"] = "s" }.ToString();
        p.receipt = new JObject { ["Store"] = "GooglePlay", ["TransactionID"] = "t1", ["Payload"] = payload }.ToString();
        return p;
    }

    [Fact]
    public void TapOnAGemsPackShowsItAndEndsUnpaidWithNothingAdded()
    {
        Scene.Start();
        RMPack pack = Scene.Make<RMPack>(p => p.pack_id = "gb001");
        // Set to "-" so the check below shows that the pack wrote the store's price string over
        // it.
        pack.price_text.text = "-";
        Host.Frame();
        Assert.Equal("500 Gems", pack.gems_text.text);
        Assert.Equal(UnityIAPManager.unityiap_manager.controller.products.WithID("gb001").metadata.localizedPriceString, pack.price_text.text);

        pack.PurchaseBundle();

        Assert.Contains("Purchase failed: gb001", Host.log);
        Assert.Equal(20, Storage.st.pd.GetTotalGemsCurrency());
        Assert.Equal(300, Storage.st.pd.GetTotalCurrency());
        Assert.Equal(20, Me.Balance("GE"));
    }

    [Fact]
    public void APackShownOfflineFillsWhenALaterLoginBringsTheCatalog()
    {
        Scene.Start(() => PlayFabTitle.Reachable = false);
        RMPack pack = Scene.Make<RMPack>(p => p.pack_id = "gb001");
        Host.Frame();
        pack.PurchaseBundle();
        // Offline, no catalog has arrived, so the gems text stays empty.
        Assert.Equal("", pack.gems_text.text);

        PlayFabTitle.Reachable = true;
        PlayFabController.playfab_control.LoginWithDeviceID(false);
        Assert.Equal("500 Gems", pack.gems_text.text);
        pack.PurchaseBundle();
        Assert.Contains("Purchase failed: gb001", Host.log);
    }

    [Fact]
    public void AValidatedReceiptAddsTheBundlesGemsAndARefusedOneNothing()
    {
        Scene.Start();
        UnityIAPManager iap = UnityIAPManager.unityiap_manager;

        // Receipts are not accepted yet, so the total stays at 20.
        iap.ProcessPurchase(new PurchaseEventArgs(Bought("gb001")));
        Assert.Equal(20, Storage.st.pd.GetTotalGemsCurrency());

        PlayFabTitle.AcceptReceipts = true;
        iap.ProcessPurchase(new PurchaseEventArgs(Bought("gb001")));
        // 20 + 500 = 520, on the device and on the server.
        Assert.Equal(520, Storage.st.pd.GetTotalGemsCurrency());
        Assert.Equal(520, Me.Balance("GE"));

        // gb002 reuses gb001's bundle, so it adds the same 500: 520 + 500 = 1020, with transaction
        // t1 still accepted.
        PlayFabTitle.Catalog.Add(new CatalogItem { ItemId = "gb002", ItemClass = "gemsBundle", VirtualCurrencyPrices = new(), Bundle = PlayFabTitle.Catalog.Find(i => i.ItemId == "gb001").Bundle });
        iap.ProcessPurchase(new PurchaseEventArgs(Bought("gb002")));
        Assert.Equal(1020, Storage.st.pd.GetTotalGemsCurrency());
    }

    [Fact]
    public void DoubleCreditsReceiptSetsTheDoubleCreditsFlags()
    {
        Scene.Start(() => PlayFabTitle.Catalog.Add(new CatalogItem
        {
            ItemId = "dc001", ItemClass = "doubleCredits", DisplayName = "Double Credits",
            VirtualCurrencyPrices = new Dictionary<string, uint>()
        }));
        PlayFabTitle.AcceptReceipts = true;

        UnityIAPManager.unityiap_manager.ProcessPurchase(new PurchaseEventArgs(Bought("dc001")));

        Assert.True(PlayFabController.playfab_control.playfabDoubleItem);
        Assert.True(Storage.st.pd.twocreditsIAP);
        Assert.Contains("dc001", Me.Inventory);
    }

    [Fact]
    public void RestoreSaysNotSupportedOnAndroid()
    {
        Scene.Start();
        Scene.Make<SettingsPanel>().CallRestore();
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Host.log);
    }
}
