/*
 * Keeps an estimate of the current server time in Unix seconds. A coroutine requests a URL, reads
 * the HTTP Date header and retries every three seconds until it succeeds; after that, FixedUpdate
 * advances the stored value by each physics step. Pausing the app stops the coroutine and clears
 * the time, and resuming starts a fresh sync. Listeners learn of state changes through
 * OnStateUpdate, which fires whenever CurrentState is assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// サーバ時間を管理するマネージャー
/// </summary>
public class ServerTimeManager : MonoBehaviour
{
    /// <summary>
    /// HTTPプロトコルのサーバー時間を取得するサーバーURL
    /// </summary>
    private static string HttpNPTServerUrl => Environment.GetEnvironmentVariable("ONELINE_SERVERTIME_URL") ?? "https://servertime.example/1line/servertime";

    /// <summary>
    /// リトライ周期
    /// </summary>
    private readonly WaitForSeconds WaitForRetrySeconds = new WaitForSeconds(3f);

    /// <summary>
    /// ステート
    /// </summary>
    public enum State
    {
        /// <summary>ステートなし</summary>
        None,
        /// <summary>同期していない</summary>
        NeverSync,
        /// <summary>同期済み</summary>
        Sync,
    }


    //==========================================================================================================

    /// <summary>
    /// 現在のState
    /// </summary>
    private State currentState;

    /// <summary>
    /// 同期処理のコルーチン
    /// </summary>
    private Coroutine syncCoroutine;


    //==========================================================================================================
    // ** Action

    /// <summary>
    /// State更新
    /// </summary>
    public Action OnStateUpdate;

    /// <summary>
    /// インスタンス取得
    /// </summary>
    public static ServerTimeManager Instance
    {
        private set;
        get;
    }

    /// <summary>
    /// 現在のState
    /// </summary>
    public State CurrentState
    {
        get
        {
            return this.currentState;
        }
        private set
        {
            // The event fires on every assignment, even when the same state is set again.
            this.currentState = value;
            if (this.OnStateUpdate != null)
            {
                this.OnStateUpdate();
            }
        }
    }

    /// <summary>
    /// サーバ時間（Unix秒）、未取得時はnull
    /// </summary>
    public double? ServerUnixTimeSec { get; private set; }


    //==========================================================================================================
    // ** MonoBehaviour Functions
    private void Awake()
    {
        // The reference from the last Awake wins, and it is set before Start begins the first
        // sync.
        Instance = this;
        CurrentState = State.NeverSync;
    }

    void Start()
    {
        this.StartSyncTime();
    }

    void FixedUpdate()
    {
        // The value is null until the first sync succeeds and again after a pause, so time only
        // advances once a synced value exists. Each physics step adds fixedDeltaTime, so fifty
        // steps of 0.02 seconds add 1.0.
        if (this.ServerUnixTimeSec != null)
        {
            this.ServerUnixTimeSec += Time.fixedDeltaTime;
        }
    }

    //==========================================================================================================
    // ** Private

    /// <summary>
    /// サーバーから時間読み出しの開始
    /// </summary>
    void StartSyncTime()
    {
        // The handle is kept so that StopSyncTime can cancel this run on pause.
        this.syncCoroutine = this.StartCoroutine(this.SyncServerTimeSec(this.OnSyncSuccess, this.OnSyncFail));
    }

    /// <summary>
    /// サーバーから時間読み出しの終了
    /// </summary>
    void StopSyncTime()
    {
        if (this.syncCoroutine != null)
        {
            this.StopCoroutine(this.syncCoroutine);
            this.syncCoroutine = null;
        }
    }

    /// <summary>
    /// 同期
    /// </summary>
    /// <param name="onSuccess">取得成功時の処理</param>
    /// <param name="onFail">取得失敗時の処理</param>
    /// <returns></returns>
    IEnumerator SyncServerTimeSec(Action<double> onSuccess, Action onFail)
    {
        // Each failure path calls onFail, waits the cached three-second delay and loops again.
        // Only a Date header that parses ends the loop.
        while (true)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                onFail();
                yield return this.WaitForRetrySeconds;
                continue;
            }

            // The using declaration disposes the request when the iteration's scope ends,
            // including through continue.
            using var request = UnityWebRequest.Get(HttpNPTServerUrl);

            yield return request.Send();

            if (request.isError || request.responseCode != 200)
            {
                onFail();
                yield return this.WaitForRetrySeconds;
                continue;
            }

            // Only the Date response header is read, and the response body is ignored.
            var responseDateTime = request.GetResponseHeader("DATE");
            if (string.IsNullOrEmpty(responseDateTime))
            {
                onFail();
                yield return this.WaitForRetrySeconds;
                continue;
            }

            DateTime dateTime;
            // AdjustToUniversal converts the parsed header to UTC before ToUnixTimeSec turns it
            // into seconds.
            var isConvert = DateTime.TryParse(responseDateTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out dateTime);
            if (!isConvert)
            {
                onFail();
                yield return this.WaitForRetrySeconds;
                continue;
            }

            // The value is set here and again by OnSyncSuccess with the same number, which then
            // switches the state to Sync.
            this.ServerUnixTimeSec = dateTime.ToUnixTimeSec();

            onSuccess(this.ServerUnixTimeSec.Value);

            break;
        }
    }

    /// <summary>
    /// 同期成功時
    /// </summary>
    /// <param name="timeSec">サーバー時間</param>
    private void OnSyncSuccess(double timeSec)
    {
        this.ServerUnixTimeSec = timeSec;
        CurrentState = State.Sync;
    }

    /// <summary>
    /// 同期失敗時
    /// </summary>
    private void OnSyncFail()
    {
    }

    //==========================================================================================================
    // ** MonoBehaviour Life Cycle

    // アプリケーションのライフサイクル
    void OnApplicationPause(bool pause)
    {
        // Clearing the time means no old value is counted or read after resume until the new sync
        // succeeds.
        if (pause)
        {
            this.StopSyncTime();

            // Stop時は、管理している時間は、リセット
            this.ServerUnixTimeSec = null;
        }
        else
        {
            this.StartSyncTime();
        }
    }
}
