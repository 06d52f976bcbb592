/*
 * Shows a badge on the recommended-apps button once 24 hours of server time have passed since the
 * last press. A press records the current server time, and if the badge was showing it also grants
 * one hint item. A coroutine updates the badge only while the server clock is synced.
 */
using UnityEngine;
using System.Collections;
using System;
using Main.Game;

using UnityEngine.UI;

public class RecommendAppsButtonController : MonoBehaviour
{
    public static string TimerFlagKeyRecommendApp = "TimerFlagKeyRecommendApp";
    //バッジを表示するインターバル
    static readonly double IntervalTimeSec = TimeSpan.FromHours(24).TotalSeconds;

    private ServerTimeManager serverTimeManager;

    [SerializeField]
    private GameObject badge;

    [SerializeField]
    private Button buttonSelf;

    public event Action<bool> OnClickEvent;

    // Use this for initialization
    void Start()
    {
        serverTimeManager = ServerTimeManager.Instance;
        buttonSelf.onClick.AddListener(() =>
        {
            // The badge state is read before it is hidden; it decides the hint reward and the
            // value passed to OnClickEvent.
            var enableHintBonus = badge.activeSelf;
            if (serverTimeManager.ServerUnixTimeSec.HasValue)
            {
                // The timestamp is stored only when server time is known; without it the previous
                // timestamp stays.
                PlayerPrefHelper.SetDouble(TimerFlagKeyRecommendApp, serverTimeManager.ServerUnixTimeSec.Value);
            }
            badge.SetActive(false);
            if (enableHintBonus)
            {
                ItemPersistanceInfo.Instance.AddHintItem(1);
                ItemPersistanceInfo.Instance.Save();
            }
            if (OnClickEvent != null)
            {
                OnClickEvent(enableHintBonus);
            }
        });
        StartCoroutine(MinuteTimeUpdateLoop());
    }

    /// <summary>
    /// Polls every 1 s while server time is missing, every 3 s until the clock is synced, and every
    /// 60 s after that.
    /// </summary>
    IEnumerator MinuteTimeUpdateLoop()
    {
        while (true)
        {
            var serverUnixTimeSec = serverTimeManager.ServerUnixTimeSec;

            if (!serverUnixTimeSec.HasValue)
            {
                yield return new WaitForSeconds(1);
                continue;
            }

            else if (serverTimeManager.CurrentState != ServerTimeManager.State.Sync)
            {
                yield return new WaitForSeconds(3);
                continue;
            }

            EnableButtonByProcessTime(serverUnixTimeSec.Value);

            yield return new WaitForSeconds(60);
        }
    }

    void EnableButtonByProcessTime(double serverUnixTimeSecValue)
    {
        // The badge shows when at least 86,400 s have passed since the stored press time.
        badge.SetActive(serverUnixTimeSecValue - PlayerPrefHelper.GetDouble(TimerFlagKeyRecommendApp) >= IntervalTimeSec);
    }
}
