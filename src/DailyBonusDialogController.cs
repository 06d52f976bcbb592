/*
 * Slides a daily bonus dialog down from above the canvas with a bounce, shows the hint item count
 * in bold green, plays a hint sound, and slides it back up and destroys it when OK is pressed.
 */
using System;
using DG.Tweening;
using Main.Game;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusDialogController : MonoBehaviour
{
	[SerializeField] private Button okButton;
	[SerializeField] private Text titleText;
	[SerializeField] private Text messageText;
	[SerializeField] private Text okButtonText;

	/// <summary>
	/// Starts the dialog one canvas height above its place so the Start tween drops it in.
	/// </summary>
	void Awake()
	{
		(transform as RectTransform).AddY(CanvasHelper.Size.y);

		titleText.text = String.Empty;
		okButtonText.text = String.Empty;
	}

	void Start()
	{
		okButton.OnClickAsObservable().Subscribe(_ => Hide());

		titleText.text = TextData.Text(100);
		messageText.text = String.Format(TextData.Text(410), "<color=#26af55><b>", ItemPersistanceInfo.Instance.HintItemCount.ToString(), " </b></color>");
		okButtonText.text = TextData.Text(101);

		(transform as RectTransform).DOLocalMoveY(0, 0.8f).SetEase(Ease.OutBounce);

		SoundManager.Instance.PlaySE(SoundManager.SEType.Hint);
	}

	public void Hide()
	{
		(transform as RectTransform).DOLocalMoveY(CanvasHelper.Size.y, 0.14f).OnComplete( () => {
			Destroy(gameObject);
		});
	}
}
