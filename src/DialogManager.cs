/*
 * Builds the game's dialogs from serialized prefabs and attaches each one under this object's
 * transform, or under a separate top-most root. Most message dialogs go through the private
 * ShowInfoDialog helper, which fills an InfoDialogController with TextData strings and an optional
 * close callback. Clear, locked, pause, tutorial and result dialogs get their own controllers,
 * configured per type. Some paths also log GAWrapper analytics or trigger haptic feedback. Methods
 * that return a controller let the caller keep configuring the dialog after it appears.
 */
using System;
using Main.Game;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
	[SerializeField] private GameObject infoDialogPrefab;
	[SerializeField] private GameObject lockedDialogPrefab;
	[SerializeField] private GameObject movieDialogPrefab;
	[SerializeField] private GameObject clearDialogPrefab;
	[SerializeField] private GameObject pauseDialogPrefab;
	[SerializeField] private GameObject resultNoAdDialogPrefab;
	[SerializeField] private GameObject resultRectangleAdDialog;
	[SerializeField] private GameObject dailyBonusDialog;
	[SerializeField] private GameObject tutorialDialog;
	[SerializeField] private GameObject tutorialOneWayDialog;
	[SerializeField] private GameObject tutotialMultiWayDialog;
	/// <summary>
	/// Parent for dialogs shown with isTop set. All other dialogs are attached under this
	/// component's own transform.
	/// </summary>
	[SerializeField] private Transform dialogRootTopMost;

	/// <summary>
	/// Instantiates the info prefab and passes the texts and onClose to its controller before
	/// attaching it. Every public caller in this class passes isTop as true.
	/// </summary>
	private void ShowInfoDialog(string title, string message, string okButtonText, bool isTop = false, Action onClose = null)
	{
		var dialog = Instantiate(infoDialogPrefab);
		var controller = dialog.GetComponent<InfoDialogController>();
		controller.SetValues(title, message, okButtonText, onClose);
		// Passing false to SetParent keeps the prefab's local position and scale rather than its
		// world placement, so the dialog lays out relative to its new parent.
		dialog.transform.SetParent(isTop ? dialogRootTopMost : transform, false);
	}

	public void ShowInfoDialogHintAdded()
	{
		// Reads the hint count at call time and passes it as the third format argument, after two
		// nulls.
		ShowInfoDialog(
			TextData.Text(706), 
			TextData.Format(410, null, null, ItemPersistanceInfo.Instance.HintItemCount), 
			TextData.Text(101),
			true);
	}

	public void ShowInfoDialogGetCompletePack()
	{
		ShowInfoDialog(
			TextData.TextByKey(TextData.info_dialog_title_thank_you), 
			TextData.FormatByKey(TextData.info_dialog_message_complete_pack_get, ItemPersistanceInfo.HintCountOfCompletePack), 
			TextData.TextByKey(TextData.button_text_ok),
			true);
	}

	public void ShowLockedDialog(int worldNumber, int areaNumber, IAPItemMaster.ItemElement itemElement)
	{
		var dialog = Instantiate(lockedDialogPrefab);
		dialog.transform.SetParent(transform, false);
		var dialogController = dialog.GetComponent<LockedDialogController>();
		dialogController.Show(worldNumber, areaNumber, itemElement);
		// The review-tap handler is subscribed and the show event is logged only for this case.
		// Each review click logs one more tap event.
		if (dialogController.IsIOSLevel2)
		{
			dialogController.OnReviewButtonClickEvent += () =>
			{
				GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.level2_unlock, 
				                         GAWrapper.DialogEventLabel.tap);
			};
			GAWrapper.LogDialogEvent (GAWrapper.DialogEventAction.level2_unlock, 
			                           GAWrapper.DialogEventLabel.show);
		}
	}

	/// <summary>
	/// Show runs first, then default review and cancel labels are set. The switch below then
	/// overrides text, buttons or labels for each type. A type with no matching case keeps only
	/// those defaults.
	/// </summary>
	public ClearDialogController ShowClearDialog(ClearDialogController.ClearDialogType type, int worldNumber, int areaNumber)
	{
    	var dialog = Instantiate(clearDialogPrefab);
		dialog.transform.SetParent(transform, false);
		var controller = dialog.GetComponent<ClearDialogController>();

		controller.Show(type, worldNumber, areaNumber);
		controller.SetReviewButtonLabel(TextData.Text(204));
		controller.SetCancelButtonLabel(TextData.Text(206));

		switch (type) {
			case ClearDialogController.ClearDialogType.ReviewRequestWithCompleteLevel:
			controller.PlayAnimationClip();
			controller.SetTitle(TextData.Text(401));
			controller.SetCompleteAnimationAndText();
			controller.ShowYesButtonOnly();
				break;

			case ClearDialogController.ClearDialogType.ReviewRequestWithHintPointAdd:
			controller
			.SetDialogTextCode(409, 
                               410, 
			                   413);
			break;
		case ClearDialogController.ClearDialogType.ReviewRequestWithUnlockNextLevel:

			    // The next level is named by areaNumber plus one in the same world. For example,
			    // world 2, area 3 produces LevelName(2, 4).
			    string title = TextData.TextByKey (TextData.clear_dialog_title_congrat);
    			string subheader = TextData.FormatByKey 
							(	TextData.clear_dialog_header_level_unlock, 
                                StageHelper.LevelName (worldNumber, areaNumber + 1));
    
				string body = TextData.TextByKey (TextData.clear_dialog_body_review_request_body);
    
				controller.SetDialogText (title, subheader, body);
			break;
		case ClearDialogController.ClearDialogType.ReviewRequestWithIncentiveChanceAtLevel2:
			controller
					.SetDialogTextCode(407, 
                                       408, 
				                       413);
			break;
		case ClearDialogController.ClearDialogType.ReviewRequest:
    			controller
					.SetDialogTextCode(405, 
                                       406, 
						               413);
			break;
		// Passes -1 in place of the third code that the review cases supply, and hides all buttons
		// except yes.
		case ClearDialogController.ClearDialogType.HintPointAdd:
			controller
            	.SetDialogTextCode(	409, 
                                   	410, 
                                   	-1);
				controller.ShowYesButtonOnly();
			break;
		case ClearDialogController.ClearDialogType.CompleteLevel:
			controller.PlayAnimationClip();
			controller.SetTitle(TextData.Text(401));
			controller.SetCompleteAnimationAndText();
			controller.ShowYesButtonOnly();
			break;
		case ClearDialogController.ClearDialogType.UnlockNextLevel:
				// Reuses the title and subheader variables declared in the earlier case, because
				// all cases share one switch scope. The body is empty here, unlike the review
				// variant.
				title = TextData.TextByKey (TextData.clear_dialog_title_congrat);
				subheader = TextData.FormatByKey 
								(TextData.clear_dialog_header_level_unlock, 
										StageHelper.LevelName (worldNumber, areaNumber + 1));

				controller.SetDialogText (title, subheader, string.Empty);
				
				controller.ShowYesButtonOnly ();
			break;
			case ClearDialogController.ClearDialogType.HintPointByMovieAdsLuckyChance:
			controller.SetDialogTextCode(411, 412, -1);
			// Replaces the default review label set before the switch, so this type shows its own
			// button text.
			controller.SetReviewButtonLabel(TextData.Text(414));
			break;
		}
		// Runs for every type, including one that no case matched.
		HapticFeedback.Generate(Haptic.FeedBackType.NortificationSuccess);
		return controller;
	}

	public void ShowPauseDialog(long currentPastTime)
	{
		var dialog = Instantiate(pauseDialogPrefab);
		// The elapsed time is set on the controller before the dialog is attached to this
		// transform.
		dialog.GetComponent<PauseDialogController>().CurrentPastTime = currentPastTime;
		dialog.transform.SetParent(transform, false);
	}

	public ResultDialogController CreateResultDialog(ResultDialogController.Type type)
	{
		GameObject obj = null;
		switch (type)
		{
			case ResultDialogController.Type.NoAd:
				// This Instantiate overload creates the object directly under transform, with the
				// same local-placement behaviour as SetParent with false.
				obj = Instantiate(resultNoAdDialogPrefab, transform, false);
				break;
			case ResultDialogController.Type.Ad:
				obj = Instantiate(resultRectangleAdDialog, transform, false);
				break;
		}

		// Returns null for a type with no prefab case. In that case no GameClear screen is logged.
		if (obj == null)
		{
			return null;
		}

		GAWrapper.LogScreen(GAWrapper.ScreenName.GameClear);
		return obj.GetComponent<ResultDialogController>();
	}

	public void ShowDailyBonusDialog()
	{
		var obj = Instantiate(dailyBonusDialog);
		obj.transform.SetParent(transform, false);
	}

	public void ShowTutorialDialog(TutorialType tutorialType, Action onAccept)
	{
		GameObject dialog;
		switch (tutorialType)
		{
			case TutorialType.Normal:
				dialog = Instantiate(tutorialDialog, transform, false);
				break;
			case TutorialType.OneWay:
				dialog = Instantiate(tutorialOneWayDialog, transform, false);
				break;
			case TutorialType.MultiLine:
				dialog = Instantiate(tutotialMultiWayDialog, transform, false);
				break;
			default:
				// Any type outside the three cases throws here, so the code below only runs with
				// an assigned dialog.
				throw new ArgumentOutOfRangeException("tutorialType", tutorialType, null);
		}
		
		// The Unity object bool check is false for a null or destroyed object.
		if(dialog)
		{
			var controller = dialog.GetComponent<TutorialDialogController>();
			controller.Show();
			// onAccept is added to the controller's event after Show. A null onAccept leaves the
			// event's subscribers unchanged.
			controller.OnAccept += onAccept;
		}
	}

	public void ShowNetworkErrorDialog()
	{
		// 後で出したいので先に移動したときは何もしない
		if (!this.isActiveAndEnabled)
		{
			// When this component is inactive or disabled, the method returns without creating the
			// error dialog and without queuing it for later.
			return;
		}

		ShowInfoDialog(TextData.Text(900), TextData.Text(901), TextData.Text(101), true);
	}

	public void ShowIAPErrorDialog()
	{
		ShowInfoDialog(TextData.Text(800), TextData.Text(801), TextData.Text(101), true);
	}

	[System.Diagnostics.Conditional("UNITY_IOS"), System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void ShowIAPRestoreSuccessDialog()
	{
	}

	public void ShowApologyDialog()
	{
		ShowInfoDialog(TextData.Text(702), TextData.Text(703), TextData.Text(101), true);
	}

	public void ShowUpdateThanksDialog()
	{
		ShowInfoDialog(TextData.Text(704), TextData.Text(705), TextData.Text(101), true);
	}

	public void ShowUpdateSpecialThanksDialog()
	{
		ShowInfoDialog(
			TextData.TextByKey(TextData.info_dialog_title_thank_you), 
			TextData.TextByKey(TextData.info_dialog_title_thank_you_special_message), 
			TextData.Text(101), 
			true);
	}

	public void ShowHintGetDialog(int hintCount, Action onClose = null)
	{
		// Formats with plain string.Format, with hintCount in the third argument slot, so the text
		// for id 410 must reference it as index 2.
		var message = string.Format(TextData.Text(410), null, null, hintCount);
		ShowInfoDialog(TextData.Text(409), message, TextData.Text(101), true, onClose);
	}

	public void ShowMovieNotFoundDialog(Action onClose = null)
	{
		// The close button uses text 206, the same id ShowClearDialog uses for its default cancel
		// label.
		ShowInfoDialog(TextData.Text(700), TextData.Text(701), TextData.Text(206), true, onClose);
	}

	public void ShowAddNewWorldDialog(Action onClose = null)
	{
		ShowInfoDialog(
			TextData.TextByKey (TextData.new_world_add_dialog_title),
			TextData.TextByKey (TextData.new_world_add_dialog_message),
			TextData.TextByKey (TextData.dialog_button_ok),
			true, 
			onClose);
	}

	public void ShowABTestErrorDialog()
	{
		var title = TextData.TextByKey(TextData.abtest_ad_error_title);
		var message = TextData.TextByKey(TextData.abtest_ad_error_message);
		var buttonLabel = TextData.TextByKey(TextData.dialog_button_ok);
		// Follows the same key-based lookup as ShowAddNewWorldDialog and is shown on the top-most
		// root.
		ShowInfoDialog(title, message, buttonLabel, true);
	}
}
