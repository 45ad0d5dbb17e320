/*
 * Fills PlayFabTitle with what the game reads after its device login. That includes a catalog of
 * cosmetic items priced in CR, power-ups priced in GE and a 500-gem bundle, the title data keys
 * PlayFabController reads, one news item, the two cloud script functions it calls, and one player
 * with starting inventory and balances.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The server's part: a small title in the PlayFab stand-in, as the game's live title would hold it.
    /// </summary>
    public static class Title
    {
        public static void Fill()
        {
            Item("sk002", "R1", "CR", 250);
            Item("sk003", "R2", "CR", 500);
            Item("tp002", "rainbowTrail", "CR", 150);
            Item("tp003", "boltTrail", "CR", 300);
            Item("pu001", "Revive", "GE", 20);
            Item("pu002", "Boost", "GE", 5);
            Item("pu003", "SuperBoost", "GE", 15);
            // The bundle has no price and no items; it grants only 500 GE.
            PlayFabTitle.Catalog.Add(new CatalogItem
            {
                ItemId = "gb001", ItemClass = "gemsBundle", DisplayName = "500 Gems",
                VirtualCurrencyPrices = new Dictionary<string, uint>(),
                Bundle = new CatalogItemBundleInfo { BundledItems = new List<string>(), BundledVirtualCurrencies = new Dictionary<string, uint> { { "GE", 500 } } }
            });

            // This matches Application.version in Program, so the server version check is met.
            PlayFabTitle.TitleData["VersionNumber"] = "1.0.0";
            PlayFabTitle.TitleData["ShowRateBox"] = "true";
            PlayFabTitle.TitleData["AdWaitTime"] = "90";
            PlayFabTitle.TitleData["PlayerRewards"] = "{\"rewards\":[{\"id\":\"rw001\",\"name\":\"FBConnect\"}]}";
            PlayFabTitle.News.Add(new TitleNewsItem { NewsId = "n1", Timestamp = new DateTime(2026, 12, 1), Title = "Welcome", Body = "Portals are open!" });

            // The title's cloud functions: the squad unlock grants the item, the reward 100 CR once per player
            // (kept in the player's data; a second request is an error).
            PlayFabTitle.CloudScripts["unlockSquadItem"] = (player, args) => PlayFabTitle.Grant(player, PlayFabTitle.Catalog.Find(i => i.ItemId == (string)args["ItemId"]));
            // With the 300 CR set below, a first "rw001" request raises the balance to 400 and
            // records "reward_rw001", so a second request throws.
            PlayFabTitle.CloudScripts["grantPlayerReward"] = (player, args) =>
            {
                string key = "reward_" + (string)args["RewardId"];
                if (player.Data.ContainsKey(key))
                    throw new InvalidOperationException("Reward already granted");
                player.Data[key] = "granted";
                return player.VirtualCurrency["CR"] = player.Balance("CR") + 100;
            };

            // The player's id is the device id that LoginWithDeviceID sends as CustomId, so login
            // finds this player instead of creating a new account.
            TitlePlayer me = PlayFabTitle.AddPlayer(SystemInfo.deviceUniqueIdentifier);
            me.DisplayName = "Pilot";
            // GetInventory passes this inventory to PlayerData.CompareCosmeticItems.
            me.Inventory.Add("sk002");
            me.VirtualCurrency["CR"] = 300;
            me.VirtualCurrency["GE"] = 20;
        }

        /// <summary>
        /// Each cosmetic item gets exactly one price, in the given currency.
        /// </summary>
        static void Item(string id, string name, string currency, uint price)
        {
            PlayFabTitle.Catalog.Add(new CatalogItem
            {
                ItemId = id, ItemClass = "cosmeticItem", DisplayName = name,
                VirtualCurrencyPrices = new Dictionary<string, uint> { { currency, price } }
            });
        }
    }
}
