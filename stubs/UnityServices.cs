// Stand-in for Unity Ads (UnityEngine.Advertisements) and Unity Analytics, ad and analytics
// services: no video plays and nothing is sent; both log what they are asked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool initialized;
        /// <summary>The result the next video reports; a test may set another.</summary>
        public static ShowResult nextResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) { initialized = true; }
        public static bool IsReady(string placementId = null) { return initialized; }
        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Debug.Log("Unity Ads video " + (placementId ?? "video") + ": " + nextResult);
            options?.resultCallback?.Invoke(nextResult);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics " + customEventName + ": " + string.Join(", ", eventData.Select(e => e.Key + "=" + e.Value)));
        }
    }
}
