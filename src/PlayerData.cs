/*
 * Holds one player's saved state in a form Unity can serialize: level records, catalogs of
 * upgrades, ship skins, trails, level packs and cosmetic items with ownership flags, the equipped
 * items, currency balances and settings. The default constructor builds a fresh profile from
 * hardcoded catalogs. The copy constructor rebuilds those catalogs from the current tables and
 * carries over ownership, level progress and settings from an older saved object, matching entries
 * by scene name or item id. Later, SetCosOwnedEquipped and CompareCosmeticItems reconcile
 * ownership and equipment with server data through the shared Storage.st instance. Currency keeps
 * a server-confirmed amount and an offline amount, and the display adds the two together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The public fields below are what gets serialized, so adding, renaming or retyping one changes
/// the saved shape that the copy constructor has to carry over.
/// </summary>
[Serializable]
public class PlayerData
{
    public List<Level> playerLevels;
    /// <summary>
    /// Read only by the copy constructor. When an older save has entries here, ChangeOverLists
    /// spreads their ownership flags over the typed lists. The default constructor leaves it null.
    /// </summary>
    public List<CosmeticItem> cosmeticItems;              // DEPRECATED
    public List<Upgrade> upgradeList;
    public List<Ship> shipList;
    public List<TrailPackage> trailList;
    public List<LevelPack> levelPackList;
    /// <summary>
    /// Catch-all catalog for items that are none of the subtypes. CompareCosmeticItems looks up
    /// here any item that is not a Ship, Upgrade, TrailPackage or LevelPack.
    /// </summary>
    public List<CosmeticItem> cosmeticItemList;
    /// <summary>
    /// SetCosEquipped and SetCosOwnedEquipped keep one entry per upgrade_type by replacing the
    /// entry of the same type. CompareCosmeticItems swaps a locked entry for the default of its
    /// type.
    /// </summary>
    public List<Upgrade> equippedUpgrades;
    public Ship equippedSkin;
    public TrailPackage equippedTrailPkg;
    /// <summary>
    /// Last balance accepted by the server; currencyOffline collects amounts whose server update
    /// failed. GetTotalCurrency adds the two, and gems and gemsOffline follow the same pattern.
    /// </summary>
    public int currency;
    public int currencyOffline;
    public int gems;
    public int gemsOffline;
    public float vc_rewardPerSec;
    public int vc_firstTimeReward;
    public int vc_rewardAd;
    public int vc_maxSecondsRewarded;
    public bool adsIAP;
    public bool sound_on;
    public bool music_on;
    public bool localNotifications;
    /// <summary>
    /// Seconds; UpdateAdTime overwrites this and also pushes the value to
    /// Controller.c.ad_wait_time.
    /// </summary>
    public int adWaitTime;
    public bool initialPlay;
    public bool askForReviews;
    public bool invertedControls;
    public bool twocreditsIAP;
    public bool vendoridfix;
    public string pfloginid;

    /// <summary>
    /// The catalogs must be built before the Find calls below, because those calls search them.
    /// Equipped ship, trail and upgrades are therefore the same objects as the list entries.
    /// </summary>
    public PlayerData()                                     // default constructor for first init
    {
        playerLevels = CreateLevels();
        upgradeList = CreateUpgradesList();
        shipList = CreateShipList();
        trailList = CreateTrailList();
        levelPackList = CreateLevelPackList();
        cosmeticItemList = CreateCosmeticItemList();
        // Only sk001 and tp001 are owned by default in their tables, so the equipped skin and
        // trail start out owned.
        equippedSkin = shipList.Find(s => s.pf_item_id == "sk001"); // set default ship/trail
        equippedTrailPkg = trailList.Find(s => s.pf_item_id == "tp001");
        equippedUpgrades = new List<Upgrade>();
        // One default of each of the four upgrade types is equipped, and each is marked owned in
        // CreateUpgradesList. If an id here were missing from the table, Find would add a null.
        equippedUpgrades.Add(upgradeList.Find(u => u.pf_item_id == "upSPEED"));
        equippedUpgrades.Add(upgradeList.Find(u => u.pf_item_id == "upCAPACITY"));
        equippedUpgrades.Add(upgradeList.Find(u => u.pf_item_id == "upRECHARGE"));
        equippedUpgrades.Add(upgradeList.Find(u => u.pf_item_id == "upDENSITY"));
        currency = 0;
        currencyOffline = 0;
        gems = 0;
        gemsOffline = 0;
        vc_rewardPerSec = 2.5f;
        vc_firstTimeReward = 50;
        vc_rewardAd = 100;
        vc_maxSecondsRewarded = 60;
        adsIAP = false;
        sound_on = true;
        music_on = true;
        localNotifications = true;
        // Default wait until UpdateAdTime receives a value.
        adWaitTime = 120;
        initialPlay = true;
        askForReviews = true;
        invertedControls = false;
        twocreditsIAP = false;
        pfloginid = string.Empty;
        vendoridfix = false;
    }

    /// <summary>
    /// Level records are always rebuilt from the current table first. The item lists are rebuilt in
    /// one of two ways, chosen by the old deprecated mixed list: if it has entries, ownership is
    /// taken from it; if it is null or empty, each typed list is merged by id. ReEquip has to run
    /// after the lists exist because it searches this object's shipList, trailList and upgradeList.
    /// </summary>
    public PlayerData (PlayerData oldPd)                    // make new player data when client version changes
    {
        playerLevels = ReconstructLevels(oldPd.playerLevels);
        // A null list and an empty list both end in the same per-list merge. Only a list with
        // entries goes through ChangeOverLists.
        if (oldPd.cosmeticItems != null)                    // PlayerData was a Serializable with 2 custom changeOver Lists : includes the new V2 save
        {
            if (oldPd.cosmeticItems.Count > 0)
            {
                Debug.Log("old cosmetics count > 0");
                ChangeOverLists(oldPd.cosmeticItems);
            }
            else                                            // PlayerData was a Serializable without the 2 custom changeOver Lists : skips the V1 save
            {
                Debug.Log("old cosmetics count < 0");
                // Each Reconstruct call starts from the current catalog and copies is_owned for
                // ids found in the old list. Ids found only in the old list are dropped, and new
                // ids keep their default flag.
                upgradeList = ReconstructUpgrades(oldPd.upgradeList);
                shipList = ReconstructShips(oldPd.shipList);
                trailList = ReconstructTrails(oldPd.trailList);
                levelPackList = ReconstructLevelPacks(oldPd.levelPackList);
                cosmeticItemList = ReconstructCosmetics(oldPd.cosmeticItemList);
            }
        }
        else
        {
            Debug.Log("old cosmetics NULL");
            upgradeList = ReconstructUpgrades(oldPd.upgradeList);
            shipList = ReconstructShips(oldPd.shipList);
            trailList = ReconstructTrails(oldPd.trailList);
            levelPackList = ReconstructLevelPacks(oldPd.levelPackList);
            cosmeticItemList = ReconstructCosmetics(oldPd.cosmeticItemList);
        }
        // An equipped id that no longer exists in the current catalog comes back as a blank Ship
        // or TrailPackage from ReEquip.
        equippedSkin = ReEquip(oldPd.equippedSkin);
        equippedTrailPkg = ReEquip(oldPd.equippedTrailPkg);
        equippedUpgrades = ReEquip(oldPd.equippedUpgrades);
        // Balances and settings are copied unchanged, including any offline amounts still waiting
        // for the server.
        currency = oldPd.currency;
        currencyOffline = oldPd.currencyOffline;
        gems = oldPd.gems;
        gemsOffline = oldPd.gemsOffline;
        vc_rewardPerSec = oldPd.vc_rewardPerSec;
        vc_firstTimeReward = oldPd.vc_firstTimeReward;
        vc_rewardAd = oldPd.vc_rewardAd;
        vc_maxSecondsRewarded = oldPd.vc_maxSecondsRewarded;
        adsIAP = oldPd.adsIAP;
        sound_on = oldPd.sound_on;
        music_on = oldPd.music_on;
        localNotifications = oldPd.localNotifications;
        adWaitTime = oldPd.adWaitTime;
        initialPlay = oldPd.initialPlay;
        askForReviews = oldPd.askForReviews;
        invertedControls = oldPd.invertedControls;
        twocreditsIAP = oldPd.twocreditsIAP;
        pfloginid = oldPd.pfloginid;
        vendoridfix = oldPd.vendoridfix;
    }

    // creates default list of Upgrades
    private List<Upgrade> CreateUpgradesList()
    {
        // The four ids ending in a type name are owned by default with effect 1f, one per
        // UPGRADE_TYPE. The constructor, CompareCosmeticItems and the slot-replacement logic all
        // look up these exact ids.
        List<Upgrade> newUpgrades = new List<Upgrade> {
            // id, title, owned by default?, effect, type
            new Upgrade("upSPEED", "speed_default", true, 1f, Upgrade.UPGRADE_TYPE.SPEED),
            new Upgrade("upCAPACITY", "capacity_default", true, 1f, Upgrade.UPGRADE_TYPE.ST_CAPACITY),
            new Upgrade("upRECHARGE", "recharge_default", true, 1f, Upgrade.UPGRADE_TYPE.ST_RECHARGE),
            new Upgrade("upDENSITY", "density_default", true, 1f, Upgrade.UPGRADE_TYPE.ST_DENSITY),
            new Upgrade("up001", "speed_inc1", false, 1.1f, Upgrade.UPGRADE_TYPE.SPEED),
            new Upgrade("up002", "speed_inc2", false, 1.2f, Upgrade.UPGRADE_TYPE.SPEED),
            new Upgrade("up003", "speed_inc3", false, 1.3f, Upgrade.UPGRADE_TYPE.SPEED),
            new Upgrade("up004", "speed_dec1", false, 0.9f, Upgrade.UPGRADE_TYPE.SPEED),
            new Upgrade("up005", "speed_dec2", false, 0.8f, Upgrade.UPGRADE_TYPE.SPEED),
            new Upgrade("up006", "speed_dec3", false, 0.7f, Upgrade.UPGRADE_TYPE.SPEED),
            new Upgrade("up007", "slowTime_cap1", false, 1.1f, Upgrade.UPGRADE_TYPE.ST_CAPACITY),
            new Upgrade("up008", "slowTime_cap2", false, 1.2f, Upgrade.UPGRADE_TYPE.ST_CAPACITY),
            new Upgrade("up009", "slowTime_cap3", false, 1.3f, Upgrade.UPGRADE_TYPE.ST_CAPACITY),
            new Upgrade("up010", "slowTime_recharge1", false, 1.1f, Upgrade.UPGRADE_TYPE.ST_RECHARGE),
            new Upgrade("up011", "slowTime_recharge2", false, 1.2f, Upgrade.UPGRADE_TYPE.ST_RECHARGE),
            new Upgrade("up012", "slowTime_recharge3", false, 1.3f, Upgrade.UPGRADE_TYPE.ST_RECHARGE),
            new Upgrade("up013", "slowTime_den_inc1", false, 0.8f, Upgrade.UPGRADE_TYPE.ST_DENSITY),
            new Upgrade("up014", "slowTime_den_inc2", false, 0.6f, Upgrade.UPGRADE_TYPE.ST_DENSITY),
            new Upgrade("up015", "slowTime_den_inc3", false, 0.4f, Upgrade.UPGRADE_TYPE.ST_DENSITY),
            new Upgrade("up016", "slowTime_den_dec1", false, 1.2f, Upgrade.UPGRADE_TYPE.ST_DENSITY),
            new Upgrade("up017", "slowTime_den_dec2", false, 1.4f, Upgrade.UPGRADE_TYPE.ST_DENSITY),
            new Upgrade("up018", "slowTime_den_dec3", false, 1.6f, Upgrade.UPGRADE_TYPE.ST_DENSITY),
        };
        return newUpgrades;
    }

    // create default list of Ship skins
    private List<Ship> CreateShipList()
    {
        // Ids are the keys for save migration and server matching, so an id must keep meaning the
        // same ship. Only sk001 starts owned.
        List<Ship> newShipList = new List<Ship> {
            new Ship("sk001", "R0", true), // skin id, name, is_owned, is_anim
            new Ship("sk002", "R1", false),
            new Ship("sk003", "R2", false),
            new Ship("sk004", "R3", false),
            new Ship("sk005", "R4", false),
            new Ship("sk006", "R5", false),
            new Ship("sk007", "R6", false),
            new Ship("sk008", "R7", false),
            new Ship("sk009", "R8", false),
            new Ship("sk010", "R9", false),
            new Ship("sk011", "R10", false),
            new Ship("sk012", "R11", false),
            new Ship("sk013", "R12", false),
            new Ship("sk014", "R13", false),
            new Ship("sk015", "R14", false),
            new Ship("sk016", "R15", false),
            new Ship("sk017", "R16", false),
            new Ship("sk018", "R17", false),
            new Ship("sk019", "R18", false),
            new Ship("sk020", "R19", false),
            new Ship("sk021", "Galaxy", false, true), // anims
            new Ship("sk022", "Inferno", false, true),
            new Ship("sk023", "Haunted", false, true),
            new Ship("sk024", "Blue Squad", false, true, 1), //animIndex 1 zag
            new Ship("sk025", "Orange Squad", false, true, 3), //animIndex 3 x
            new Ship("sk026", "Purple Squad", false, true, 5), //animIndex 5 mech
            new Ship("sk027", "Rainbow Squad", false, true, 7), // animIndex 7
            new Ship("sk028", "Blue Fish", false, false), // is not anim
            new Ship("sk029", "Orange Fish", false, false),
            new Ship("sk030", "Orange Rock", false,false),
            new Ship("sk031", "Purple Rock", false,false),
            new Ship("sk032", "Blue Squid", false, false),
            new Ship("sk033", "Orange Squid", false, false),
            new Ship("sk034", "Pumpkin Express", false, false),
        };
        return newShipList;
    }

    //  creates default list of Trail skins
    private List<TrailPackage> CreateTrailList()
    {
        // tp012 and tp020 share the name "starTrail" but have different ids. All matching here
        // uses ids, so the two entries stay separate.
        List<TrailPackage> newTrailList = new List<TrailPackage> {
            new TrailPackage("tp001", "defaultTrail", true), // skin id, name, is_owned
            new TrailPackage("tp002", "rainbowTrail", false),
            new TrailPackage("tp003", "boltTrail", false),
            new TrailPackage("tp004", "flowerTrail", false),
            new TrailPackage("tp005", "tracerTrail", false),
            new TrailPackage("tp006", "blueTrail", false),
            new TrailPackage("tp007", "redTrail", false),
            new TrailPackage("tp008", "purpleTrail", false),
            new TrailPackage("tp009", "goldTrail", false),
            new TrailPackage("tp010", "heartTrail", false),
            new TrailPackage("tp011", "confettiTrail", false),
            new TrailPackage("tp012", "starTrail", false),
            new TrailPackage("tp013", "hamTrail", false),
            new TrailPackage("tp014", "smokeTrail", false),
            new TrailPackage("tp015", "skullTrail", false),
            new TrailPackage("tp016", "diceTrail", false),
            new TrailPackage("tp017", "bubbleTrail", false),
            new TrailPackage("tp018", "cloverTrail", false),
            new TrailPackage("tp019", "featherTrail", false),
            new TrailPackage("tp020", "starTrail", false),
            new TrailPackage("tp021", "purpleSpotTrail", false),
            new TrailPackage("tp022", "blueSpotTrail", false),
            new TrailPackage("tp023", "pinkSpotTrail", false),
            new TrailPackage("tp024", "greenSpotTrail", false),
            new TrailPackage("tp025", "orangeSpotTrail", false),
            new TrailPackage("tp026", "redSpotTrail", false),
            new TrailPackage("tp027", "Galaxy", false, true),
            new TrailPackage("tp028", "Inferno", false, true),
            new TrailPackage("tp029", "Haunted", false, true),
            new TrailPackage("tp030", "halloweenTrail", false),
        };
        return newTrailList;
    }
    // creates default list of level packs
    private List<LevelPack> CreateLevelPackList()
    {
        // lp001 starts owned, and CompareCosmeticItems always forces it owned whatever the server
        // list says.
        List<LevelPack> newLevelPackList = new List<LevelPack> {
            new LevelPack("lp001", "Portals I", true, Difficulty.PORTALS, 1, 400),      //id, levelname, is_owned, worldtag
            new LevelPack("lp002", "Portals II", false, Difficulty.PORTALS, 2, 400),
            new LevelPack("lp021", "Magnets I", false, Difficulty.MAGNETS, 1, 400),
            new LevelPack("lp022", "Magnets II", false, Difficulty.MAGNETS, 2, 400),
        };
        return newLevelPackList;
    }

     // creates default list of cosmetic items
    private List<CosmeticItem> CreateCosmeticItemList()
    {
        // None of these starts owned, so ownership comes only from migration or from server
        // reconciliation.
        List<CosmeticItem> newCosmeticList = new List<CosmeticItem> {
            new CosmeticItem("pu001", "Revive", false, 20),      //id, title, is_owned, price
            new CosmeticItem("pu002", "Boost", false, 5),
            new CosmeticItem("pu003", "SuperBoost", false, 15),
        };
        return newCosmeticList;
    }

    // creates all levels
    private List<Level> CreateLevels()
    {
        // Every level starts with best_time 0 and attempts 0; UpdateLevelGR treats a best_time of
        // 0 as no record yet. scene_name is the key that ReconstructLevels and FindLvl match on,
        // so each scene name must stay unique. This table holds 6 tutorials, 48 classic, 14
        // circuit, 1 endless, 24 portals and 24 magnets levels, 117 in all.
        List<Level> levelsFile = new List<Level>
        {
        new Level("Tutorial 1", "T1", "BA1", 0f,1f,2f,0,"NA",Difficulty.BASIC), // level title, display title, scene name, best time, min time, max time, attempts, leaderboard placement
        new Level("Tutorial 2", "T2", "BA3", 0f,2f,4f,0, "NA",Difficulty.BASIC),
        new Level("Tutorial 3", "T3", "BA33", 0f,9f,12f,0, "NA",Difficulty.BASIC),
        new Level("Tutorial 4", "T4", "BA4", 0f,2f,6f,0, "NA",Difficulty.BASIC),
        new Level("Tutorial 5", "T5", "BA44", 0f,10f,14f,0, "NA", Difficulty.BASIC),
        new Level("Tutorial 6", "T6", "BA2",0f,5f,8f,0, "NA", Difficulty.BASIC),
        new Level("Classic 1", "1", "E1", 0f, 2f, 4f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_001","classic001", Difficulty.EASY),
        new Level("Classic 2", "2", "E2", 0f, 4f, 7f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_002","classic002", Difficulty.EASY),
		new Level("Classic 3", "3", "E3", 0f, 6f, 10f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_003", "classic003", Difficulty.EASY),
		new Level("Classic 4", "4", "E4", 0f, 6f, 10f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_004","classic004", Difficulty.EASY),
		new Level("Classic 5", "5", "E5", 0f, 5f, 10f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_005","classic005", Difficulty.EASY),
		new Level("Classic 6", "6", "E6", 0f, 4f, 10f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_006","classic006", Difficulty.EASY),
		new Level("Classic 7", "7", "E7", 0f, 8f, 14f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_007", "classic007", Difficulty.EASY),
		new Level("Classic 8", "8", "E8", 0f, 7f, 10f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_008","classic008", Difficulty.EASY),
		new Level("Classic 9", "9", "E9", 0f, 7f, 10f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_009","classic009", Difficulty.EASY),
		new Level("Classic 10", "10", "E10", 0f, 7f, 11f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_010", "classic010", Difficulty.EASY),
		new Level("Classic 11", "11", "E11", 0f, 6f, 8f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_011","classic011", Difficulty.EASY),
		new Level("Classic 12", "12", "E12", 0f, 5f, 9f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_012","classic012", Difficulty.EASY),
		new Level("Classic 13", "13", "M1", 0f, 9f, 13f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_013", "classic013", Difficulty.MEDIUM),
		new Level("Classic 14", "14", "M2", 0f, 11f, 16f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_014","classic014", Difficulty.MEDIUM),
		new Level("Classic 15", "15", "M3", 0f, 10f, 14f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_015","classic015", Difficulty.MEDIUM),
		new Level("Classic 16", "16", "M4", 0f, 7f, 11f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_016","classic016", Difficulty.MEDIUM),
		new Level("Classic 17", "17", "M5", 0f, 7f, 16f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_017","classic017", Difficulty.MEDIUM),
		new Level("Classic 18", "18", "M6", 0f, 12f, 16f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_018", "classic018", Difficulty.MEDIUM),
		new Level("Classic 19", "19", "M7", 0f, 8f, 13f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_019","classic019", Difficulty.MEDIUM),
		new Level("Classic 20", "20", "M8", 0f, 8f, 15f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_020","classic020", Difficulty.MEDIUM),
		new Level("Classic 21", "21", "M9", 0f, 8f, 14f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_021","classic021", Difficulty.MEDIUM),
		new Level("Classic 22", "22", "M10", 0f, 9f, 14f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_022", "classic022", Difficulty.MEDIUM),
		new Level("Classic 23", "23", "M11", 0f, 10f, 14f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_023","classic023", Difficulty.MEDIUM),
		new Level("Classic 24", "24", "M12", 0f, 6f, 11f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_024","classic024", Difficulty.MEDIUM),
        new Level("Classic 25", "25", "H1", 0f, 8f, 15f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_025", "classic025", Difficulty.HARD),
        new Level("Classic 26", "26", "H2", 0f, 7f, 12f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_026","classic026", Difficulty.HARD),
        new Level("Classic 27", "27", "H3", 0f, 11f, 15f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_027","classic027", Difficulty.HARD),
        new Level("Classic 28", "28", "H4", 0f, 8f, 14f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_028","classic028", Difficulty.HARD),
        new Level("Classic 29", "29", "H5", 0f, 13f, 19f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_029","classic029", Difficulty.HARD),
        new Level("Classic 30", "30", "H6", 0f, 12f, 16f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_030","classic030", Difficulty.HARD),
        new Level("Classic 31", "31", "H7", 0f, 9f, 12f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_031","classic031", Difficulty.HARD),
        new Level("Classic 32", "32", "H8", 0f, 16f, 24f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_032", "classic032", Difficulty.HARD),
        new Level("Classic 33", "33", "H9", 0f, 8f, 15f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_033","classic033", Difficulty.HARD),
        new Level("Classic 34", "34", "H10", 0f, 9f, 14f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_034","classic034", Difficulty.HARD),
        new Level("Classic 35", "35", "H11", 0f, 14f, 20f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_035","classic035", Difficulty.HARD),
        new Level("Classic 36", "36", "H12", 0f, 10f, 20f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_036", "classic036", Difficulty.HARD),
        new Level("Classic 37", "37", "ARIES1", 0f, 18f, 26f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_037","classic037", Difficulty.BONUS),
        new Level("Classic 38", "38", "ARIES2", 0f, 13f, 20f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_038", "classic038", Difficulty.BONUS),
        new Level("Classic 39", "39", "ARIES3", 0f, 13f, 22f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_039","classic039", Difficulty.BONUS),
        new Level("Classic 40", "40", "ARIES4", 0f, 15f, 25f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_040","classic040", Difficulty.BONUS),
        new Level("Classic 41", "41", "ARIES5", 0f, 17f, 26f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_041","classic041", Difficulty.BONUS),
        new Level("Classic 42", "42", "ARIES6", 0f, 15f, 23f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_042","classic042", Difficulty.BONUS),
        new Level("Classic 43", "43", "ARIES7", 0f, 24f, 34f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_043", "classic043", Difficulty.BONUS),
        new Level("Classic 44", "44", "ARIES8", 0f, 25f, 35f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_044","classic044", Difficulty.BONUS),
        new Level("Classic 45", "45", "ARIES9", 0f, 22f, 32f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_045","classic045", Difficulty.BONUS),
        new Level("Classic 46", "46", "ARIES10", 0f, 21f, 31f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_046", "classic046", Difficulty.BONUS),
        new Level("Classic 47", "47", "ARIES11", 0f, 13f, 20f, 0,"YOUR_LEADERBOARD_ID_CLASSIC_047","classic047", Difficulty.BONUS),
        new Level("Classic 48", "48", "ARIES12", 0f, 16f, 24f, 0, "YOUR_LEADERBOARD_ID_CLASSIC_048","classic048", Difficulty.BONUS),
        new Level("Circuit 1", "CH1", "CH1", 0f, 10f, 20f, 0,"NA", Difficulty.CHALLENGE),
        new Level("Circuit 2", "CH2", "CH2", 0f, 10f, 20f, 0,"NA", Difficulty.CHALLENGE),
        new Level("Circuit 3", "CH3", "CH3", 0f, 10f, 20f, 0,"NA", Difficulty.CHALLENGE),
        new Level("Circuit 4", "CH4", "CH4", 0f, 10f, 20f, 0,"NA", Difficulty.CHALLENGE),
        new Level("Circuit 5", "CH5", "CH5", 0f, 10f, 20f, 0, "NA", Difficulty.CHALLENGE),
        new Level("Circuit 6", "CH6", "CH6", 0f, 10f, 20f, 0,"NA", Difficulty.CHALLENGE),
        new Level("Circuit 7", "CH7", "CH7", 0f, 10f, 20f, 0, "NA", Difficulty.CHALLENGE),
		new Level("Circuit 8", "CH8", "CH8", 0f, 10f, 20f, 0, "NA", Difficulty.CHALLENGE),
        new Level("Circuit 9", "CH9", "CH9", 0f, 10f, 20f, 0, "NA", Difficulty.CHALLENGE),
        new Level("Circuit 10", "CH10", "CH10", 0f, 10f, 20f, 0,"NA", Difficulty.CHALLENGE),
        new Level("Circuit 11", "CH11", "CH11", 0f, 10f, 20f, 0,"NA", Difficulty.CHALLENGE),
        new Level("Circuit 12", "CH12", "CH12", 0f, 10f, 20f, 0,"NA", Difficulty.CHALLENGE),
        new Level("Circuit 13", "CH13", "CH13", 0f, 10f, 20f, 0, "NA", Difficulty.CHALLENGE),
        new Level("Circuit 14", "CH14", "CH14", 0f, 10f, 20f, 0,"NA", Difficulty.CHALLENGE),
        new Level("Endless", "", "EN1", 0f, 10f, 20f, 0,"NA", Difficulty.ENDLESS),
        new Level("Portals 1", "1", "P1", 0f, 15f, 21f, 0,"NA", Difficulty.PORTALS),
        new Level("Portals 2", "2", "P2", 0f, 13f, 20f, 0,"NA", Difficulty.PORTALS),
        new Level("Portals 3", "3", "P3", 0f, 18f, 25f, 0,"NA", Difficulty.PORTALS),
        new Level("Portals 4", "4", "P4", 0f, 24f, 31f, 0, "NA", Difficulty.PORTALS),
        new Level("Portals 5", "5", "P5", 0f, 14f, 19f, 0,"NA", Difficulty.PORTALS),
        new Level("Portals 6", "6", "P6", 0f, 22f, 34f, 0, "NA", Difficulty.PORTALS),
        new Level("Portals 7", "7", "P7", 0f, 16f, 24f, 0, "NA", Difficulty.PORTALS),
        new Level("Portals 8", "8", "P8", 0f, 16, 25, 0, "NA", Difficulty.PORTALS),
        new Level("Portals 9", "9", "P9", 0f, 10f, 16f, 0, "NA", Difficulty.PORTALS),
        new Level("Portals 10", "10", "P10", 0f, 12f, 20f, 0,"NA", Difficulty.PORTALS),
        new Level("Portals 11", "11", "P11", 0f, 18f, 24f, 0,"NA", Difficulty.PORTALS),
        new Level("Portals 12", "12", "P12", 0f, 35f, 45f, 0,"NA", Difficulty.PORTALS),
        new Level("Portals 13", "13", "P13", 0f, 15f, 20f, 0, "NA", Difficulty.PORTALS),
        new Level("Portals 14", "14", "P14", 0f, 19f, 24f, 0, "NA", Difficulty.PORTALS),
		new Level("Portals 15", "15", "P15", 0f, 18f, 23f, 0,"NA", Difficulty.PORTALS),
		new Level("Portals 16", "16", "P16", 0f, 27f, 33f, 0,"NA", Difficulty.PORTALS),
		new Level("Portals 17", "17", "P17", 0f, 25f, 30f, 0,"NA", Difficulty.PORTALS),
		new Level("Portals 18", "18", "P18", 0f, 27f, 33f, 0, "NA", Difficulty.PORTALS),
		new Level("Portals 19", "19", "P19", 0f, 14f, 18f, 0,"NA", Difficulty.PORTALS),
		new Level("Portals 20", "20", "P20", 0f, 13f, 16f, 0, "NA", Difficulty.PORTALS),
		new Level("Portals 21", "21", "P21", 0f, 22f, 26f, 0,"NA", Difficulty.PORTALS),
		new Level("Portals 22", "22", "P22", 0f, 20f, 24f, 0,"NA", Difficulty.PORTALS),
		new Level("Portals 23", "23", "P23", 0f, 45f, 50f, 0, "NA", Difficulty.PORTALS),
        new Level("Portals 24", "24", "P24", 0f, 42f, 50f, 0,"NA", Difficulty.PORTALS),
		new Level("Magnets 1", "1", "BH1", 0f, 23f, 26f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 2", "2", "BH2", 0f, 20f,24f, 0, "NA", Difficulty.MAGNETS),
		new Level("Magnets 3", "3", "BH3", 0f, 18f, 22f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 4", "4", "BH4", 0f, 36f, 40f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 5", "5", "BH5", 0f, 25f, 28f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 6", "6", "BH6", 0f, 15f, 17f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 7", "7", "BH7", 0f, 26f, 29f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 8", "8", "BH8", 0f, 20f, 23f, 0, "NA", Difficulty.MAGNETS),
		new Level("Magnets 9", "9", "BH9", 0f, 27f, 30f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 10", "10", "BH10", 0f, 24f, 27f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 11", "11", "BH11", 0f, 33f, 37f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 12", "12", "BH12", 0f, 15f, 18f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 13", "13", "BH13", 0f, 23f, 26f, 0, "NA", Difficulty.MAGNETS),
		new Level("Magnets 14", "14", "BH14", 0f, 26f, 29f, 0, "NA", Difficulty.MAGNETS),
		new Level("Magnets 15", "15", "BH15", 0f, 36f, 40f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 16", "16", "BH16", 0f, 40f, 44f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 17", "17", "BH17", 0f, 20f, 25f, 0, "NA", Difficulty.MAGNETS),
		new Level("Magnets 18", "18", "BH18", 0f, 30f, 36f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 19", "19", "BH19", 0f, 40f, 44f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 20", "20", "BH20", 0f, 23f, 26f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 21", "21", "BH21", 0f, 22f, 25f, 0, "NA", Difficulty.MAGNETS),
		new Level("Magnets 22", "22", "BH22", 0f, 30f, 34f, 0,"NA", Difficulty.MAGNETS),
		new Level("Magnets 23", "23", "BH23", 0f, 24f, 30f, 0, "NA", Difficulty.MAGNETS),
		new Level("Magnets 24", "24", "BH24", 0f, 80f, 90f, 0,"NA", Difficulty.MAGNETS),
        };
        return levelsFile;
    }

    /// <summary>
    /// Resets all five typed lists to catalog defaults. Then, for each entry of the old mixed list,
    /// it searches every typed list for the same id and marks the match owned when the old entry is
    /// owned. Ownership only goes up here: an item owned by default stays owned even if the old
    /// entry says it is not, and a catalog entry with no old match keeps its default.
    /// </summary>
    public void ChangeOverLists(List<CosmeticItem> oldcos)
    {
        upgradeList = CreateUpgradesList();
        shipList = CreateShipList();
        trailList = CreateTrailList();
        levelPackList = CreateLevelPackList();
        cosmeticItemList = CreateCosmeticItemList();
        foreach (CosmeticItem c in oldcos)
        {
            // Each typed list is checked in turn, so the flag reaches the id wherever it now
            // lives. The cost is old entries times the total catalog size.
            foreach (Upgrade item in upgradeList)
            {
                if (item.pf_item_id == c.pf_item_id)
                {
                    if (c.is_owned)
                        item.is_owned = true;
                    else
                        c.is_owned = false;
                }
            }
            foreach (Ship item in shipList)
            {
                if (item.pf_item_id == c.pf_item_id)
                {
                    if (c.is_owned)
                        item.is_owned = true;
                    else
                        c.is_owned = false;
                }
            }
            foreach (TrailPackage item in trailList)
            {
                if (item.pf_item_id == c.pf_item_id)
                {
                    if (c.is_owned)
                        item.is_owned = true;
                    else
                        c.is_owned = false;
                }
            }
            foreach (LevelPack item in levelPackList)
            {
                if (item.pf_item_id == c.pf_item_id)
                {
                    if (c.is_owned)
                        item.is_owned = true;
                    else
                        c.is_owned = false;
                }
            }
            foreach (CosmeticItem item in cosmeticItemList)
            {
                if (item.pf_item_id == c.pf_item_id)
                {
                    if (c.is_owned)
                        item.is_owned = true;
                    else
                        c.is_owned = false;
                }
            }
        }
    }
#region Currency
    /// <summary>
    /// Only the currency named by cType is touched; any other cType changes nothing but still
    /// saves. Example: with currency 100 and offline 0, a failed call with total 30 leaves 100 and
    /// 30, so GetTotalCurrency gives 130. A later successful call with total 130 gives 130 and 0.
    /// </summary>
    public void ResolveCurrency(bool result, PlayFabController.VCURRENCY cType, int total)
    {
        if (cType == PlayFabController.VCURRENCY.CR)
        {
            if (result) // reset off amount if got true from server
            {
                currency = total;
                currencyOffline = 0;
            }
            else        // if server update failed increment off amount by total
            {
                currencyOffline += total;
            }
        }
        else if (cType == PlayFabController.VCURRENCY.GE)
        {
            if (result) // reset off amount if got true from server
            {
                gems = total;
                gemsOffline = 0;
            }
            else        // if server update failed increment off amount by total
            {
                gemsOffline += total;
            }
        }
        // Saving on both outcomes keeps a pending offline amount across a restart.
        Storage.st.Save();
    }
    // if user has bought something, the server data overwrites local data completely upon fail/success
    public void ResolveCurrencyAfterPurchase(int credits_serverAmount, int gem_serverAmount)
    {
        currency = credits_serverAmount;
        gems = gem_serverAmount;
        Storage.st.Save();
    }
#endregion

    /// <summary>
    /// Starts from the current level table, so titles, min and max times and difficulty always come
    /// from the code. For each scene_name found in the old list it copies best_time, attempts and
    /// leaderboard_id. If the old list holds a scene name twice, the later entry wins. Levels that
    /// exist only in the old list are dropped.
    /// </summary>
    public List<Level> ReconstructLevels(List<Level> oldLevels)
    {
        List<Level> temp = CreateLevels();
        for (int i = 0; i < temp.Count;i++ )
        {
            for (int j = 0; j < oldLevels.Count;j++ )
            {
                if(temp[i].scene_name == (oldLevels[j].scene_name))
                {
                    temp[i].best_time = oldLevels[j].best_time;
                    temp[i].attempts = oldLevels[j].attempts;
                    temp[i].leaderboard_id = oldLevels[j].leaderboard_id;
                }
            }
        }
        return temp;
    }
    /// <summary>
    /// Copies is_owned both ways: a default-owned upgrade becomes unowned if the old save says
    /// false, unlike ChangeOverLists, which only raises flags. Ids missing from the old list keep
    /// their catalog default.
    /// </summary>
    public List<Upgrade> ReconstructUpgrades(List<Upgrade> oldUps)
    {
        List<Upgrade> temp = CreateUpgradesList();

        for (int i = 0; i < temp.Count; i++)
        {
            for (int j = 0; j < oldUps.Count; j++)
            {
                if (temp[i].pf_item_id == oldUps[j].pf_item_id)
                {
                    temp[i].is_owned = oldUps[j].is_owned;
                }
            }
        }
        return temp;
    }
    /// <summary>
    /// Same id merge as ReconstructUpgrades, applied to ships.
    /// </summary>
    public List<Ship> ReconstructShips(List<Ship> oldShips)
    {
        List<Ship> temp = CreateShipList();

        for (int i = 0; i < temp.Count; i++)
        {
            for (int j = 0; j < oldShips.Count; j++)
            {
                if (temp[i].pf_item_id == oldShips[j].pf_item_id)
                {
                    temp[i].is_owned = oldShips[j].is_owned;
                }
            }
        }
        return temp;
    }
    /// <summary>
    /// Same id merge, applied to trails.
    /// </summary>
    public List<TrailPackage> ReconstructTrails(List<TrailPackage> oldTrails)
    {
        List<TrailPackage> temp = CreateTrailList();

        for (int i = 0; i < temp.Count; i++)
        {
            for (int j = 0; j < oldTrails.Count; j++)
            {
                if (temp[i].pf_item_id == oldTrails[j].pf_item_id)
                {
                    temp[i].is_owned = oldTrails[j].is_owned;
                }
            }
        }
        return temp;
    }
    /// <summary>
    /// Same id merge, applied to level packs.
    /// </summary>
    public List<LevelPack> ReconstructLevelPacks(List<LevelPack> oldLPacks)
    {
        List<LevelPack> temp = CreateLevelPackList();

        for (int i = 0; i < temp.Count; i++)
        {
            for (int j = 0; j < oldLPacks.Count; j++)
            {
                if (temp[i].pf_item_id == oldLPacks[j].pf_item_id)
                {
                    temp[i].is_owned = oldLPacks[j].is_owned;
                }
            }
        }
        return temp;
    }
    /// <summary>
    /// Same id merge, applied to the catch-all cosmetic items.
    /// </summary>
    public List<CosmeticItem> ReconstructCosmetics(List<CosmeticItem> oldCos)
    {
        List<CosmeticItem> temp = CreateCosmeticItemList();

        for (int i = 0; i < temp.Count; i++)
        {
            for (int j = 0; j < oldCos.Count; j++)
            {
                if (temp[i].pf_item_id == oldCos[j].pf_item_id)
                {
                    temp[i].is_owned = oldCos[j].is_owned;
                }
            }
        }
        return temp;
    }

    // used to loop through cos items to be saved together
    public List<CosmeticItem> SortCosmetics()
    {
        // The result holds references rather than copies, so flags changed through it show up in
        // the typed lists. The order is upgrades, ships, trails, level packs, then cosmetics.
        List<CosmeticItem> sort = new List<CosmeticItem>();

        foreach (Upgrade item in upgradeList)
            sort.Add(item);

        foreach (Ship item in shipList)
            sort.Add(item);

        foreach (TrailPackage item in trailList)
            sort.Add(item);

        foreach (LevelPack item in levelPackList)
            sort.Add(item);

        foreach (CosmeticItem item in cosmeticItemList)
            sort.Add(item);

        return sort;
    }

    // called upon loading back in to make sure equipped stays same
    public Ship ReEquip(Ship oldShip)
    {
        // Returned when no current ship has the old id. When several match, the last match wins.
        Ship newEq = new Ship();

        foreach (Ship item in shipList)
        {
            if (item.pf_item_id == oldShip.pf_item_id)
            {
                // newEq becomes the list entry itself, so equippedSkin aliases the entry in
                // shipList, and the is_owned write below lands in the catalog too.
                newEq = item;
                newEq.is_owned = oldShip.is_owned; // sets if its owned or not
            }
        }
        return newEq;
    }
    public TrailPackage ReEquip(TrailPackage oldTrail)
    {
        // Blank result when the old trail id no longer exists; otherwise the returned object is
        // the trailList entry, just as with ships.
        TrailPackage newEqTrail = new TrailPackage();

        foreach (TrailPackage item in trailList)
        {
            if (item.pf_item_id == oldTrail.pf_item_id)
            {
                newEqTrail = item;
                newEqTrail.is_owned = oldTrail.is_owned; // sets if its owned or not
            }
        }
        return newEqTrail;
    }
    public List<Upgrade> ReEquip(List<Upgrade> oldEquipped)
    {
        // The result follows upgradeList order rather than the old equipped order. An id listed
        // twice in the old equipped list is added twice.
        List<Upgrade> newEquipped = new List<Upgrade>();

        foreach (Upgrade item in upgradeList)
        {
            foreach (Upgrade oldUp in oldEquipped)
            {
                if (oldUp.pf_item_id == item.pf_item_id)
                {
                    // This changes the shared instance in upgradeList as well, since the equipped
                    // list holds the same object.
                    item.is_owned = oldUp.is_owned;
                    newEquipped.Add(item);
                }
            }
        }
        return newEquipped;
    }

    // unequips upgrade
    public void UnEquipUpgrade(Upgrade u)
    {
        // Removes every entry with that id and does nothing if none is found. No default is put
        // back in the freed type slot.
        equippedUpgrades.RemoveAll(item => item.pf_item_id == u.pf_item_id);
    }

    // does the equipping according to object
    public void SetCosEquipped(string id)
    {
        // search base cosmeticList
        CosmeticItem item = Storage.st.allCosItems.Find(f => f.pf_item_id == id); // find same item in new code
        // The id is looked up in Storage.st.allCosItems, so the equipped field ends up pointing at
        // that object rather than at the matching entry in shipList or trailList. An unknown id
        // gives null, no branch matches, and nothing changes. Skin and trail go to Storage.st.pd,
        // while upgrades go to this object's equippedUpgrades.
        if (item is Ship)
            Storage.st.pd.equippedSkin = item as Ship;
        else if (item is TrailPackage)
            Storage.st.pd.equippedTrailPkg = item as TrailPackage;
        else if (item is Upgrade)
        {
            // Holds one upgrade per type: an existing entry of the same upgrade_type is removed
            // before the new one is added at the end. Example: equipping up002 replaces upSPEED.
            Upgrade u = item as Upgrade;
            // search by the enum type
            Upgrade newUp = equippedUpgrades.Find(up => up.upgrade_type == u.upgrade_type);
            if (newUp != null)
            {
                equippedUpgrades.Remove(newUp);
                equippedUpgrades.Add(u);
            }
            else
            {
                equippedUpgrades.Add(u);
            }
        }
    }

    public void SetCosOwnedEquipped(string item_id)
    {
        // search server cosmeticList
        CosmeticItem item = Storage.st.allCosItems.Find(f => f.pf_item_id == item_id); // find same item in new code
        // Works like SetCosEquipped, and also marks the matching entry in Storage.st.pd's typed
        // list as owned. Level packs only become owned, since there is no equipped pack. The
        // profile is saved even when the id matches nothing.
        if (item is Ship)
        {
            Storage.st.pd.equippedSkin = item as Ship;
            Storage.st.pd.shipList.Find(ship => ship.pf_item_id == item.pf_item_id).is_owned = true; // ensure owned as well

        }
        else if (item is TrailPackage)
        {
            Storage.st.pd.equippedTrailPkg = item as TrailPackage;
            Storage.st.pd.trailList.Find(trail => trail.pf_item_id == item.pf_item_id).is_owned = true; // ensure owned as well
        }
        else if (item is Upgrade)
        {
            Upgrade u = item as Upgrade;
            // search by the enum type
            Upgrade newUp = equippedUpgrades.Find(up => up.upgrade_type == u.upgrade_type);
            if (newUp != null)
            {
                equippedUpgrades.Remove(newUp);
                equippedUpgrades.Add(u);
            }
            else
            {
                equippedUpgrades.Add(u);
            }
             // Ownership is set on the upgradeList entry found by id, which is not the allCosItems
             // object just added to equippedUpgrades.
             Storage.st.pd.upgradeList.Find(up => up.pf_item_id == item.pf_item_id).is_owned = true;
        }
        else if (item is LevelPack)
        {
        Storage.st.pd.levelPackList.Find(lvlp => lvlp.pf_item_id == item.pf_item_id).is_owned = true;
        }
        Storage.st.Save();
    }


    public List<CosmeticItem> FindEquipped()
    {
        // Only the skin and the trail are returned, in that order; equipped upgrades are left out.
        return new List<CosmeticItem>() { equippedSkin, equippedTrailPkg };
    }

    // Compares player data item ids with new item ids
    public void CompareCosmeticItems(List<string> itemid)
    {
        // For each known item, isOld says whether its id appears in the given id list. The item is
        // then replaced by the matching instance in Storage.st.pd's typed list, and that
        // instance's owned flag is set. Listed ids and the seven default ids become owned. Every
        // other item becomes unowned, and if it was equipped, the slot falls back to the default
        // of its kind.
        for (int i = 0; i < Storage.st.allCosItems.Count; i++)
        {
            var item = Storage.st.allCosItems[i];

            bool isOld = false;

            for (int j = 0; j < itemid.Count; j++)
            {
                // A plain scan of the list; duplicate ids in itemid have no further effect.
                if (item.pf_item_id == itemid[j])
                    isOld = true;
            }

            // search player data containers to modify what the player has
            // ------------------------------------------------------------
            if (item is Ship)
                item = Storage.st.pd.shipList.Find(sh => sh.pf_item_id == item.pf_item_id);
            else if (item is Upgrade)
                item = Storage.st.pd.upgradeList.Find(sh => sh.pf_item_id == item.pf_item_id);
            else if (item is TrailPackage)
                item = Storage.st.pd.trailList.Find(sh => sh.pf_item_id == item.pf_item_id);
            else if (item is LevelPack)
                item = Storage.st.pd.levelPackList.Find(sh => sh.pf_item_id == item.pf_item_id);
            else
                item = Storage.st.pd.cosmeticItemList.Find(sh => sh.pf_item_id == item.pf_item_id);
            // ------------------------------------------------------------

            if (isOld || item.pf_item_id == "sk001" || item.pf_item_id == "tp001" || item.pf_item_id == "upSPEED" || item.pf_item_id == "upCAPACITY" || item.pf_item_id == "upRECHARGE" || item.pf_item_id == "upDENSITY" || item.pf_item_id == "lp001")
            {
                // Seven defaults are always owned whatever the list says: sk001, tp001, the four
                // default upgrades and lp001.
                item.is_owned = true;
            }

            // if player data container item id not found in new code, lock it
            else if (!isOld)
            {
                // Reached only for ids that are neither listed nor defaults.
                item.is_owned = false;
                // un-equip any item that is not in the new list
                if (equippedSkin.pf_item_id == item.pf_item_id)
                    equippedSkin = Storage.st.pd.shipList.Find(s => s.pf_item_id == "sk001");
                // Equipped items are compared by id, so this works even when the equipped field
                // refers to another instance with the same id.
                if (equippedTrailPkg.pf_item_id == item.pf_item_id)
                    equippedTrailPkg = Storage.st.pd.trailList.Find(s => s.pf_item_id == "tp001");

                // A locked upgrade in equippedUpgrades is swapped for the default of its own type,
                // which keeps the slot count and one entry per type. Example: a locked up002
                // (SPEED) becomes upSPEED.
                for (int j = 0; j < equippedUpgrades.Count; j++)
                {
                    if (item.pf_item_id == equippedUpgrades[j].pf_item_id) // altered to allow for ST upgrades
                    {
                        if (equippedUpgrades[j].upgrade_type == Upgrade.UPGRADE_TYPE.SPEED)
                        {
                            if (equippedUpgrades[j].pf_item_id != "upSPEED")
                            {
                                equippedUpgrades[j] = Storage.st.pd.upgradeList.Find(id => id.pf_item_id == "upSPEED");
                                // Decrementing j makes the next pass check the same slot again,
                                // now holding the default.
                                j--; // need to re-resolve the cycle in another user x2 upgrade is lost without this
                            }
                        }
                        else if (equippedUpgrades[j].upgrade_type == Upgrade.UPGRADE_TYPE.ST_CAPACITY)
                        {
                            if (equippedUpgrades[j].pf_item_id != "upCAPACITY")
                            {
                                equippedUpgrades[j] = Storage.st.pd.upgradeList.Find(id => id.pf_item_id == "upCAPACITY");
                                j--; // need to re-resolve the cycle in another user x2 upgrade is lost without this
                            }
                        }
                        else if (equippedUpgrades[j].upgrade_type == Upgrade.UPGRADE_TYPE.ST_DENSITY)
                        {
                            if (equippedUpgrades[j].pf_item_id != "upDENSITY")
                            {
                                equippedUpgrades[j] = Storage.st.pd.upgradeList.Find(id => id.pf_item_id == "upDENSITY");
                                j--; // need to re-resolve the cycle in another user x2 upgrade is lost without this
                            }
                        }
                        else if (equippedUpgrades[j].upgrade_type == Upgrade.UPGRADE_TYPE.ST_RECHARGE)
                        {
                            if (equippedUpgrades[j].pf_item_id != "upRECHARGE")
                            {
                                equippedUpgrades[j] = Storage.st.pd.upgradeList.Find(id => id.pf_item_id == "upRECHARGE");
                                j--; // need to re-resolve the cycle in another user x2 upgrade is lost without this
                            }
                        }
                    }
                }
            }
        }
    }

    public bool UpdateLevelGR(Level l, float time)
    {
        // Finds the stored level with Level's == operator, so l must match an entry in
        // playerLevels.
        var level = playerLevels.Find(lvl => lvl == l); // get local level corresponding we just beat
        // An attempt is counted whether or not the time is a record.
        level.attempts += 1;
        // Lower time wins, and 0 means no record yet. Example: best 12.5 with time 11.0 returns
        // true and stores 11.0; time 13.0 returns false.
        if (time < level.best_time || level.best_time == 0)
        {
            level.best_time = time;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts an attempt without touching best_time.
    /// </summary>
    public void UpdateLevelGF(Level l)
    {
        var level = playerLevels.Find(lvl => lvl == l); // get local level corresponding we just beat
        level.attempts += 1;
    }

    /// <summary>
    /// Endless stores distance in best_time, so higher is better. Example: best 300 with meters 450
    /// returns true and stores 450.
    /// </summary>
    public bool UpdateLevelGREndless(Level l, int meters)
    {
        var level = playerLevels.Find(lvl => lvl == l); // get local level corresponding we just beat
        level.attempts += 1;
        if (meters > level.best_time || level.best_time == 0)
        {
            level.best_time = meters;
            return true;
        }
        return false;
    }

    public int GetNumLvls()
    {
        // Tutorial (BASIC) and circuit (CHALLENGE) levels are subtracted from the total. With the
        // table above, that is 117 - 6 - 14 = 97, Endless included.
        int thisNumTot = playerLevels.Count; // adjust the count so that we dont count each different loc or tutorial as a level
        int totalOtherLevels = 0;
        foreach (var lvl in playerLevels)
        {
            if (lvl.difficulty == Difficulty.BASIC)
                totalOtherLevels += 1;
            if (lvl.difficulty == Difficulty.CHALLENGE)
                totalOtherLevels += 1;
        }
        thisNumTot -= totalOtherLevels;
        return thisNumTot;
    }

    // should never return nulll
    public Level FindLvl(string lvl_name)
    {
        // List.Find returns null when no scene_name matches, so callers must pass a scene name
        // that exists in the level table.
        return playerLevels.Find(l => l.scene_name == lvl_name);
    }
    #region STAR CALCULATIONS
    public int CalculateTotalStars()
    {
        int stars = 0;
        // Sums over Storage.st's level collections rather than playerLevels, with each level
        // scoring itself through CalculateStars.
        foreach (var l in Storage.st.ClassicLevels) // 48
        {
            stars += l.CalculateStars();
        }
        foreach (var l in Storage.st.ArcadeLevels) // 24 arcade
        {
            stars += l.CalculateStars();
        }
        return stars;
    }

    // CALLED FOR 1 OF 4 SECTORS
    public int CalculateSectorStars(Difficulty d)
    {
        // Adds stars only for stored levels whose difficulty equals d.
        int stars = 0;
        foreach (var l in playerLevels)
        {
            if (l.difficulty == d)
                stars += l.CalculateStars();
        }
        return stars;
    }
    #endregion
    public void UpdateAdTime(string seconds)
    {
        // Convert.ToInt32 throws FormatException on non-numeric text and returns 0 for null.
        int secs = Convert.ToInt32(seconds);
        if (secs != adWaitTime)
        {
            Debug.Log("Ad Time updated! is now: " + secs);
            adWaitTime = secs;
        }
        else
        {
            Debug.Log("Ad Time stays the same at: " + secs);
        }
        // The controller gets the value on both branches. This method does not save the profile.
        Controller.c.ad_wait_time = secs;
    }

    // return total credits player has = SERVER DATA + OFFLINE SCORE
    public int GetTotalCurrency()
    {
        // Example: confirmed 100 plus pending offline 30 gives 130.
        return currency + currencyOffline;
    }

    public int GetTotalGemsCurrency()
    {
        // Same confirmed-plus-offline sum, for gems.
        return gems + gemsOffline;
    }

    /// <summary>
    ///  Take away from customer balance if powerup is bought WITHOUT IAP
    /// </summary>
    public void PayForItemLocal(PlayFabController.VCURRENCY type, int price)
    {
        // The price comes off the confirmed amount only, never the offline one. There is no
        // balance check or save here, and a type other than CR or GE changes nothing.
        if (type == PlayFabController.VCURRENCY.CR)
        {
            currency -= price;
        }
        else if (type == PlayFabController.VCURRENCY.GE)
        {
            gems -= price;
        }
    }
}
