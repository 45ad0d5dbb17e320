/*
 * Checks which save data survives a restart. Each test instance gets its own temporary folder.
 * StartOn points persistentDataPath at that folder and sets whether PlayFabTitle is reachable, and
 * a second StartOn acts as the restart. Restarts run offline, so what the assertions see comes
 * from disk. Logged searches Host.log for messages the load path writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PlayFab;
using UnityEngine;
using Xunit;

public class SaveTests : IDisposable
{
    readonly string dir = Directory.CreateTempSubdirectory("save-").FullName;
    string Sd => Path.Combine(dir, "sd.json");

    public void Dispose() => Directory.Delete(dir, true);

    void StartOn(bool online = true) => Scene.Start(() => { Application.persistentDataPath = dir; PlayFabTitle.Reachable = online; });

    static bool Logged(string part) => Host.log.Exists(l => l.Contains(part));

    [Fact]
    public void FinishedLevelOwnershipBalancesAndSettingsSurviveARestart()
    {
        StartOn();
        PlayerData pd = Storage.st.pd;
        pd.SetCosEquipped("sk002");
        pd.sound_on = false;
        pd.askForReviews = false;
        Controller.c.LoadLevel("E1");
        Scene.Make<ScoreController>();
        Goal goal = Scene.Make<Goal>();
        Host.Run(3f);
        var ship = new GameObject("ship");
        ship.AddComponent<Player>();
        // A bare GameObject with a Player and a collider is enough for the goal to record the 3 s
        // finish.
        Host.TriggerEnter(goal.gameObject, ship.AddComponent<BoxCollider2D>());

        // The offline restart loads through the hash check with the best time, one attempt, the
        // equipped sk002, four upgrades, 300 credits, 20 gems and the settings that were turned
        // off.
        StartOn(false);
        pd = Storage.st.pd;
        Assert.True(Logged("hash is the same!"));
        Assert.Equal(3f, pd.FindLvl("E1").best_time, 1);
        Assert.Equal(1, pd.FindLvl("E1").attempts);
        Ship sk002 = pd.shipList.Find(s => s.pf_item_id == "sk002");
        Assert.True(sk002.is_owned);
        Assert.Same(sk002, pd.equippedSkin);
        Assert.Equal(4, pd.equippedUpgrades.Count);
        Assert.Equal((300, 20), (pd.currency, pd.gems));
        Assert.False(SoundFXController.s.soundEnabled);
        Assert.False(Controller.c.askForReviews);
        Assert.False(Controller.c.initialPlay);
    }

    [Fact]
    public void HandEditedSaveGivesAFreshInstall()
    {
        StartOn();
        string hesh = Path.Combine(dir, "hesh.json");
        // The salt is read before tampering so the test can show that a new one is written
        // afterwards.
        string salt = JsonUtility.FromJson<RRHash>(File.ReadAllText(hesh)).saltPack;
        // Editing sd.json by hand without updating hesh.json makes the hashes differ, which resets
        // the player to 0 credits and rewrites the file.
        File.WriteAllText(Sd, File.ReadAllText(Sd).Replace("\"currency\": 300", "\"currency\": 99999"));

        StartOn(false);
        Assert.True(Logged("hash is different"));
        Assert.Equal(0, Storage.st.pd.currency);
        Assert.DoesNotContain("99999", File.ReadAllText(Sd));
        Assert.NotEqual(salt, JsonUtility.FromJson<RRHash>(File.ReadAllText(hesh)).saltPack);
    }

    [Fact]
    public void PreHashSaveKeepsProgressDropsOfflineCreditsAndLoadsByHashNextTime()
    {
        var old = new PlayerData { currency = 120, currencyOffline = 40 };
        old.FindLvl("E1").best_time = 5f;
        // This save is written with no hesh.json beside it. The first start keeps currency 120 and
        // the best time but zeroes the 40 offline credits, and the second start finds a hash to
        // load by.
        File.WriteAllText(Sd, JsonUtility.ToJson(old, true));

        StartOn(false);
        Assert.Equal((120, 0), (Storage.st.pd.currency, Storage.st.pd.currencyOffline));
        StartOn(false);
        Assert.True(Logged("hash is the same!"));
        Assert.Equal(5f, Storage.st.pd.FindLvl("E1").best_time);
        Assert.Equal(0, Storage.st.pd.currencyOffline);
    }

    [Fact]
    public void LegacyCosmeticListGrantsOwnershipAndEquipsAgain()
    {
        var old = new PlayerData { equippedSkin = new Ship("sk003", "R2", true) };
        // sk001 is listed as unowned yet ends up owned, and the equipped sk003 becomes the very
        // object held in shipList.
        old.cosmeticItems = new List<CosmeticItem> { new CosmeticItem("sk003", "R2", true, 500), new CosmeticItem("sk001", "R0", false, 0), new CosmeticItem("lp002", "Portals II", true, 400) };
        File.WriteAllText(Sd, JsonUtility.ToJson(old, true));

        StartOn(false);
        PlayerData pd = Storage.st.pd;
        Ship sk003 = pd.shipList.Find(s => s.pf_item_id == "sk003");
        Assert.True(sk003.is_owned);
        Assert.Same(sk003, pd.equippedSkin);
        Assert.True(pd.shipList.Find(s => s.pf_item_id == "sk001").is_owned);
        Assert.True(pd.levelPackList.Find(l => l.pf_item_id == "lp002").is_owned);
        Assert.Null(pd.cosmeticItems);
    }

    [Fact]
    public void UnreadableSaveFallsBackToAFreshInstall()
    {
        // Unparsable JSON is logged as a load exception, and the file written in its place loads
        // by hash on the next start.
        File.WriteAllText(Sd, "{ not json");

        StartOn(false);
        Assert.True(Logged("load exception"));
        StartOn(false);
        Assert.True(Logged("hash is the same!"));
    }
}
