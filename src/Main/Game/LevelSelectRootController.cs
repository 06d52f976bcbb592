/*
 * Drives the level-select screen, which has two world pages: page 0 is the first world and page 1
 * is the luminous world. Initialize fills a two-page scroll view with level buttons and wires the
 * arrow buttons and page-change events. The page-change handler keeps the pager, the header, the
 * arrow buttons and the background music in step with the page. Show must come after Initialize,
 * because it reads the pager and refreshes the buttons that Initialize created.
 */
using System;
using System.Linq;
using DG.Tweening;
using UniRx;
using Main.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Game
{
    public class LevelSelectRootController : MonoBehaviour
    {
        [SerializeField]
        Text titleText;

        [SerializeField]
        Text clearCountText;

        [SerializeField]
        Image allClearTrophyImage;

        [SerializeField]
        MultiColumnScrollView multiColumnScrollView;

        [SerializeField]
        Pager pager;

        [SerializeField]
        Button nextButton;

        [SerializeField]
        Button prevButton;

        private static readonly string World1Name = "BASIC";
        private static readonly string World2Name = "LUMINOUS";
        private static readonly string StageCountFormat = "{0}/{1}";
        private static readonly string KeyShowNewWorldDialog = "KeyShowNewWorldDialog";
        private static readonly Vector3 PunchScale = new Vector3(1.05f, 1.05f);

        /// <summary>
        /// Guards Initialize, so repeated calls do not add buttons or subscriptions a second time.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// Total stages per world, counted across all areas; the header uses them as the
        /// denominator.
        /// </summary>
        private int world1StageCounts;
        private int world2StageCounts;

        /// <summary>
        /// Call this once before Show; any later call returns at once.
        /// </summary>
        public void Initialize()
        {
            if (initialized) return;
            var world1Info = SceneData.WorldInfo;

            world1StageCounts = world1Info.areas.SelectMany(area => area.stages).Count();

            var world2Info = SceneData.World2Info;
            world2StageCounts = world2Info.areas.SelectMany(area => area.stages).Count();
            // Sets the first-world header before any page event has fired.
            UpdateHeader(0);
            // The arrow buttons jump straight to page 1 or page 0, so they assume there are
            // exactly two pages.
            nextButton.OnClickAsObservable().Subscribe(_ => multiColumnScrollView.SetPage(1));
            prevButton.OnClickAsObservable().Subscribe(_ => multiColumnScrollView.SetPage(0));

            UpdateNextPrevButton(0);
            pager.SetPage(0);

            // One button per first-world area, added with the default column; Set receives the
            // category and the area index.
            for (var i = 0; i < world1Info.areas.Count; i++)
            {
                var button = multiColumnScrollView.AddElement();
                button.Set((int)AreaCategory.normal, i);
            }

            // Luminous buttons are added with argument 1, matching the second page, followed by a
            // closing end element.
            for (var i = 0; i < LuminousWorldConstant.CountOfLevels; i++)
            {
                var button = multiColumnScrollView.AddElement(1);
                button.Set((int)AreaCategory.Luminous, i);
            }
            multiColumnScrollView.AddEndElement(1);

            multiColumnScrollView.OnPageIndexChangeObservable().Subscribe(OnPageChange);

            var itemInfo = ItemPersistanceInfo.Instance;
            // When unlock items or the store-review flag change, the level buttons are refreshed
            // so their locked state stays current.
            itemInfo.OnLevelUnlockItemChange += OnLevelStateChange;

            var appInfo = ApplicationPersistanceInfo.Instance;
            appInfo.OnStoreReviewDoneChange += OnLevelStateChange;

            initialized = true;
        }

        /// <summary>
        /// Hides the screen, or shows and refreshes it; the first show also offers the new-world
        /// dialog.
        /// </summary>
        public void Show(bool enable)
        {
            gameObject.SetActive(enable);

            if (!enable) return;

            // The -1 default means the dialog has never been accepted; the key is written only
            // inside its callback.
            if (PlayerPrefs.GetInt(KeyShowNewWorldDialog, -1) == -1)
            {
                SceneData.DialogManager.ShowAddNewWorldDialog(() =>
                {
                    PlayerPrefs.SetInt(KeyShowNewWorldDialog, 1);
                    multiColumnScrollView.SetPage(1);
                });
            }

            // The world number comes from the pager first, then becomes 1 if the scroll view is
            // already on page 1.
            var pageNumber = pager.PageIndex;
            SceneData.Instance.WorldNumber = pageNumber;
            UpdateHeader(pageNumber);
            OnLevelStateChange();

            if (multiColumnScrollView.GetPage() == 1)
                SceneData.Instance.WorldNumber = 1;
        }

        public void OnCloseButtonClick()
        {
            SceneData.ChangeGameState(SceneData.GameState.Home);
        }

        private void OnPageChange(int page)
        {
            pager.SetPage(page, true);
            UpdateHeader(page);
            UpdateNextPrevButton(page);

            SoundManager.Instance.PlayBGM(SoundManager.BGMType.Main, page);
        }

        /// <summary>
        /// Builds the clear counter, for example "12/30" when 12 of 30 stages are cleared, and
        /// shows the trophy only when both numbers are equal.
        /// </summary>
        private void UpdateHeader(int page)
        {
            var info = StageClearPersistanceInfo.Instance;
            var worldClearCount = info.ClearCountOfWorld(page);
            var worldStageCounts = 0;

            switch (page)
            {
                case 0:
                    titleText.text = World1Name;
                    worldStageCounts = world1StageCounts;
                    break;

                case 1:
                    titleText.text = World2Name;
                    worldStageCounts = world2StageCounts;
                    break;

                default:
                    break;
            }

            clearCountText.text = string.Format(StageCountFormat, worldClearCount, worldStageCounts);

            allClearTrophyImage.SetActive(worldClearCount == worldStageCounts);
        }

        /// <summary>
        /// On page 0 only the next arrow is shown and on page 1 only the previous arrow; this also
        /// resets the title.
        /// </summary>
        private void UpdateNextPrevButton(int page)
        {
            switch (page)
            {
                case 0:
                    nextButton.SetActive(true);
                    prevButton.SetActive(false);
                    titleText.text = World1Name;
                    break;

                case 1:
                    nextButton.SetActive(false);
                    prevButton.SetActive(true);
                    titleText.text = World2Name;
                    break;

                default:
                    break;
            }
        }

        private void OnLevelStateChange()
        {
            multiColumnScrollView.UpdateButtons();
        }
    }
}
