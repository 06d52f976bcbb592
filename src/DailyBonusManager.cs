/*
 * Decides when the daily bonus can be claimed, measuring time with the Date header of an HTTP
 * server rather than the device clock. On Awake it loads the last claim time and either finishes a
 * claim whose server time is still pending, grants the bonus on first boot, or starts a sync.
 * After a successful sync, FixedUpdate advances the estimated server time and counts down to the
 * next bonus. When the countdown reaches zero, the state flips to EnableBonus. Pausing the app
 * stops the sync, and resuming restarts it from scratch. Listeners follow the state and the
 * countdown through OnUpdateState and OnUpdateTime.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

public class DailyBonusManager : MonoBehaviour
{
	private static string HttpNPTServerUrl => Environment.GetEnvironmentVariable("ONELINE_SERVERTIME_URL") ?? "https://servertime.example/1line/servertime";

	public enum State
	{
		None,
		EnableBonus,
		Wait
	}

	private static readonly string SaveKeyLastDailyBonusTime = "1line.dailybonus.lastDailyBonusTime";
	private static readonly string SaveKeyIsSyncing = "1line.dailybonus.isSyncing";

	private static readonly int DefaultIntervalSecTimeToEnableBonus = 86400;
	private int intervalSecTimeToEnableBonus = DefaultIntervalSecTimeToEnableBonus;

	private static readonly string RemoteSettingKeytIntervalTime = "SecTimeToEnableBonus";
	public static readonly string SaveKeytIntervalTime = "1line.dailybonus.SecTimeToEnableBonus";

	public static DailyBonusManager Instance { get; private set; }

	private State currentState;
	public State CurrentState
	{
		get { return currentState; }
		// OnUpdateState fires only when the value differs from the last value it was raised with.
		// lastFrameState moves only when a listener exists, so a change made while nobody listens
		// is reported on the next assignment.
		set
		{
			currentState = value;
			if (OnUpdateState != null && lastFrameState != currentState)
			{
				OnUpdateState(value);
				lastFrameState = currentState;
			}
		}
	}

	private State lastFrameState;
	private double? secTimeUntilNextLoginBonus;
	public double? SecTimeUntilNextLoginBonus
	{
		get { return secTimeUntilNextLoginBonus; }
		set
		{
			secTimeUntilNextLoginBonus = value;
			if (OnUpdateTime != null)
			{
				OnUpdateTime(secTimeUntilNextLoginBonus);
			}
		}
	}

	private double? serverTimeSec;
	private double persistenceClientTimeSec;
	private Coroutine syncCoroutine;

	public Action<double?> OnUpdateTime;
	public Action<State> OnUpdateState;

	// Use this for initialization
	private void Awake()
	{
		Instance = this;
		persistenceClientTimeSec = PlayerPrefHelper.GetDouble(SaveKeyLastDailyBonusTime);

		// The pending-sync flag is checked before the first-boot test, so a claim whose time was
		// never saved takes priority and is stored once the server answers.
		if (PlayerPrefHelper.GetBool(SaveKeyIsSyncing))
		{
			// 受け取った時刻の同期が済んでいなければ、まずそれを保存する
			SyncPendingCheckout();
		}
		else if (IsFirstBoot())
		{
			// 初回起動時は即ボーナスを受け取ることができたほうがよい
			CurrentState = State.EnableBonus;
		}
		else
		{
			StartSyncTime();
		}
	}

	private void Start()
	{
		// Subscribes for later updates and also applies the current value once, so the interval is
		// set even if RemoteSettings never fires.
		RemoteSettings.Updated += InitOrRemoteSettingsUpdated;
		InitOrRemoteSettingsUpdated();
	}

	private void InitOrRemoteSettingsUpdated()
	{
		// NOTE: 初期起動時のRemoteSettings取得の実施タイミングによっては、常にデフォルト値が取れてしまうので、一度取得した物を保存
		var value = RemoteSettings.GetInt(RemoteSettingKeytIntervalTime, DefaultIntervalSecTimeToEnableBonus);
		// A remote value of 0 is not stored, so the last cached interval, or the 86400-second
		// default, remains in effect.
		if (value != 0) {
			PlayerPrefs.SetInt(SaveKeytIntervalTime, value);
		}
		intervalSecTimeToEnableBonus = PlayerPrefs.GetInt(SaveKeytIntervalTime, DefaultIntervalSecTimeToEnableBonus);
	}

	/// <summary>
	/// The server time and the countdown both move by the fixed timestep, so no network call is
	/// needed between syncs. Once the countdown reaches 0 or below, it is cleared and the bonus
	/// becomes available.
	/// </summary>
	private void FixedUpdate()
	{
		if (serverTimeSec != null)
		{
			serverTimeSec += Time.fixedDeltaTime;
		}

		if (SecTimeUntilNextLoginBonus != null)
		{
			SecTimeUntilNextLoginBonus -= Time.fixedDeltaTime;
			if (SecTimeUntilNextLoginBonus != null && SecTimeUntilNextLoginBonus <= 0)
			{
				CurrentState = State.EnableBonus;
				SecTimeUntilNextLoginBonus = null;
			}
		}
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			StopSyncTime();
		}
		else
		{
			// Both clocks are cleared on resume because time spent paused was not counted. They
			// are rebuilt by the sync that follows.
			SecTimeUntilNextLoginBonus = null;
			serverTimeSec = null;

			if (PlayerPrefHelper.GetBool(SaveKeyIsSyncing))
			{
				CurrentState = State.None;
				SyncPendingCheckout();
			}
			else
			{
				StartSyncTime();
			}
		}
	}

	private void StartSyncTime()
	{
		syncCoroutine = StartCoroutine(SyncServerTimeSec(OnSyncSuccess, OnSyncFail));
	}

	/// <summary>
	/// 同期が済んでいない受け取り時刻を保存し、次のボーナスまでの時間をそれから求める
	/// </summary>
	private void SyncPendingCheckout()
	{
		// The pending claim is saved before OnSyncSuccess computes the countdown, so the countdown
		// starts from the claim that was just stored. This coroutine is not kept in syncCoroutine,
		// so StopSyncTime does not stop it.
		StartCoroutine(SyncServerTimeSec(timeSec => { SyncAtChekcout(timeSec); OnSyncSuccess(timeSec); }, () => {}));
	}

	private void StopSyncTime()
	{
		if (syncCoroutine != null)
		{
			StopCoroutine(syncCoroutine);
			syncCoroutine = null;
		}
	}

	/// <summary>
	/// The remaining time is the interval minus the time since the last claim. With an interval of
	/// 86400, a last claim at 1000 and server time 50000, the result is 86400 - 49000 = 37400, so
	/// the state is Wait. With server time 100000, the result is -12600, so the state is
	/// EnableBonus.
	/// </summary>
	private void OnSyncSuccess(double timeSec)
	{
		serverTimeSec = timeSec;
		var intervalTimeFromLastCollectReward = timeSec - persistenceClientTimeSec;
		SecTimeUntilNextLoginBonus = intervalSecTimeToEnableBonus - intervalTimeFromLastCollectReward;
		if (SecTimeUntilNextLoginBonus != null && SecTimeUntilNextLoginBonus > 0)
		{
			CurrentState = State.Wait;
		}
		else
		{
			CurrentState = State.EnableBonus;
		}
	}

	private void OnSyncFail()
	{
		// On first boot the EnableBonus state set in Awake is kept, so a failed sync does not hide
		// the first bonus.
		if (!IsFirstBoot())
		{
			CurrentState = State.None;
		}
	}

	private readonly WaitForSeconds WaitForRetrySeconds = new WaitForSeconds(3);

	/// <summary>
	/// Keeps retrying every 3 seconds until it gets a usable server time. onFail runs on each
	/// failed attempt: no network, an error or non-200 response, a missing Date header, or a date
	/// that cannot be parsed. onSuccess runs once, after which the coroutine ends.
	/// </summary>
	private IEnumerator SyncServerTimeSec(Action<double> onSuccess, Action onFail)
	{
		string httpDate;
		Exception exception;

		while (true)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				onFail();
				yield return WaitForRetrySeconds;
				continue;
			}

			httpDate = String.Empty;
			exception = null;
			// The request is disposed at the end of each loop pass, including passes that end in
			// continue.
			using var http = UnityWebRequest.Get(HttpNPTServerUrl);
			yield return http.Send();

			if (!http.isError && http.responseCode == 200)
			{
				// nop
			}
			else
			{
				onFail();
				yield return WaitForRetrySeconds;
				continue;
			}

			httpDate = http.GetResponseHeader("DATE");

			if (string.IsNullOrEmpty(httpDate))
			{
				onFail();
				yield return WaitForRetrySeconds;
				continue;
			}

			DateTime parsedDate;
			// The HTTP Date is parsed with the invariant culture and converted to UTC before it is
			// turned into seconds, so the device locale and time zone do not shift it.
			var parsed = DateTime.TryParse(httpDate, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out parsedDate);
			if (!parsed)
			{
				onFail();
				yield return WaitForRetrySeconds;
				continue;
			}

			serverTimeSec = parsedDate.ToUnixTimeSec();

			onSuccess(serverTimeSec.Value);

			break;
		}
	}

	/// <summary>
	/// ログインボーナスを受け取る処理
	/// </summary>
	public void CheckOutBonus()
	{
		// Without a synced server time, the claim is marked as pending in PlayerPrefs so that it
		// survives a restart. The claim time is then saved when a sync succeeds. In both cases the
		// countdown restarts at the full interval.
		if (serverTimeSec != null)
		{
			PersistenceCheckoutTimeSec(serverTimeSec.Value);
		}
		else
		{
			PlayerPrefHelper.SetBool(SaveKeyIsSyncing, true);
			StartCoroutine(SyncServerTimeSec(SyncAtChekcout, () => {}));
		}
		SecTimeUntilNextLoginBonus = intervalSecTimeToEnableBonus;
		CurrentState = State.Wait;
	}

	private void SyncAtChekcout(double timeSec)
	{
		serverTimeSec = timeSec;
		PersistenceCheckoutTimeSec(serverTimeSec.Value);
		PlayerPrefHelper.SetBool(SaveKeyIsSyncing, false);
		CurrentState = State.Wait;
	}

	private void PersistenceCheckoutTimeSec(double timeSec)
	{
		PlayerPrefHelper.SetDouble(SaveKeyLastDailyBonusTime, timeSec);
		PlayerPrefs.Save();
		persistenceClientTimeSec = timeSec;
	}

	/// <summary>
	/// A stored last-claim time of 0 is treated as meaning that no claim has ever been saved.
	/// </summary>
	private bool IsFirstBoot()
	{
		return (persistenceClientTimeSec == 0);
	}
}
