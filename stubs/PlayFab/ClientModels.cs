// Stand-in for the PlayFab client SDK (the game's server): the request, result and data models of the client API calls the game makes ([Serializable] as in the SDK).
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// The SDK's catalog item has more fields, among them a description, tags, real-currency prices
    /// and consumable and stacking settings; only these are kept here.
    /// </summary>
    [Serializable]
    public class CatalogItem
    {
        public string ItemId;
        public string ItemClass;
        public string DisplayName;
        public Dictionary<string, uint> VirtualCurrencyPrices;
        public CatalogItemBundleInfo Bundle;
    }

    [Serializable]
    public class CatalogItemBundleInfo
    {
        public List<string> BundledItems;
        public Dictionary<string, uint> BundledVirtualCurrencies;
    }

    [Serializable]
    public class ItemInstance
    {
        public string ItemId;
        public string ItemInstanceId;
        public string ItemClass;
        public string DisplayName;
    }

    [Serializable]
    public class TitleNewsItem
    {
        public string NewsId;
        public DateTime Timestamp;
        public string Title;
        public string Body;
    }

    [Serializable]
    public class FriendInfo
    {
        public string FriendPlayFabId;
        public string TitleDisplayName;
    }

    [Serializable]
    public class UserAccountInfo
    {
        public string PlayFabId;
        public UserTitleInfo TitleInfo;
        public UserFacebookInfo FacebookInfo;
    }

    [Serializable]
    public class UserTitleInfo
    {
        public string DisplayName;
        public string AvatarUrl;
    }

    [Serializable]
    public class UserFacebookInfo
    {
        public string FacebookId;
    }

    [Serializable]
    public class ScriptExecutionError
    {
        public string Error;
        public string Message;
    }

    [Serializable]
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    /// <summary>
    /// Unlike the SDK, requests and results here have no common base class, so a result carries
    /// neither its request nor custom data, and this login result has no entity token.
    /// </summary>
    [Serializable]
    public class LoginResult
    {
        public string PlayFabId;
        public string SessionTicket;
        public bool NewlyCreated;
    }

    [Serializable]
    public class GetCatalogItemsRequest
    {
        public string CatalogVersion;
    }

    [Serializable]
    public class GetCatalogItemsResult
    {
        public List<CatalogItem> Catalog;
    }

    [Serializable]
    public class GetUserInventoryRequest { }

    [Serializable]
    public class GetUserInventoryResult
    {
        public List<ItemInstance> Inventory;
        public Dictionary<string, int> VirtualCurrency;
    }

    [Serializable]
    public class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    [Serializable]
    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    [Serializable]
    public class GetTitleNewsRequest
    {
        public int? Count;
    }

    [Serializable]
    public class GetTitleNewsResult
    {
        public List<TitleNewsItem> News;
    }

    [Serializable]
    public class GetAccountInfoRequest { }

    [Serializable]
    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }

    [Serializable]
    public class GetFriendsListRequest
    {
        public bool? IncludeFacebookFriends;
    }

    [Serializable]
    public class GetFriendsListResult
    {
        public List<FriendInfo> Friends;
    }

    [Serializable]
    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    [Serializable]
    public class UpdateUserDataResult { }

    [Serializable]
    public class PurchaseItemRequest
    {
        public string ItemId;
        public string VirtualCurrency;
        public int Price;
    }

    [Serializable]
    public class PurchaseItemResult
    {
        public List<ItemInstance> Items;
    }

    [Serializable]
    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
    }

    /// <summary>
    /// The SDK's result also carries the script's logs, timings and revision; here only the name,
    /// the returned value and an error are kept.
    /// </summary>
    [Serializable]
    public class ExecuteCloudScriptResult
    {
        public string FunctionName;
        public object FunctionResult;
        public ScriptExecutionError Error;
    }

    [Serializable]
    public class ValidateGooglePlayPurchaseRequest
    {
        public string ReceiptJson;
        public string Signature;
        public string CurrencyCode;
        public uint? PurchasePrice;
    }

    [Serializable]
    public class ValidateGooglePlayPurchaseResult { }

    [Serializable]
    public class LinkFacebookAccountRequest
    {
        public string AccessToken;
        public bool? ForceLink;
    }

    [Serializable]
    public class LinkFacebookAccountResult { }
}
