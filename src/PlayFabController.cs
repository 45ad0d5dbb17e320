using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's link to its PlayFab server: login, catalog, inventory and balances, title data and news,
/// virtual-currency purchases, receipts, rewards and the Facebook link. Results come back through the
/// static events.
///
/// Title data keys read at login:
///   "VersionNumber"  server version of the app, e.g. "1.2.3" (playfab_version_number; challenge mode needs at least this)
///   "ShowRateBox"    "true" / "false" (show_rate_box)
///   "AdWaitTime"     seconds between ads, a whole number (PlayerData.UpdateAdTime)
///   "PlayerRewards"  {"rewards":[{"id":"...","name":"FBConnect"}]} (p_rewards_list)
/// User data written: "equippedSkin" (UpdateSkin).
/// Cloud script functions called: "unlockSquadItem" {ItemId, VirtualCurrency, Price} (FreeVirtual),
/// "grantPlayerReward" {RewardId} (RequestPlayerReward); a result without an Error counts as granted.
/// </summary>
public class PlayFabController : MonoBehaviour
{
    public static PlayFabController playfab_control;

    public enum VCURRENCY { CR, GE }
    public enum GA_EVENT_ITEMTYPE { cosmeticPurchase }

    public delegate void PlayFabEvent();
    public delegate void PlayFabMessageEvent(string msg);
    public delegate void PlayFabResultEvent(bool success);

    public static event PlayFabMessageEvent PlayFabLogin;
    public static event PlayFabEvent PlayFabStore;
    public static event PlayFabEvent PlayFabCurrencyUpdate;
    public static event PlayFabMessageEvent PlayFabVCPurchase;
    public static event PlayFabEvent PlayFabNews;
    public static event PlayFabEvent GotAccountInfo;
    public static event PlayFabEvent linkedFacebook;
    public static event PlayFabEvent failedFacebookLink;
    public static event PlayFabResultEvent SquadRewardCollected;

    public bool logged_in;
    public bool inventoryChecked;
    public bool playfabDoubleItem;
    public bool show_rate_box = true;
    public bool news_seen;

    public string playfab_id = "";
    public string display_name = "";
    public string fb_id = "";
    public string avatar_url = "";
    public string news_body = "";
    public string playfab_version_number = "";

    public List<FriendInfo> friends_list = new List<FriendInfo>();
    public List<PlayerReward> p_rewards_list = new List<PlayerReward>();

    [Serializable]
    private class RewardList
    {
        public List<PlayerReward> rewards;
    }

    // Unity's unified receipt and the Google Play payload inside it.
    [Serializable]
    private class UnifiedReceipt
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }

    [Serializable]
    private class GooglePayload
    {
        public string json;
        public string signature;
    }

    private void Awake()
    {
        if (playfab_control == null)
        {
            DontDestroyOnLoad(gameObject);
            playfab_control = this;
        }
        else if (playfab_control != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Logs in with the device's id, making the account when it is new, then fetches everything the game
    /// shows from the server. The flag's meaning is not known (every caller passes false); it changes nothing.
    /// </summary>
    public void LoginWithDeviceID(bool flag)
    {
        var request = new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true };
        PlayFabClientAPI.LoginWithCustomID(request, OnLoggedIn, error =>
        {
            print("PlayFab login failed: " + error.GenerateErrorReport());
            PlayFabLogin?.Invoke(error.ErrorMessage);
        });
    }

    private void OnLoggedIn(LoginResult result)
    {
        print("PlayFab logged in: " + result.PlayFabId);
        logged_in = true;
        playfab_id = result.PlayFabId;

        GetCatalog();
        GetInventory();
        GetTitleData();
        GetAccountInfo();
        GetFriends();
        GetNews();

        PlayFabLogin?.Invoke("Logged In");
    }

    private void GetCatalog()
    {
        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest(), result =>
        {
            VirtualCurrencyStore.vcs.Catalog = result.Catalog;
            PlayFabStore?.Invoke();
        }, LogError);
    }

    private void GetInventory()
    {
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), result =>
        {
            Storage.st.pd.CompareCosmeticItems(result.Inventory.ConvertAll(i => i.ItemId));
            inventoryChecked = true;
            playfabDoubleItem = result.Inventory.Exists(i => i.ItemClass == "doubleCredits");
            ResolveBalances(result);
        }, LogError);
    }

    private void GetTitleData()
    {
        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(), result =>
        {
            if (result.Data.TryGetValue("VersionNumber", out string version))
            {
                playfab_version_number = version;
            }
            if (result.Data.TryGetValue("ShowRateBox", out string rate))
            {
                show_rate_box = Convert.ToBoolean(rate);
            }
            if (result.Data.TryGetValue("AdWaitTime", out string seconds))
            {
                Storage.st.pd.UpdateAdTime(seconds);
            }
            if (result.Data.TryGetValue("PlayerRewards", out string rewards))
            {
                p_rewards_list = JsonUtility.FromJson<RewardList>(rewards).rewards;
            }
        }, LogError);
    }

    private void GetAccountInfo()
    {
        PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest(), result =>
        {
            UserAccountInfo info = result.AccountInfo;
            display_name = info.TitleInfo.DisplayName ?? string.Empty;
            avatar_url = info.TitleInfo.AvatarUrl ?? string.Empty;
            fb_id = info.FacebookInfo != null ? info.FacebookInfo.FacebookId : string.Empty;
            GotAccountInfo?.Invoke();
        }, LogError);
    }

    private void GetFriends()
    {
        PlayFabClientAPI.GetFriendsList(new GetFriendsListRequest { IncludeFacebookFriends = true }, result =>
        {
            friends_list = result.Friends;
        }, LogError);
    }

    /// <summary>
    /// The newest news item's body goes to news_body, then PlayFabNews; with no news nothing is raised.
    /// </summary>
    public void GetNews()
    {
        PlayFabClientAPI.GetTitleNews(new GetTitleNewsRequest { Count = 1 }, result =>
        {
            if (result.News.Count > 0)
            {
                news_body = result.News[0].Body;
                PlayFabNews?.Invoke();
            }
        }, LogError);
    }

    public void UpdateSkin(string skin_id)
    {
        var request = new UpdateUserDataRequest { Data = new Dictionary<string, string> { { "equippedSkin", skin_id } } };
        PlayFabClientAPI.UpdateUserData(request, result => print("Equipped skin saved: " + skin_id), LogError);
    }

    /// <summary>
    /// Buys the item on the server. On success it is owned and equipped here, the balances come from the
    /// server (or, if they can't be fetched, the price is taken off locally), and only then is
    /// "Successful Purchase!" raised; a refusal raises the server's message.
    /// </summary>
    public void PurchaseWithVirtual(VCURRENCY currency, string item_id, int price, GA_EVENT_ITEMTYPE item_type)
    {
        print("Purchasing " + item_id + " (" + item_type + ") for " + price + " " + currency);
        var request = new PurchaseItemRequest { ItemId = item_id, VirtualCurrency = currency.ToString(), Price = price };
        PlayFabClientAPI.PurchaseItem(request, result =>
        {
            Storage.st.pd.SetCosOwnedEquipped(item_id);
            PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), inventory =>
            {
                Storage.st.pd.ResolveCurrencyAfterPurchase(Balance(inventory, VCURRENCY.CR), Balance(inventory, VCURRENCY.GE));
                PlayFabVCPurchase?.Invoke("Successful Purchase!");
                PlayFabCurrencyUpdate?.Invoke();
            }, error =>
            {
                LogError(error);
                Storage.st.pd.PayForItemLocal(currency, price);
                Storage.st.Save();
                PlayFabVCPurchase?.Invoke("Successful Purchase!");
                PlayFabCurrencyUpdate?.Invoke();
            });
        }, error =>
        {
            print("Purchase failed: " + error.GenerateErrorReport());
            PlayFabVCPurchase?.Invoke(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Squad unlock: the server grants the item; on success it is owned and equipped here. The result goes
    /// to SquadRewardCollected.
    /// </summary>
    public void FreeVirtual(VCURRENCY currency, string item_id, int price)
    {
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "unlockSquadItem",
            FunctionParameter = new { ItemId = item_id, VirtualCurrency = currency.ToString(), Price = price }
        };
        PlayFabClientAPI.ExecuteCloudScript(request, result =>
        {
            bool success = result.Error == null;
            if (success)
            {
                Storage.st.pd.SetCosOwnedEquipped(item_id);
            }
            else
            {
                print("Squad unlock failed: " + result.Error.Message);
            }
            SquadRewardCollected?.Invoke(success);
        }, error =>
        {
            LogError(error);
            SquadRewardCollected?.Invoke(false);
        });
    }

    public void RequestPlayerReward(string reward_id)
    {
        var request = new ExecuteCloudScriptRequest { FunctionName = "grantPlayerReward", FunctionParameter = new { RewardId = reward_id } };
        PlayFabClientAPI.ExecuteCloudScript(request, result =>
        {
            if (result.Error != null)
            {
                print("Reward " + reward_id + " not granted: " + result.Error.Message);
                return;
            }
            RefreshBalances();
        }, LogError);
    }

    /// <summary>
    /// Sends a Google Play receipt to the server; when it passes, the server grants the pack and the balances
    /// are fetched again. A refused receipt adds nothing.
    /// </summary>
    public void ValidatePurchase(PurchaseEventArgs e, string store, string item_class)
    {
        Product product = e.purchasedProduct;
        UnifiedReceipt receipt = JsonUtility.FromJson<UnifiedReceipt>(product.receipt);
        GooglePayload payload = JsonUtility.FromJson<GooglePayload>(receipt.Payload);
        var request = new ValidateGooglePlayPurchaseRequest
        {
            ReceiptJson = payload.json,
            Signature = payload.signature,
            CurrencyCode = product.metadata.isoCurrencyCode,
            PurchasePrice = (uint)(product.metadata.localizedPrice * 100)
        };
        PlayFabClientAPI.ValidateGooglePlayPurchase(request, result =>
        {
            print(store + " receipt validated: " + product.definition.id);
            if (item_class == "doubleCredits")
            {
                playfabDoubleItem = true;
                Storage.st.pd.twocreditsIAP = true;
                Storage.st.Save();
            }
            RefreshBalances();
        }, error => print(store + " receipt refused for " + product.definition.id + ": " + error.GenerateErrorReport()));
    }

    /// <summary>
    /// Links the signed-in Facebook account: success raises linkedFacebook and fetches the friends list and account info again;
    /// no token or a refusal raises failedFacebookLink.
    /// </summary>
    public void LinkFacebook(string access_token)
    {
        if (string.IsNullOrEmpty(access_token))
        {
            print("No Facebook token to link");
            failedFacebookLink?.Invoke();
            return;
        }
        PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest { AccessToken = access_token }, result =>
        {
            print("Facebook linked");
            linkedFacebook?.Invoke();
            GetFriends();
            GetAccountInfo();
        }, error =>
        {
            LogError(error);
            failedFacebookLink?.Invoke();
        });
    }

    private void RefreshBalances()
    {
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), ResolveBalances, LogError);
    }

    private void ResolveBalances(GetUserInventoryResult result)
    {
        Storage.st.pd.ResolveCurrency(true, VCURRENCY.CR, Balance(result, VCURRENCY.CR));
        Storage.st.pd.ResolveCurrency(true, VCURRENCY.GE, Balance(result, VCURRENCY.GE));
        PlayFabCurrencyUpdate?.Invoke();
    }

    private static int Balance(GetUserInventoryResult result, VCURRENCY currency)
    {
        return result.VirtualCurrency.TryGetValue(currency.ToString(), out int amount) ? amount : 0;
    }

    private void LogError(PlayFabError error)
    {
        print("PlayFab error: " + error.GenerateErrorReport());
    }
}
