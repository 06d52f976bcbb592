/*
 * Sets up AppsFlyer tracking at start and sends day-based metrics events built from persisted
 * first-boot data. Start configures the SDK, marks it initialized and records the current day's
 * event. Each later resume records that event again if it is still due, logs the previous day's
 * stage-clear count, prunes old records and saves. Pause and resume are also passed on to
 * IronSourcePlugin.
 */
using System;
using System.Collections;
using UnityEngine;

public class TrackingInitializer : MonoBehaviour
{
   

    // AppsFlyer
    static readonly string AppsFlayerDevKey = "";
    static readonly string AppleAppID = "";

    // Android packageName
    static readonly string AndroidPackageName = "com.example.oneline";
    static readonly string AndoridGCMSenderId = "";

    // トークン通信済み
    private bool tokenSent = false;

    // AppsFLyer初期化済み
    private bool appsFlyerInitialize = false;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {

        /* AppsFlyer */
        AppsFlyer.setAppsFlyerKey(AppsFlayerDevKey);
        AppsFlyer.setIsDebug(Debug.isDebugBuild);

        // Setup errors are logged and swallowed, and appsFlyerInitialize is still set afterwards,
        // so metrics tracking goes on even when setup throws.
        try
        {
            AppsFlyer.setAppID(AndroidPackageName);

            AppsFlyer.init(AppsFlayerDevKey);
            AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
            AppsFlyer.setGCMProjectNumber(AndoridGCMSenderId);
        }
        catch (Exception e)
        {
            GAWrapper.LogException(e.StackTrace);
        }

        this.appsFlyerInitialize = true;


        // Launch only tracks the day event, while the yesterday count and the cleanup run on
        // resume.
        TrackMetricsDayEvent(DateTime.UtcNow);
        MetricsPersistanceInfo.Instance.Save();

        yield return null;
    }


    /// <summary>
    /// アプリのライフサイクル
    /// アプリがポーズ中止かどうか
    /// </summary>
    /// <param name="pauseStatus"></param>
    // Applicationイベント（ポーズ）
    void OnApplicationPause(bool pauseStatus)
    {
        // Metrics work waits for Start to finish setup, but the IronSource calls below run on
        // every pause change.
        if (!pauseStatus && this.appsFlyerInitialize)
        {
            var utcNow = DateTime.UtcNow;
            TrackMetricsDayEvent(utcNow);
            TrackYesterdayPlayCount(utcNow);
            CleanPersistanceData(utcNow);
            MetricsPersistanceInfo.Instance.Save();
        }

        if (pauseStatus)
        {
            IronSourcePlugin.OnPause();
        }
        else
        {
            IronSourcePlugin.OnResume();
        }
    }

	#region Private

    /// <summary>
    /// Track MetricsDay Event
    /// 初回は30日〜指定の日数毎にイベントを送る
    /// 都合上UTC基準
    /// </summary>
    static void TrackMetricsDayEvent(DateTime utcNow)
    {
        // 初回起動日を保存する
        var metricsPersistance = MetricsPersistanceInfo.Instance;
        // The first boot time is stored only once, so day counts are always measured from the
        // first launch.
        metricsPersistance.SaveFirstBootTimeIfNotExist(utcNow);

        // イベント取得
        var appsFlyerEvent = AppsFlyerEvent.CreateDay(metricsPersistance.GetDayCountFromFirstBoot(utcNow));
        // Null means the current day count has no event to send.
        if (appsFlyerEvent == null)
        {
            return;
        }

        // 登録されたイベントが存在していないか
        if (metricsPersistance.ExistRecord(appsFlyerEvent))
        {
            return;
        }

        // Sending happens only when no record of this event exists, and the record is added after
        // sending, so each day event goes out once.
        AppsFlyerWrapper.TrackEvent(appsFlyerEvent);

        // 送信したらメトリクスに記録
        metricsPersistance.AddRecord(appsFlyerEvent);
    }

    /// <summary>
    /// 昨日のプレイ回数を送信
    /// </summary>
    /// <param name="utcNow"></param>
    static void TrackYesterdayPlayCount(DateTime utcNow)
    {
        var metricsPersistance = MetricsPersistanceInfo.Instance;
        var dayCountFromFirstBoot = metricsPersistance.GetDayCountFromFirstBoot(utcNow);
        // Day 0 has no previous day to report. On day 3, for example, the clear count of day 2 is
        // logged.
        if (dayCountFromFirstBoot == 0)
        {
            return;
        }

        var yesterDayCount = dayCountFromFirstBoot - 1;
        GAWrapper.LogYesterdayPlayCount(metricsPersistance.StageClearCountOfDay(yesterDayCount));
    }

    /// <summary>
    /// メトリクスデータ削除
    /// </summary>
    /// <param name="utcNow"></param>
    static void CleanPersistanceData(DateTime utcNow)
    {
        var metricsPersistance = MetricsPersistanceInfo.Instance;
        var dayCountFromFirstBoot = metricsPersistance.GetDayCountFromFirstBoot(utcNow);

        // 現在から1日前のみ残すように消す
        if (dayCountFromFirstBoot - 1 > 0)
        {
            // Runs from day 2 on: on day 5 this receives 4, and on day 0 or 1 nothing is deleted.
            metricsPersistance.DeletePreviousDayRecord(dayCountFromFirstBoot - 1);
        }
    }

	#endregion
}
