/*
 * Checks what a PlayFab login brings into the client, what a failed login leaves behind, and how a
 * restart drops items the server no longer lists. Each test sets up PlayFabTitle in the callback
 * that Scene.Start runs before the first scene. Me is the title's player for this device.
 */
using System.Collections.Generic;
using System.IO;
using PlayFab;
using UnityEngine;
using Xunit;

public class ServerTests
{
    static TitlePlayer Me => PlayFabTitle.FindPlayer(SystemInfo.deviceUniqueIdentifier);

    [Fact]
    public void LoginBringsPricesOwnershipBalancesTitleDataAndNewsToTheMenu()
    {
        MainMenu menu = null;
        Scene.Start(() =>
        {
            PlayFabTitle.TitleData["ShowRateBox"] = "false";
            // The Menu builder removes itself and keeps the MainMenu it makes, so the test can
            // read the news panel after login.
            Host.scenes["Menu"] = () => { Host.scenes.Remove("Menu"); menu = Scene.Make<MainMenu>(); };
        });
        Host.Frame();

        PlayerData pd = Storage.st.pd;
        Ship sk002 = pd.shipList.Find(s => s.pf_item_id == "sk002");
        Assert.True(sk002.is_owned);
        // sk002 arrives owned at price 250, and the balances are 300 credits and 20 gems. The save
        // on disk already holds the 300.
        Assert.Equal(250, sk002.price);
        Assert.False(pd.shipList.Find(s => s.pf_item_id == "sk003").is_owned);
        Assert.Equal(300, pd.GetTotalCurrency());
        Assert.Equal(20, pd.GetTotalGemsCurrency());
        PlayFabController pf = PlayFabController.playfab_control;
        Assert.True(pf.inventoryChecked);
        Assert.Equal("1.0.0", pf.playfab_version_number);
        // The ShowRateBox title data of "false" set above turns the rate box off.
        Assert.False(pf.show_rate_box);
        Assert.Equal(90, Controller.c.ad_wait_time);
        Assert.Equal("Pilot", pf.display_name);
        Assert.Equal("Portals are open!", menu.np.body.text);
        Assert.True(menu.np.is_open);
        Assert.Contains("\"currency\": 300", File.ReadAllText(Path.Combine(Application.persistentDataPath, "sd.json")));
    }

    [Fact]
    public void FailedLoginReportsAndStaysLoggedOut()
    {
        var reports = new List<string>();
        PlayFabController.PlayFabMessageEvent report = reports.Add;
        // The handler is removed in finally because PlayFabLogin is static and would otherwise
        // keep collecting reports in later tests.
        PlayFabController.PlayFabLogin += report;
        try
        {
            Scene.Start(() => PlayFabTitle.Reachable = false);
        }
        finally
        {
            PlayFabController.PlayFabLogin -= report;
        }

        Assert.Equal(new[] { "Cannot connect to the server" }, reports);
        Assert.False(PlayFabController.playfab_control.logged_in);
        Assert.False(PlayFabController.playfab_control.inventoryChecked);
        Assert.Equal(0, Storage.st.pd.GetTotalCurrency());
        // When logged out nothing is loaded, so currency is 0 and sk002's price is 0.
        Assert.Equal(0, Storage.st.pd.shipList.Find(s => s.pf_item_id == "sk002").price);
    }

    [Fact]
    public void ItemsTheServerNoLongerListsAreLockedAndUnequippedAtNextStart()
    {
        string dir = Path.Combine(Path.GetTempPath(), "server-tests-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Scene.Start(() => { Application.persistentDataPath = dir; Me.Inventory.AddRange(new[] { "tp002", "up011" }); });
        foreach (string id in new[] { "sk002", "tp002", "up011" })
            Storage.st.pd.SetCosOwnedEquipped(id);

        // The inventory is emptied before the restart. The items owned and equipped in the first
        // start fall back to sk001, tp001 and an upgrade set that holds upRECHARGE and no up011,
        // still four in all.
        Scene.Start(() => { Application.persistentDataPath = dir; Me.Inventory.Clear(); });

        PlayerData pd = Storage.st.pd;
        Assert.Equal("sk001", pd.equippedSkin.pf_item_id);
        Assert.Equal("tp001", pd.equippedTrailPkg.pf_item_id);
        Assert.Contains(pd.equippedUpgrades, u => u.pf_item_id == "upRECHARGE");
        Assert.DoesNotContain(pd.equippedUpgrades, u => u.pf_item_id == "up011");
        Assert.Equal(4, pd.equippedUpgrades.Count);
        Assert.False(pd.shipList.Find(s => s.pf_item_id == "sk002").is_owned);
        Assert.False(pd.trailList.Find(t => t.pf_item_id == "tp002").is_owned);
        Assert.True(pd.shipList.Find(s => s.pf_item_id == "sk001").is_owned);
        Directory.Delete(dir, true);
    }
}
