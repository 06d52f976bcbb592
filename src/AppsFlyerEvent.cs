/*
 * Builds milestone events named for day counts and sends them through AppsFlyer with no
 * parameters. It also keeps conversion status strings and parses conversion JSON into a
 * dictionary. Events compare equal by name, so two built for the same day match in sets or lists.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class AppsFlyerEvent
{
    // 初回は30日、以降も30日毎
    private const int DayInterval = 30;

    [SerializeField]
    private string eventName;

    public string EventName
    {
        get { return eventName; }
    }

    public static AppsFlyerEvent CreateDay(int day)
    {
        // Only positive multiples of 30 give an event: 60 gives "day_60", while 0, 29 and 45 give
        // null.
        if (day < DayInterval || day % DayInterval != 0)
        {
            return null;
        }
        return new AppsFlyerEvent { eventName = "day_" + day };
    }

    public override bool Equals(object obj)
    {
        var other = obj as AppsFlyerEvent;
        return other != null && other.eventName == eventName;
    }

    public override int GetHashCode()
    {
        return eventName == null ? 0 : eventName.GetHashCode();
    }
}

public static class AppsFlyerWrapper
{
    public static void TrackEvent(AppsFlyerEvent appsFlyerEvent)
    {
        // A null event, which CreateDay returns for other days, throws here.
        AppsFlyer.trackRichEvent(appsFlyerEvent.EventName, new Dictionary<string, string>());
    }
}

public static class AppsFlyerStatusConst
{
    public const string Organic = "Organic";
    public const string NonOrganic = "Non-organic";
}

public static class AppsFlyerHelper
{
    public static Dictionary<string, object> ParseConversion(string conversionData)
    {
        // Nested JSON objects and arrays come back as Newtonsoft token values, not as
        // dictionaries.
        return JsonConvert.DeserializeObject<Dictionary<string, object>>(conversionData);
    }
}
