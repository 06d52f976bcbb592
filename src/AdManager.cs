using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using Belravio;
using UnityEngine.Purchasing;
#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#else
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SocialPlatforms;
#endif

public class AdManager : MonoBehaviour
{
		public static readonly string SecondOrAfterTimeBoot = "SecondOrAfterTimeBoot";

		/// <summary>広告設定取得URL</summary>
		private static readonly string AdSwitcherConfigUrl = "";

		/// <summary>レビューモード設定取得URL</summary>
		private static readonly string ReviewModeConfigUrl = "";

		/// <summary>Configの名称を通知するイベント</summary>
		public static readonly StringReactiveProperty ConfigNameReactiveProperty = new StringReactiveProperty();


		private void Start()
		{
				AdSwitcher.Initialize(AdSwitcherConfigUrl);
				AdSwitcher.HasRemoveAdsItem = ItemPersistanceInfo.Instance.IsAdsRemoved;
				AdSwitcher.ShowAndLoadBanner();
		}

		void OnApplicationPause(bool pauseStatus)
		{
				if (!pauseStatus && AdSwitcher.EnableResumeInterstitial)
				{
						AdSwitcher.ShowInterstitialTop();
				}
		}

		private static IEnumerator FetchReviewMode()
		{
				yield return null;
		}
}
