/*
 * Drives the shop against PlayFabTitle. OpenShop builds an item prefab, the popup, the info box,
 * the bundle panel and a ShopController whose category images carry EventTriggers, then runs half
 * a second to fill the list. Buy selects an item twice and confirms in the info box. The tests
 * read results from the popup, the info box, the save data and the server player Me.
 */
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using SVGImporter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static TitlePlayer Me => PlayFabTitle.FindPlayer(SystemInfo.deviceUniqueIdentifier);

    static ShopController OpenShop()
    {
        ShopItem prefab = Scene.Prefab<ShopItem>();
        // Scene.Prefab adds neither component, and the LayoutElement is read when the trails
        // category is checked.
        prefab.gameObject.AddComponent<EventTrigger>();
        prefab.gameObject.AddComponent<LayoutElement>();
        Scene.Make<Popup>();
        Scene.Make<InfoBox>();
        Scene.Make<BundlePanel>();
        ShopController shop = Scene.Make<ShopController>(s =>
        {
            s.item_prefab = prefab.gameObject;
            s.rockets_svg = Scene.Make<SVGImage>(x => x.gameObject.AddComponent<EventTrigger>());
            s.trails_svg = Scene.Make<SVGImage>(x => x.gameObject.AddComponent<EventTrigger>());
        });
        Host.Run(0.5f);
        return shop;
    }

    static ShopItem Item(string id) => ShopController.sc.shop_items.Find(i => i.item.pf_item_id == id);

    static void AssertPriceOrder()
    {
        // Items are read in on-screen order. The leading plain items must rise in price and
        // include one at 500, followed by pack-exclusives and then squad-exclusives, with a
        // squad-exclusive last.
        var order = ShopController.sc.shop_items.OrderBy(i => i.transform.GetSiblingIndex()).Select(i => i.item).ToList();
        var plain = order.TakeWhile(i => !i.is_pack_exclusive && !i.is_squad_exclusive).ToList();
        Assert.Equal(plain.Select(i => i.price).OrderBy(p => p), plain.Select(i => i.price));
        Assert.Contains(plain, i => i.price == 500);
        Assert.True(order.Skip(plain.Count).SkipWhile(i => i.is_pack_exclusive).All(i => i.is_squad_exclusive));
        Assert.True(order.Last().is_squad_exclusive);
    }

    static void Buy(string id)
    {
        // Two selects followed by Yes in the info box make one purchase. A single select is used
        // below to show the EQUIP overlay or an exclusive's explanation.
        Item(id).OnSelected();
        Item(id).OnSelected();
        Object.FindObjectOfType<InfoBox>().OnYesClicked();
    }

    [Fact]
    public void ShopListsBuysRefusesEquipsExplainsExclusivesAndSavesTheSkinOnLeaving()
    {
        // sk002 is removed from the server inventory so that it can be bought here.
        Scene.Start(() => Me.Inventory.Remove("sk002"));
        ShopController shop = OpenShop();
        InfoBox box = Object.FindObjectOfType<InfoBox>();

        AssertPriceOrder();
        // Trail items start at scale zero while rockets are shown.
        Assert.Equal(Vector3.zero, Item("tp002").transform.localScale);
        Assert.Equal("sk001", shop.selected_skin.item.pf_item_id);

        Buy("sk002");
        Assert.True(Storage.st.pd.shipList.Find(s => s.pf_item_id == "sk002").is_owned);
        // Buying sk002 leaves 50 credits both on the server and in the save, with the success
        // popup shown. sk003 is then refused for lack of credits.
        Assert.Equal(50, Me.Balance("CR"));
        Assert.Equal(50, Storage.st.pd.currency);
        Assert.Equal("Successful Purchase!", Popup.p.message.text);

        Popup.p.Close();
        Buy("sk003");
        Assert.Equal("Not enough credits", Popup.p.message.text);
        Assert.Equal(50, Me.Balance("CR"));

        Item("sk001").OnSelected();
        Assert.Equal(ShopItem.ITEM_OVERLAY.EQUIP, Item("sk001").item_overlay);
        Item("sk001").OnSelected();
        Assert.Equal("sk001", Storage.st.pd.equippedSkin.pf_item_id);

        Item("sk021").OnSelected();
        Assert.Equal("Only available in a pack", box.body.text);
        Item("sk024").OnSelected();
        Assert.Equal("Unlocked with a squad of 1", box.body.text);

        // Time is stopped during the switch to trails. The switch still completes within a 0.3 s
        // host run and re-enables both category buttons.
        Time.timeScale = 0;
        shop.SetCategoryTrails();
        Host.Run(0.3f);
        Assert.False(Item("tp002").GetComponent<LayoutElement>().ignoreLayout);
        Assert.True(shop.rockets_svg.GetComponent<EventTrigger>().enabled && shop.trails_svg.GetComponent<EventTrigger>().enabled);
        Time.timeScale = 1;

        Controller.c.LoadScene("Menu", "Shop");
        // Leaving the shop for Menu writes the equipped skin to the player's server data.
        Assert.Equal("sk001", Me.Data["equippedSkin"]);
        Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
    }

    [Fact]
    public void ServerRefusalShowsItsMessageAndLeavesTheItemUnowned()
    {
        Scene.Start(() => Me.Inventory.Remove("sk002"));
        OpenShop();
        // The server balance drops to 100 only after the shop has opened, so the refusal message
        // shown is the server's.
        Me.VirtualCurrency["CR"] = 100;

        Buy("sk002");

        Assert.Equal("Insufficient funds", Popup.p.message.text);
        Assert.False(Item("sk002").item.is_owned);
        Assert.Equal("sk001", Storage.st.pd.equippedSkin.pf_item_id);
    }

    [Fact]
    public void BuyingLoggedOutConnectsLogsInAndShowsPrices()
    {
        Scene.Start(() => PlayFabTitle.Reachable = false);
        OpenShop();
        // When logged out, prices read "N/A". Once the server is reachable, a buy logs in first,
        // shows the real prices and keeps the order.
        Assert.Equal("N/A", Item("sk003").price.text);
        PlayFabTitle.Reachable = true;

        Buy("sk003");

        Assert.True(PlayFabController.playfab_control.logged_in);
        Assert.Equal("Logged In", Popup.p.message.text);
        Assert.Equal("500", Item("sk003").price.text);
        AssertPriceOrder();
        Assert.Equal(300, Me.Balance("CR"));
    }

    [Fact]
    public void SquadItemUnlocksWithABigEnoughSquadAndReportsAFailedUnlock()
    {
        Scene.Start(() =>
        {
            Me.Friends.AddRange(new[] { new FriendInfo(), new FriendInfo(), new FriendInfo() });
            // Three friends and a catalog entry for sk024 let a single select unlock, own and
            // equip it.
            PlayFabTitle.Catalog.Add(new CatalogItem { ItemId = "sk024", ItemClass = "cosmeticItem", VirtualCurrencyPrices = new() });
        });
        OpenShop();
        InfoBox box = Object.FindObjectOfType<InfoBox>();

        Item("sk024").OnSelected();
        Assert.Contains("sk024", Me.Inventory);
        Assert.True(Item("sk024").item.is_owned);
        Assert.Equal("sk024", Storage.st.pd.equippedSkin.pf_item_id);
        Assert.Equal("Unlocked!", box.body.text);

        // With no cloud scripts the sk025 unlock fails, and the box reports "No Connection".
        PlayFabTitle.CloudScripts.Clear();
        Item("sk025").OnSelected();
        Assert.False(Item("sk025").item.is_owned);
        Assert.Equal("No Connection", box.body.text);
    }
}
