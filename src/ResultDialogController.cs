using Main.Game;
using UnityEngine;
using UnityEngine.UI;

public class ResultDialogController : MonoBehaviour
{
    public enum Type
    {
        NoAd,
        Ad,
    }

    [SerializeField] private Type type;
    [SerializeField] private Text levelText;
    [SerializeField] private Text stageText;

    private void Start()
    {
        var sceneData = SceneData.Instance;
        levelText.text = StageHelper.LevelName(sceneData.WorldNumber, SceneData.AreaNumber);
        stageText.text = string.Format("STAGE {0}", sceneData.LogStageNumber);
        if (type == Type.Ad)
        {
            AdSwitcher.LoadRectangle();
            AdSwitcher.ShowRectangle(sceneData.LogLevelNumber, sceneData.LogStageNumber);
        }
    }

    public void OnNextClick()
    {
        if (type == Type.NoAd)
        {
            Next();
            return;
        }
        var sceneData = SceneData.Instance;
        AdSwitcher.ShowInterstitialNext((config, result, skipped) => Next(), sceneData.LogLevelNumber, sceneData.LogStageNumber);
    }

    private void Next()
    {
        Close();
        // エリアの最後のステージの次はステージ選択へ
        if (SceneData.StageNumber + 1 < SceneData.TotalStageCount)
        {
            SceneData.StageNumber++;
            SceneData.ChangeGameState(SceneData.GameState.Game);
        }
        else
        {
            SceneData.ChangeGameState(SceneData.GameState.StageSelect);
        }
    }

    public void OnStageSelectClick()
    {
        Close();
        SceneData.ChangeGameState(SceneData.GameState.StageSelect);
    }

    public void OnShareClick()
    {
        SocialConnector.SocialConnector.Share(TextData.FormatByKey(TextData.result_dialog_share_text, levelText.text, SceneData.Instance.LogStageNumber));
    }

    private void Close()
    {
        if (type == Type.Ad)
        {
            AdSwitcher.HideRectangle();
        }
        Destroy(gameObject);
    }
}
