/*
 * Wraps five ad placements (one rewarded-hint unit, two interstitials, a rectangle and a bottom
 * banner) behind static calls that the game uses to load, show and hide ads. All units are built
 * once in the static constructor from the shared config loader, each keyed by its placement name.
 * Initialize must run first: it starts the config download and positions the rectangle. The public
 * HasRemoveAdsItem flag, set after an ad-removal purchase, turns most calls into no-ops, and
 * EnableInterstitial additionally gates the top interstitial.
 */
using System;
using UnityEngine;

public static class AdSwitcher
{
	private const bool IsDebugMode = false;

	public static readonly bool iOSReviewMode = false;

	/// <summary>
	/// Runs before any static member is used, so every placement field below is assigned before the
	/// first Show or Load call.
	/// </summary>
	static AdSwitcher() {
		EnableInterstitial = true;
		VideoHint = new AdSwitcherInterstitial(AdSwitcherConfigLoader.Instance, "video_hint", false);
		InterstitialNext = new AdSwitcherInterstitial(AdSwitcherConfigLoader.Instance, "interstitial_next", false);
		InterstitialTop = new AdSwitcherInterstitial(AdSwitcherConfigLoader.Instance, "interstitial_top", false);
		RectangleClear = new AdSwitcherBannerView(AdSwitcherConfigLoader.Instance, "rectangle_clear", BannerAdSize.Size_300x250, BannerAdAlign.TopCenter, BannerAdMargin.Zero, false);
		Banner = new AdSwitcherBannerView(AdSwitcherConfigLoader.Instance, "banner", BannerAdSize.Size_320x50, BannerAdAlign.BottomCenter, BannerAdMargin.Zero, false);
	}

	public static bool EnableInterstitial { get; set; }
	public static bool EnableResumeInterstitial { get; set; }
	public static bool HasRemoveAdsItem { get; set; }

	public static void Initialize(string configUrl) {
		AdSwitcherConfigLoader.Instance.StartLoad(configUrl);
		InitRectangle();
	}

	/// <summary>
	/// Places the rectangle from the top at 46% of the vertical space it leaves free. For example,
	/// a screen height of 1920 and a rectangle height of 250 give (1920 - 250) * 0.46 = 768.2 as
	/// the top margin.
	/// </summary>
	private static void InitRectangle() {
		Vector2 screenSize = RectangleClear.GetScreenSize();
		Vector2 rectSize = RectangleClear.GetSize();
		float margin = (screenSize.y - rectSize.y) * 0.46f;
		RectangleClear.SetPosition(BannerAdAlign.TopCenter, new BannerAdMargin {Top = margin});
	}

	public static void ShowRectangle(int logLevelNumber, int logStageNumber) {
		if (HasRemoveAdsItem) {
			return;
		}
		if (RectangleClear.IsLoaded()) {
			RectangleClear.Show();
		}
	}

	public static void HideRectangle() {
		if (HasRemoveAdsItem) {
			return;
		}
		try {
			RectangleClear.Hide();
		}
		catch (Exception ex) {
			GAWrapper.LogException(ex.StackTrace, false);
		}
	}

	public static void LoadRectangle() {
		if (HasRemoveAdsItem) {
			return;
		}
		RectangleClear.Load(false);
	}

	public static void ShowAndLoadBanner() {
		if (HasRemoveAdsItem) {
			return;
		}
		Banner.Load(true);
	}


	public static readonly AdSwitcherInterstitial VideoHint;
	private static readonly AdSwitcherInterstitial InterstitialNext;
	private static readonly AdSwitcherInterstitial InterstitialTop;
	private static readonly AdSwitcherBannerView RectangleClear;
	private static readonly AdSwitcherBannerView Banner;

	public static void ShowInterstitialTop() {
		if (HasRemoveAdsItem || !EnableInterstitial) {
			return;
		}
		InterstitialTop.Show();
	}

	/// <summary>
	/// When ads are removed, onClose is still invoked with (null, false, false) so callers waiting
	/// on the close can continue. A null onClose leaves any earlier handler on InterstitialNext in
	/// place.
	/// </summary>
	public static void ShowInterstitialNext(Action<AdConfig, bool, bool> onClose, int logLevelNumber, int logStageNumber) {
		if (HasRemoveAdsItem) {
			if (onClose != null) {
				onClose(null, false, false);
			}
			return;
		}
		if (onClose != null) {
			InterstitialNext.SetAdClosedHandler(onClose);
		}
		InterstitialNext.Show();
	}

	/// <summary>
	/// Unlike the other calls, this one ignores HasRemoveAdsItem, so the purchase handlers can hide
	/// the banner at the moment ads are removed.
	/// </summary>
	public static void HideBanner() {
		Banner.Hide();
	}
}
