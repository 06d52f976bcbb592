/*
 * Fills the stage select panel for the current world and level. Show removes the old cells and
 * sets the header colour, title, clear count and trophy. It then instantiates fifty cells and
 * hands each its zero-based index, and each cell works out its own look. The close button returns
 * to level select.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Game
{
    public class StageSelectRootController : MonoBehaviour
    {
        [SerializeField]
        private RawImage headerBGImage;
        [SerializeField]
        private Text titleText;
        [SerializeField]
        private Text clearCountText;
        [SerializeField]
        private Image allClearTrophyImage;

        [SerializeField]
        private GameObject stageListRootObject;
        [SerializeField]
        private GameObject stageListItemPrefab;
        [SerializeField]
        private ScrollRect scrollView;

        private static readonly string TitleFormat = "LEVEL {0}";
        private static readonly string ClearCountformat = "{0}/{1}";

        public void Show(bool enable)
        {
            gameObject.SetActive(enable);
            if (!enable)
                return;

            // 初期位置は常に上にする
            scrollView.normalizedPosition = new Vector2(0, 1);

            // いったん全部削除
            foreach (Transform t in stageListRootObject.transform)
            {
                // Unity's Destroy takes effect at the end of the frame, so the children being
                // iterated are not removed during this loop.
                Destroy(t.gameObject);
            }

            var info = StageClearPersistanceInfo.Instance;
            var worldNumber = SceneData.Instance.WorldNumber;
            var levelNumber = SceneData.AreaNumber;

            headerBGImage.color = SceneData.ColorData.GetAreaColor(worldNumber, levelNumber);
            titleText.text = GetTitleText(worldNumber, levelNumber);

            var max = 50;
            // Shows cleared stages against the total; for example, 12 cleared gives 12/50. The
            // trophy appears only when all fifty are cleared.
            clearCountText.text = string.Format(ClearCountformat, info.ClearCountOfLevel(worldNumber, levelNumber), max);
            allClearTrophyImage.gameObject.SetActive(info.ClearCountOfLevel(worldNumber, levelNumber) == max);

            for (int i = 0; i < max; i++)
            {
                var obj = Instantiate(stageListItemPrefab);
                // Passing false keeps the prefab's local layout instead of preserving its world
                // position under the new parent.
                obj.transform.SetParent(stageListRootObject.transform, false);
                var controller = obj.GetComponent<StageSelectButtonController>();
                controller.SetInfo(worldNumber, levelNumber, i);
            }
        }

        public void OnCloseButtonClick()
        {
            SceneData.ChangeGameState(SceneData.GameState.LevelSelect);
        }

        private static string GetTitleText(int worldNumber, int areaNumber)
        {
            if (worldNumber == 0)
            {
                // World 0 titles are numbered from one, so area 2 reads LEVEL 3. Other worlds take
                // a name from a list indexed by area.
                return string.Format(TitleFormat, areaNumber + 1);
            }
            else
            {
                return LuminousWorldConstant.LuminousLevelNameList[areaNumber];
            }
        }
    }
}
