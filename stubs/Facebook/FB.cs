// Stand-in for the Facebook SDK (sign-in): no Facebook here, so a login answers cancelled unless a test's own call (FB.TestUser) signed a user in first.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult { }

    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; }
        public string UserId { get; }
    }

    public static class FB
    {
        private static string testUserId, testUserName, testToken;

        static FB()
        {
            Host.Resetting += () =>
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
                testUserId = testUserName = testToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        /// <summary>Stand-in only: the user who accepts the next login dialog (until Host.Reset).</summary>
        public static void TestUser(string userId, string name, string token)
        {
            testUserId = userId;
            testUserName = name;
            testToken = token;
        }

        /// <summary>
        /// The permissions are ignored and the callback runs inside the call, where the Facebook
        /// SDK shows a login dialog that asks for them and answers later.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (testToken == null)
            {
                callback(new Result { Cancelled = true });
                return;
            }
            AccessToken.CurrentAccessToken = new AccessToken(testToken, testUserId);
            callback(new Result { AccessToken = AccessToken.CurrentAccessToken });
        }

        /// <summary>The graph knows only the signed-in user ("/me"): id and name.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (!IsLoggedIn)
            {
                callback(new Result { Error = "Not logged in" });
                return;
            }
            // The query and method are ignored, so every query gets the test user's id and name,
            // where the Facebook SDK sends the request to the Graph API.
            callback(new Result { ResultDictionary = new Dictionary<string, object> { { "id", testUserId }, { "name", testUserName } } });
        }

        private class Result : ILoginResult, IGraphResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
            public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
            public AccessToken AccessToken { get; set; }
        }
    }
}
