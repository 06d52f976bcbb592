/*
 * Stand-in for the OneSignal SDK (a push service, not rebuilt): takes the start-up calls and prints them.
 */
using UnityEngine;

public class OSNotificationOpenedResult
{
}

public class OneSignal
{
    public enum LOG_LEVEL
    {
        NONE,
        FATAL,
        ERROR,
        WARN,
        INFO,
        DEBUG,
        VERBOSE,
    }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static OneSignal StartInit(string appId)
    {
        Debug.Log("[OneSignal] StartInit " + appId);
        return new OneSignal();
    }

    public OneSignal HandleNotificationOpened(NotificationOpened handler)
    {
        Debug.Log("[OneSignal] HandleNotificationOpened " + handler.Method.Name);
        return this;
    }

    /// <summary>
    /// EndInit registers nothing, so the handler given above is never called, unlike the real SDK.
    /// </summary>
    public void EndInit() => Debug.Log("[OneSignal] EndInit");

    public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel) => Debug.Log($"[OneSignal] SetLogLevel {logLevel} {visualLevel}");
}
