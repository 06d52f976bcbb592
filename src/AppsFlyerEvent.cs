using System;

[Serializable]
public class AppsFlyerEvent
{
    public static AppsFlyerEvent CreateDay(int day)
    {
        return null;
    }
}

public static class AppsFlyerWrapper
{
    public static void TrackEvent(AppsFlyerEvent appsFlyerEvent)
    {
    }
}

public static class AppsFlyerStatusConst
{
    public const string Organic = "Organic";
    public const string NonOrganic = "Non-organic";
}

public static class AppsFlyerHelper
{
    public static System.Collections.Generic.Dictionary<string, object> ParseConversion(string conversionData)
    {
        return new System.Collections.Generic.Dictionary<string, object>();
    }
}
