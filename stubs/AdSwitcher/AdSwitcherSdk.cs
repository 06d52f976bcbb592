/*
 * Stand-in for the ad switcher SDK (an ad service, not rebuilt): the config loader, interstitials
 * and banner views. Each ad shows at once, prints one line, and an interstitial or video reports
 * that it was watched to its end.
 */
using System;
using UnityEngine;

public class AdConfig
{
    public string Name { get; set; }
}

public struct BannerAdMargin
{
    public float Top;
    public float Bottom;
    public float Left;
    public float Right;

    public static BannerAdMargin Zero => new BannerAdMargin();
}

public class AdSwitcherConfigLoader
{
    public static AdSwitcherConfigLoader Instance { get; } = new AdSwitcherConfigLoader();

    public void StartLoad(string configUrl) => Debug.Log("[AdSwitcher] StartLoad " + configUrl);
}

public class AdSwitcherInterstitial
{
    readonly string name;
    Action<AdConfig, bool, bool> onClosed;

    public AdSwitcherInterstitial(AdSwitcherConfigLoader loader, string name, bool testMode)
    {
        this.name = name;
    }

    public void SetAdClosedHandler(Action<AdConfig, bool, bool> handler) => onClosed = handler;

    /// <summary>Shows the ad; it is closed at once, watched to its end (result true, not skipped).</summary>
    public void Show()
    {
        Debug.Log("[AdSwitcher] Show " + name);
        onClosed?.Invoke(new AdConfig { Name = name }, true, false);
    }
}

public class AdSwitcherBannerView
{
    readonly string name;
    readonly BannerAdSize size;
    bool loaded;

    public AdSwitcherBannerView(AdSwitcherConfigLoader loader, string name, BannerAdSize size, BannerAdAlign align, BannerAdMargin margin, bool testMode)
    {
        this.name = name;
        this.size = size;
    }

    public Vector2 GetScreenSize() => new Vector2(1242, 2208);

    public Vector2 GetSize() => size == BannerAdSize.Size_300x250 ? new Vector2(300, 250) : size == BannerAdSize.Size_320x100 ? new Vector2(320, 100) : new Vector2(320, 50);

    public void SetPosition(BannerAdAlign align, BannerAdMargin margin)
    {
    }

    public bool IsLoaded() => loaded;

    public void Load(bool showAfterLoad)
    {
        loaded = true;
        Debug.Log("[AdSwitcher] Load " + name);
        if (showAfterLoad) Show();
    }

    public void Show() => Debug.Log("[AdSwitcher] Show " + name);

    public void Hide() => Debug.Log("[AdSwitcher] Hide " + name);
}
