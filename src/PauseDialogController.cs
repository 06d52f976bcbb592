using System;
using Main.Game;
using UnityEngine;
using UnityEngine.UI;

public class PauseDialogController : MonoBehaviour
{
    [SerializeField] private Text timeText;

    public long CurrentPastTime { get; set; }

    private void Start()
    {
        timeText.text = TimeSpan.FromSeconds(CurrentPastTime).ToString(@"mm\:ss");
    }

    public void OnResumeClick()
    {
        Destroy(gameObject);
    }

    public void OnRetryClick()
    {
        Destroy(gameObject);
        SceneData.GameRootController.NextGame();
    }

    public void OnStageSelectClick()
    {
        Destroy(gameObject);
        SceneData.ChangeGameState(SceneData.GameState.StageSelect);
    }
}
