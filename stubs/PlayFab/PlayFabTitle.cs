// Stand-in for the PlayFab client SDK (the game's server): the title the stand-in serves from memory, filled by the host or a test (stand-in only).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    /// <summary>
    /// The server's side of the title: its catalog, title data, news, cloud script functions and players.
    /// Host.Reset empties it.
    /// </summary>
    public static class PlayFabTitle
    {
        static PlayFabTitle()
        {
            Host.Resetting += Clear;
            Clear();
        }

        /// <summary>When false every call fails with a connection error.</summary>
        public static bool Reachable;
        /// <summary>Receipt validation passes only when a test's own call sets this.</summary>
        public static bool AcceptReceipts;
        public static List<CatalogItem> Catalog;
        public static Dictionary<string, string> TitleData;
        public static List<TitleNewsItem> News;
        /// <summary>Players by custom id.</summary>
        public static Dictionary<string, TitlePlayer> Players;
        /// <summary>The title's cloud script functions by name: (calling player, the call's FunctionParameter as JSON) => FunctionResult.
        /// An exception thrown by a function comes back as the result's Error, as a script error would.</summary>
        public static Dictionary<string, Func<TitlePlayer, JObject, object>> CloudScripts;
        /// <summary>What Facebook would answer for an access token: token => Facebook user id. Unknown tokens are refused.</summary>
        public static Dictionary<string, string> FacebookUsers;
        /// <summary>The player of the current session, null before a login.</summary>
        public static TitlePlayer LoggedIn;

        public static void Clear()
        {
            Reachable = true;
            AcceptReceipts = false;
            Catalog = new List<CatalogItem>();
            TitleData = new Dictionary<string, string>();
            News = new List<TitleNewsItem>();
            Players = new Dictionary<string, TitlePlayer>();
            CloudScripts = new Dictionary<string, Func<TitlePlayer, JObject, object>>();
            FacebookUsers = new Dictionary<string, string>();
            LoggedIn = null;
        }

        /// <summary>The player with this custom id, made (with no items and no currency) if there is none.</summary>
        public static TitlePlayer AddPlayer(string customId)
        {
            TitlePlayer player = FindPlayer(customId);
            if (player == null)
            {
                player = new TitlePlayer { CustomId = customId, PlayFabId = (0xA000 + Players.Count).ToString("X16") };
                Players[customId] = player;
            }
            return player;
        }

        public static TitlePlayer FindPlayer(string customId)
        {
            return Players.TryGetValue(customId, out TitlePlayer player) ? player : null;
        }

        /// <summary>Gives the player the item and, for a bundle, its items and currencies, as a purchase or a validated receipt does.</summary>
        public static List<ItemInstance> Grant(TitlePlayer player, CatalogItem item)
        {
            var granted = new List<ItemInstance> { player.Add(item.ItemId) };
            if (item.Bundle != null)
            {
                foreach (string id in item.Bundle.BundledItems ?? new List<string>())
                {
                    granted.Add(player.Add(id));
                }
                foreach (var kvp in item.Bundle.BundledVirtualCurrencies ?? new Dictionary<string, uint>())
                {
                    player.VirtualCurrency[kvp.Key] = player.Balance(kvp.Key) + (int)kvp.Value;
                }
            }
            return granted;
        }
    }

    /// <summary>A player account of the title.</summary>
    public class TitlePlayer
    {
        public string CustomId;
        public string PlayFabId;
        public string DisplayName;
        public string AvatarUrl;
        /// <summary>Empty until a Facebook account is linked.</summary>
        public string FacebookId = "";
        /// <summary>The ids of the items the player owns (one entry an instance).</summary>
        public List<string> Inventory = new List<string>();
        /// <summary>Balances by currency code ("CR", "GE"); a missing code is 0.</summary>
        public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>();
        /// <summary>User data, as UpdateUserData writes it.</summary>
        public Dictionary<string, string> Data = new Dictionary<string, string>();
        public List<FriendInfo> Friends = new List<FriendInfo>();

        public int Balance(string currency)
        {
            return VirtualCurrency.TryGetValue(currency, out int amount) ? amount : 0;
        }

        internal ItemInstance Add(string itemId)
        {
            Inventory.Add(itemId);
            return Instance(Inventory.Count - 1);
        }

        internal ItemInstance Instance(int index)
        {
            string id = Inventory[index];
            CatalogItem item = PlayFabTitle.Catalog.Find(c => c.ItemId == id);
            return new ItemInstance
            {
                ItemId = id,
                ItemInstanceId = PlayFabId + "-" + index,
                ItemClass = item != null ? item.ItemClass : null,
                DisplayName = item != null ? item.DisplayName : null
            };
        }
    }
}
