/*
 * Starts the OneSignal push SDK at Start, with a handler for opened notifications that does
 * nothing.
 */
using System.Diagnostics;
using UnityEngine;

public class PushServiceManager : MonoBehaviour
{
	// AppID
	static readonly string OneSignalAppId = "YOUR_ONESIGNAL_APP_ID";

	//------------------------------- private --------------------------------//

	void Start()
	{
		SetLog();
		OneSignal
			.StartInit(OneSignalAppId)
			.HandleNotificationOpened(HandleNotificationOpened)
			.EndInit();
	}

	/// <summary>
	/// Because of Conditional, calls to SetLog are dropped unless DEVELOPMENT_BUILD is defined.
	/// </summary>
	[Conditional("DEVELOPMENT_BUILD")]
	private static void SetLog()
	{
		OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.DEBUG, OneSignal.LOG_LEVEL.NONE);
	}

	// 通知開封
	void HandleNotificationOpened(OSNotificationOpenedResult result)
	{
	}
}
