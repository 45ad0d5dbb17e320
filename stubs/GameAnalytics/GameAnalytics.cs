// Stand-in for the GameAnalytics SDK: design events are kept in a list instead of being sent.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        /// <summary>Stand-in only: every design event sent since Host.Reset, in order.</summary>
        public static readonly List<string> designEvents = new List<string>();

        static GameAnalytics()
        {
            Host.Resetting += designEvents.Clear;
        }

        public static void NewDesignEvent(string eventName)
        {
            designEvents.Add(eventName);
        }
    }
}
