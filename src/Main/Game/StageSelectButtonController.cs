/*
 * Draws one numbered stage cell and starts that stage when it is tapped. The list builder passes
 * the stage index through SetInfo right after it instantiates the cell. Unity runs Start later, so
 * the index is in place before Start reads it. Start paints the area colour and picks one of three
 * looks: cleared with a gold star, playable with a white star, or locked in grey. OnClick uses the
 * same CanClick rule that decides the playable look.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Game
{
    public class StageSelectButtonController : MonoBehaviour
    {
        [SerializeField]
        private Text stageText;
        [SerializeField]
        private Image bgImage;
        [SerializeField]
        private Image starImage;
        [SerializeField]
        private Image lockedImage;
        [SerializeField]
        private Image hint;

        private static readonly Color ClearColor = new Color(1, 0.73f, 0f, 1);
        private static readonly Color LockedColor = new Color(0.48f, 0.48f, 0.48f, 1);

        private int worldNumber;
        private int levelNumber;
        private int stageNumber;

        public void SetInfo(int worldNumber, int levelNumber, int stageNumber)
        {
            this.worldNumber = worldNumber;
            this.levelNumber = levelNumber;
            this.stageNumber = stageNumber;
        }

        private void Start()
        {
            // World and level are read from SceneData here and replace whatever SetInfo stored, so
            // only the stage index from SetInfo is kept.
            worldNumber = SceneData.Instance.WorldNumber;
            levelNumber = SceneData.AreaNumber;

            // Stage indices are zero-based, so index 0 is labelled 1.
            stageText.text = (stageNumber + 1).ToString();

            var color = SceneData.ColorData.GetAreaColor(worldNumber, levelNumber);
            bgImage.color = color;
            hint.color = color;
            var isHintStage = SceneData.IsHintStage(stageNumber);

            // Cleared is tested first, so a cleared stage always gets the gold star and never
            // shows the hint or locked look.
            if (StageClearPersistanceInfo.Instance.IsClearStage(worldNumber, levelNumber, stageNumber))
            {
                starImage.gameObject.SetActive(true);
                lockedImage.gameObject.SetActive(false);
                starImage.color = ClearColor;
                bgImage.color = SceneData.ColorData.GetAreaColor(worldNumber, levelNumber);
                hint.SetActive(false);
            }
            else if (CanClick())
            {
                starImage.gameObject.SetActive(true);
                lockedImage.gameObject.SetActive(false);
                starImage.color = Color.white;
                bgImage.color = SceneData.ColorData.GetAreaColor(worldNumber, levelNumber);
                hint.SetActive(isHintStage);
            }
            else
            {
                starImage.gameObject.SetActive(false);
                lockedImage.gameObject.SetActive(true);
                bgImage.color = LockedColor;
                hint.SetActive(isHintStage);
            }

        }

        public void OnClick()
        {
            if (CanClick())
            {
                SceneData.StageNumber = stageNumber;
                SceneData.ChangeGameState(SceneData.GameState.Game);
            }
        }

        /// <summary>
        /// With no clears in the level, only indices 0 to 2 are open. Otherwise the rule opens up
        /// to three past the highest cleared index; for example, a highest cleared index of 4 opens
        /// indices up to 7.
        /// </summary>
        private bool CanClick()
        {
            var info = StageClearPersistanceInfo.Instance;
            var count = info.ClearCountOfLevel(worldNumber, levelNumber);
            if (count == 0)
                return stageNumber < 3;
            var maxStage = info.MaxClearStageOfLevel(worldNumber, levelNumber);
            return stageNumber <= maxStage + 3;
        }
    }
}
