// Stand-in for the analytics SDK (namespace GameAnalyticsSDK): nothing is sent anywhere. It keeps the
// events that the game reports and logs each one.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail,
    }

    public static class GameAnalytics
    {
        static readonly List<string> events = new List<string>();

        public static IReadOnlyList<string> Events => events;

        public static void Initialize() => Debug.Log("GameAnalytics: initialized");

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) =>
            Record(progressionStatus + ":" + progression01);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score) =>
            Record(progressionStatus + ":" + progression01 + ":" + score);

        static void Record(string progressionEvent)
        {
            events.Add(progressionEvent);
            Debug.Log("GameAnalytics: " + progressionEvent);
        }
    }
}
