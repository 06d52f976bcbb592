/*
 * Stores attribution results from the AppsFlyer conversion-data callback. The conversion string is
 * parsed into a dictionary, and its status and media source are copied into the
 * MetricsPersistanceInfo singleton, which is then saved. The other callback methods take their
 * arguments and do nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
	public Text callbacks;

	void Start()
	{
		print ("AppsFlyerTrackerCallbacks on Start");
	}

	void Update() {}

	public void didReceiveConversionData (string conversionData)
	{
		Dictionary<string, object> convData = AppsFlyerHelper.ParseConversion (conversionData);
		MetricsPersistanceInfo info = MetricsPersistanceInfo.Instance;

		// A missing key writes an empty string rather than keeping the previous value, so each
		// conversion callback replaces both stored fields together. Convert.ToString also yields
		// an empty string when the key is present but its value is null.
		if (convData.ContainsKey ("af_status")) {
			info.AppsFlyerStatus = Convert.ToString (convData ["af_status"]);
		} else {
			info.AppsFlyerStatus = string.Empty;
		}
		if (convData.ContainsKey("media_source")) {
			info.AppsFlyerMediaSource = Convert.ToString (convData["media_source"]);
		} else {
			info.AppsFlyerMediaSource = string.Empty;
		}
		// Save runs after both fields are assigned, so the status and media source are persisted
		// as a pair.
		info.Save();
	}

    public void didReceiveConversionDataWithError (string error) {}

    public void didFinishValidateReceipt (string validateResult) {}

    public void didFinishValidateReceiptWithError (string error) {}

    public void onAppOpenAttribution (string validateResult) {}

    public void onAppOpenAttributionFailure (string error) {}

	public void onInAppBillingSuccess () {}

	public void onInAppBillingFailure(string error) {}

	[Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
	void printCallback(string str) {
		UnityEngine.Debug.Log (str);
	}
}
