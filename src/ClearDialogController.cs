using UnityEngine;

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

    public void Show(ClearDialogType type, int worldNumber, int areaNumber)
    {
    }

    public void SetTitle(string title)
    {
    }

    public void SetDialogText(string title, string subheader, string body)
    {
    }

    public void SetDialogTextCode(int titleCode, int subheaderCode, int bodyCode)
    {
    }

    public void SetReviewButtonLabel(string label)
    {
    }

    public void SetCancelButtonLabel(string label)
    {
    }

    public void ShowYesButtonOnly()
    {
    }

    public void PlayAnimationClip()
    {
    }

    public void SetCompleteAnimationAndText()
    {
    }
}
