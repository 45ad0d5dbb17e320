// Stand-in for the stores' leaderboards and achievements (Unity's Social API): an in-memory score store; no store sign-in here unless a test's own call (Social.TestUser) signs a player in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        // board -> player id -> the value last reported
        private static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        private static readonly LocalUser user = new LocalUser();

        static Social()
        {
            Host.Resetting += () =>
            {
                boards.Clear();
                user.id = "";
                leaderboardUIShown = 0;
                achievementsUIShown = 0;
            };
        }

        public static ILocalUser localUser => user;

        /// <summary>Stand-in only: signs the local player in to the store services (until Host.Reset).</summary>
        public static void TestUser(string id)
        {
            user.id = id;
        }

        /// <summary>Stand-in only: puts another player's score on a board.</summary>
        public static void TestScore(string board, string userId, long value)
        {
            Board(board)[userId] = value;
        }

        /// <summary>Stand-in only: how often each store screen was opened (since Host.Reset).</summary>
        public static int leaderboardUIShown { get; private set; }
        public static int achievementsUIShown { get; private set; }

        /// <summary>Keeps the value reported for the signed-in player; fails when nobody is signed in.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.id == "")
            {
                callback(false);
                return;
            }
            Board(board)[user.id] = score;
            callback(true);
        }

        /// <summary>The board's scores, best first; lower values rank higher (the game's boards are times).
        /// Equal values share a rank.</summary>
        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            var scores = Board(board);
            callback(scores.OrderBy(s => s.Value)
                .Select(s => (IScore)new Score(s.Key, s.Value, 1 + scores.Values.Count(v => v < s.Value)))
                .ToArray());
        }

        public static void ShowLeaderboardUI()
        {
            leaderboardUIShown++;
            Debug.Log("Social: leaderboard screen opened");
        }

        public static void ShowAchievementsUI()
        {
            achievementsUIShown++;
            Debug.Log("Social: achievements screen opened");
        }

        private static Dictionary<string, long> Board(string board)
        {
            if (!boards.TryGetValue(board, out var scores))
            {
                boards[board] = scores = new Dictionary<string, long>();
            }
            return scores;
        }

        private class LocalUser : ILocalUser
        {
            public string id { get; set; } = "";

            public void Authenticate(Action<bool> callback)
            {
                callback(id != "");
            }
        }

        private class Score : IScore
        {
            public Score(string userID, long value, int rank)
            {
                this.userID = userID;
                this.value = value;
                this.rank = rank;
            }

            public string userID { get; }
            public long value { get; }
            public int rank { get; }
        }
    }
}
