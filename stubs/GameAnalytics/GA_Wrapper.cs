/*
 * Stand-in for the GameAnalytics SDK's native wrapper (an analytics service, not rebuilt): prints
 * each event it is given, one line each.
 */
using UnityEngine;

namespace GameAnalyticsSDK.Wrapper
{
    /// <summary>
    /// Events are only written to the log and never sent to the GameAnalytics service, unlike the
    /// real wrapper.
    /// </summary>
    public static class GA_Wrapper
    {
        public static void AddDesignEvent(string eventName, float eventValue) => Debug.Log($"[GameAnalytics] design {eventName} {eventValue}");

        public static void AddDesignEvent(string eventName) => Debug.Log($"[GameAnalytics] design {eventName}");

        public static void AddProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03)
            => Debug.Log($"[GameAnalytics] progression {status} {progression01} {progression02} {progression03}".TrimEnd());

        public static void AddProgressionEventWithScore(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
            => Debug.Log($"[GameAnalytics] progression {status} {progression01} {progression02} {progression03}".TrimEnd() + " score " + score);

        public static void AddResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
            => Debug.Log($"[GameAnalytics] resource {flowType} {currency} {amount} {itemType} {itemId}");

        public static void AddErrorEvent(GAErrorSeverity severity, string message) => Debug.Log($"[GameAnalytics] error {severity} {message}");
    }
}
