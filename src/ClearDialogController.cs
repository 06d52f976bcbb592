/*
 * Drives the dialog shown after a stage clear. Show stores the world and area and hides the yes
 * button and the animation, then callers fill in the text and labels, and every button handler
 * ends by destroying the dialog object. Show must come before SetCompleteAnimationAndText, which
 * builds the level name from the stored numbers. The review button opens the store page and saves
 * the review flag, which later clears read to choose dialogs without a review request.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearDialogController : MonoBehaviour
{
    public enum ClearDialogType
    {
        ReviewRequest,
        ReviewRequestWithHintPointAdd,
        ReviewRequestWithUnlockNextLevel,
        ReviewRequestWithCompleteLevel,
        ReviewRequestWithIncentiveChanceAtLevel2,
        HintPointAdd,
        UnlockNextLevel,
        CompleteLevel,
        HintPointByMovieAdsLuckyChance,
    }

    // ストアのアプリページ
    private static readonly string StoreUrl = "https://play.google.com/store/apps/details?id=com.example.oneline";

    [SerializeField] private Text titleText;
    [SerializeField] private Text subheaderText;
    [SerializeField] private Text bodyText;
    [SerializeField] private Text reviewButtonLabel;
    [SerializeField] private Text cancelButtonLabel;
    [SerializeField] private Button reviewButton;
    [SerializeField] private Button cancelButton;
    [SerializeField] private Button yesButton;
    [SerializeField] private GameObject clearAnimation;

    /// <summary>
    /// Kept from Show to build the level name in SetCompleteAnimationAndText.
    /// </summary>
    private int worldNumber;
    private int areaNumber;

    public void Show(ClearDialogType type, int worldNumber, int areaNumber)
    {
        this.worldNumber = worldNumber;
        this.areaNumber = areaNumber;
        // The yes button stays hidden until ShowYesButtonOnly swaps it in for the review and
        // cancel buttons.
        yesButton.SetActive(false);
        clearAnimation.SetActive(false);
    }

    public void SetTitle(string title)
    {
        titleText.text = title;
    }

    public void SetDialogText(string title, string subheader, string body)
    {
        titleText.text = title;
        subheaderText.text = subheader;
        bodyText.text = body;
    }

    /// <summary>
    /// TextDataのコードで設定する（-1は空）。ヒント数の書式（410）には所持数が入る
    /// </summary>
    public void SetDialogTextCode(int titleCode, int subheaderCode, int bodyCode)
    {
        SetDialogText(CodeText(titleCode), CodeText(subheaderCode), CodeText(bodyCode));
    }

    private static string CodeText(int code)
    {
        // A code of -1 gives an empty string. Any other code is formatted with the current hint
        // count as the third value.
        return code == -1 ? string.Empty : TextData.Format(code, null, null, ItemPersistanceInfo.Instance.HintItemCount);
    }

    public void SetReviewButtonLabel(string label)
    {
        reviewButtonLabel.text = label;
    }

    public void SetCancelButtonLabel(string label)
    {
        cancelButtonLabel.text = label;
    }

    public void ShowYesButtonOnly()
    {
        reviewButton.SetActive(false);
        cancelButton.SetActive(false);
        yesButton.SetActive(true);
    }

    public void PlayAnimationClip()
    {
        clearAnimation.SetActive(true);
    }

    public void SetCompleteAnimationAndText()
    {
        subheaderText.text = StageHelper.LevelName(worldNumber, areaNumber);
        bodyText.text = string.Empty;
    }

    public void OnReviewClick()
    {
        Application.OpenURL(StoreUrl);
        // The flag is saved before the dialog is destroyed, so it survives an app restart.
        ApplicationPersistanceInfo.Instance.StoreReviewDone = true;
        ApplicationPersistanceInfo.Instance.Save();
        Destroy(gameObject);
    }

    public void OnYesClick()
    {
        Destroy(gameObject);
    }

    public void OnCancelClick()
    {
        Destroy(gameObject);
    }
}
