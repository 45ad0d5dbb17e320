// Stand-in for the PlayFab client SDK (the game's server): the client API calls the game makes, answered at once from PlayFabTitle.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    /// <summary>
    /// These codes count up from 0 in this order, while the SDK's codes have their own fixed
    /// numbers, so only the names match the SDK.
    /// </summary>
    public enum PlayFabErrorCode
    {
        ConnectionError,
        NotAuthenticated,
        AccountNotFound,
        ItemNotFound,
        WrongVirtualCurrency,
        WrongPrice,
        InsufficientFunds,
        InvalidReceipt,
        InvalidFacebookToken,
        CloudScriptNotFound
    }

    /// <summary>
    /// The SDK's error also carries the HTTP code and status and per-field error details; here only
    /// the code and message are filled.
    /// </summary>
    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return Error + ": " + ErrorMessage;
        }
    }

    /// <summary>
    /// Every call answers inside the call: the result callback with the title's answer, or the error callback when
    /// the server is unreachable, no one is logged in (all calls but the login) or the request is refused.
    /// An exception thrown by a callback is logged and does not reach the caller, as with a real server's answer.
    /// </summary>
    public static class PlayFabClientAPI
    {
        private class Refused : Exception
        {
            public readonly PlayFabError error;

            public Refused(PlayFabErrorCode code, string message)
            {
                error = new PlayFabError { Error = code, ErrorMessage = message };
            }
        }

        private static void Answer<TResult>(bool needsLogin, Func<TitlePlayer, TResult> serve, Action<TResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TResult result = default(TResult);
            PlayFabError error = null;
            try
            {
                if (!PlayFabTitle.Reachable)
                    throw new Refused(PlayFabErrorCode.ConnectionError, "Cannot connect to the server");
                if (needsLogin && PlayFabTitle.LoggedIn == null)
                    throw new Refused(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                result = serve(PlayFabTitle.LoggedIn);
            }
            catch (Refused r)
            {
                error = r.error;
            }

            try
            {
                if (error == null)
                    resultCallback?.Invoke(result);
                else
                    errorCallback?.Invoke(error);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// The SDK's calls also take optional custom data and extra headers after the error
        /// callback; none of these calls takes them.
        /// </summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(false, _ =>
            {
                TitlePlayer player = PlayFabTitle.FindPlayer(request.CustomId);
                bool created = false;
                if (player == null)
                {
                    if (request.CreateAccount != true)
                        throw new Refused(PlayFabErrorCode.AccountNotFound, "User not found");
                    player = PlayFabTitle.AddPlayer(request.CustomId);
                    created = true;
                }
                PlayFabTitle.LoggedIn = player;
                // The session ticket here is the player's id with a fixed suffix, not a ticket
                // issued by a server.
                return new LoginResult { PlayFabId = player.PlayFabId, SessionTicket = player.PlayFabId + "-session", NewlyCreated = created };
            }, resultCallback, errorCallback);
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // The request's catalog version is ignored and the one catalog is returned, unlike the
            // SDK, which serves the catalog version it is asked for.
            Answer(true, _ => new GetCatalogItemsResult { Catalog = new List<CatalogItem>(PlayFabTitle.Catalog) }, resultCallback, errorCallback);
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(true, player => new GetUserInventoryResult
            {
                Inventory = Enumerable.Range(0, player.Inventory.Count).Select(player.Instance).ToList(),
                VirtualCurrency = new Dictionary<string, int>(player.VirtualCurrency)
            }, resultCallback, errorCallback);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(true, _ => new GetTitleDataResult
            {
                Data = PlayFabTitle.TitleData.Where(kvp => request.Keys == null || request.Keys.Contains(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value)
            }, resultCallback, errorCallback);
        }

        /// <summary>Newest first; Count (default 10) items at most.</summary>
        public static void GetTitleNews(GetTitleNewsRequest request, Action<GetTitleNewsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(true, _ => new GetTitleNewsResult
            {
                News = PlayFabTitle.News.OrderByDescending(n => n.Timestamp).Take(request.Count ?? 10).ToList()
            }, resultCallback, errorCallback);
        }

        /// <summary>FacebookInfo is null while no Facebook account is linked.</summary>
        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(true, player => new GetAccountInfoResult
            {
                AccountInfo = new UserAccountInfo
                {
                    PlayFabId = player.PlayFabId,
                    TitleInfo = new UserTitleInfo { DisplayName = player.DisplayName, AvatarUrl = player.AvatarUrl },
                    FacebookInfo = string.IsNullOrEmpty(player.FacebookId) ? null : new UserFacebookInfo { FacebookId = player.FacebookId }
                }
            }, resultCallback, errorCallback);
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // IncludeFacebookFriends is ignored: only the friends stored on the player come back,
            // and none are added from Facebook.
            Answer(true, player => new GetFriendsListResult { Friends = new List<FriendInfo>(player.Friends) }, resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(true, player =>
            {
                foreach (var kvp in request.Data)
                {
                    player.Data[kvp.Key] = kvp.Value;
                }
                return new UpdateUserDataResult();
            }, resultCallback, errorCallback);
        }

        /// <summary>The item must be in the catalog at this price in this currency, and the balance must cover it.</summary>
        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(true, player =>
            {
                CatalogItem item = PlayFabTitle.Catalog.Find(c => c.ItemId == request.ItemId);
                if (item == null)
                    throw new Refused(PlayFabErrorCode.ItemNotFound, "Item not found");
                if (item.VirtualCurrencyPrices == null || !item.VirtualCurrencyPrices.TryGetValue(request.VirtualCurrency, out uint price))
                    throw new Refused(PlayFabErrorCode.WrongVirtualCurrency, "Item cannot be bought with " + request.VirtualCurrency);
                if (price != request.Price)
                    throw new Refused(PlayFabErrorCode.WrongPrice, "Price does not match the catalog");
                if (player.Balance(request.VirtualCurrency) < price)
                    throw new Refused(PlayFabErrorCode.InsufficientFunds, "Insufficient funds");
                player.VirtualCurrency[request.VirtualCurrency] = player.Balance(request.VirtualCurrency) - (int)price;
                return new PurchaseItemResult { Items = PlayFabTitle.Grant(player, item) };
            }, resultCallback, errorCallback);
        }

        /// <summary>Runs the title's function of that name (PlayFabTitle.CloudScripts) with the parameter as JSON.</summary>
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(true, player =>
            {
                if (!PlayFabTitle.CloudScripts.TryGetValue(request.FunctionName, out var function))
                    throw new Refused(PlayFabErrorCode.CloudScriptNotFound, "No function named " + request.FunctionName + " was found to execute");
                var result = new ExecuteCloudScriptResult { FunctionName = request.FunctionName };
                try
                {
                    result.FunctionResult = function(player, request.FunctionParameter == null ? new JObject() : JObject.FromObject(request.FunctionParameter));
                }
                catch (Exception e)
                {
                    result.Error = new ScriptExecutionError { Error = "JavascriptException", Message = e.Message };
                }
                return result;
            }, resultCallback, errorCallback);
        }

        /// <summary>Refused unless PlayFabTitle.AcceptReceipts; a valid receipt grants the catalog item named by its productId.</summary>
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(true, player =>
            {
                if (!PlayFabTitle.AcceptReceipts)
                    throw new Refused(PlayFabErrorCode.InvalidReceipt, "The receipt could not be validated");
                // The request's signature, currency and price are never read, where the real
                // service checks the receipt's signature with Google Play.
                string productId;
                try
                {
                    productId = (string)JObject.Parse(request.ReceiptJson)["productId"];
                }
                catch (Exception)
                {
                    throw new Refused(PlayFabErrorCode.InvalidReceipt, "The receipt could not be read");
                }
                CatalogItem item = PlayFabTitle.Catalog.Find(c => c.ItemId == productId);
                if (item == null)
                    throw new Refused(PlayFabErrorCode.ItemNotFound, "Item not found");
                PlayFabTitle.Grant(player, item);
                return new ValidateGooglePlayPurchaseResult();
            }, resultCallback, errorCallback);
        }

        /// <summary>The token must be one PlayFabTitle.FacebookUsers knows.</summary>
        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(true, player =>
            {
                // ForceLink is ignored, and a Facebook id already linked to another player is
                // linked again without an error, where PlayFab refuses that unless ForceLink is
                // set.
                if (request.AccessToken == null || !PlayFabTitle.FacebookUsers.TryGetValue(request.AccessToken, out string facebookId))
                    throw new Refused(PlayFabErrorCode.InvalidFacebookToken, "Invalid Facebook token");
                player.FacebookId = facebookId;
                return new LinkFacebookAccountResult();
            }, resultCallback, errorCallback);
        }
    }
}
