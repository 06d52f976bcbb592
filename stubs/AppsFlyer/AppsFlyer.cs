/*
 * Stand-in for the AppsFlyer SDK (an attribution service, not rebuilt): takes its calls and prints
 * them. The native SDK answers through UnitySendMessage, which the host's `send` command stands in for.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) => Debug.Log("[AppsFlyer] setAppsFlyerKey " + key);

    public static void setIsDebug(bool shouldEnable) => Debug.Log("[AppsFlyer] setIsDebug " + shouldEnable);

    public static void setAppID(string appleAppId) => Debug.Log("[AppsFlyer] setAppID " + appleAppId);

    public static void init(string devKey) => Debug.Log("[AppsFlyer] init " + devKey);

    public static void loadConversionData(string callbackObject) => Debug.Log("[AppsFlyer] loadConversionData " + callbackObject);

    public static void setGCMProjectNumber(string googleGCMNumber) => Debug.Log("[AppsFlyer] setGCMProjectNumber " + googleGCMNumber);

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
        => Debug.Log("[AppsFlyer] trackRichEvent " + eventName + " " + string.Join(",", eventValues.Select(p => p.Key + "=" + p.Value)));
}
