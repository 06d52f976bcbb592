/*
 * Walks the level select and stage select screens from the home Start button and checks their
 * texts, paging, locked levels and which stage cells open. OpenLevelSelect starts a fresh game and
 * taps Start. The tests then tap buttons by handler name, where "#n" picks the n-th match counting
 * from 1. They read the EngineLoop.Show dump, whose lines name objects and quote their texts.
 */
using System.Linq;
using Main.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace OneLine.Tests
{
    public class SelectTests
    {
        static string OpenLevelSelect()
        {
            TestGame.Start();
            EngineLoop.Tap("OnStartClick");
            EngineLoop.Frame();
            return EngineLoop.Show();
        }

        [Fact]
        public void LevelSelectShowsEachWorldsPageWithItsOwnCounts()
        {
            var screen = OpenLevelSelect();
            Assert.True(SceneData.IsGameState(SceneData.GameState.LevelSelect));
            Assert.Contains("titleText \"BASIC\"", screen);
            Assert.Contains("clearCountText \"0/33\"", screen);
            Assert.Contains("levelText \"LEVEL 1\", bgImage, clearCountText \"★     0/6\"", screen);
            Assert.Contains("levelText \"LEVEL 2\", bgImage, clearCountText \"LOCKED\"", screen);
            Assert.Contains("A new world!", screen);

            // After this tap and a one-second wait, the second world's page is shown; the
            // new-world notice is gone, and it stays gone after a restart.
            EngineLoop.Tap("OnClick");
            EngineLoop.Wait(1);

            screen = EngineLoop.Show();
            Assert.DoesNotContain("A new world!", screen);
            Assert.Contains("titleText \"LUMINOUS\"", screen);
            Assert.Contains("clearCountText \"0/24\"", screen);
            Assert.Contains("levelText \"SIRIUS\", bgImage, clearCountText \"★     0/3\"", screen);
            Assert.Contains("LuminousPageOn", screen);
            Assert.Equal("MainBgm1", Object.FindObjectOfType<SoundManager>().GetComponent<AudioSource>().clip.name);

            TestGame.Restart();
            EngineLoop.Tap("OnStartClick");
            Assert.DoesNotContain("A new world!", EngineLoop.Show());
        }

        [Fact]
        public void OnlyASidewaysDragOnALevelColumnTurnsThePage()
        {
            OpenLevelSelect();
            var column = Object.FindObjectOfType<NestedScrollRect>();
            void Drag(Vector2 first, Vector2 move)
            {
                // Each call runs the whole drag sequence on the level column. A mostly vertical
                // first delta (5, -40) leaves the page as it is, while a mostly sideways one (-40,
                // 5) turns it.
                column.OnInitializePotentialDrag(new PointerEventData());
                column.OnBeginDrag(new PointerEventData { delta = first });
                column.OnDrag(new PointerEventData { delta = move });
                column.OnEndDrag(new PointerEventData());
                EngineLoop.Wait(1);
            }

            Drag(new Vector2(5, -40), new Vector2(0, -700));
            Assert.Contains("titleText \"BASIC\"", EngineLoop.Show());

            Drag(new Vector2(-40, 5), new Vector2(-700, 0));
            Assert.Contains("titleText \"LUMINOUS\"", EngineLoop.Show());
        }

        [Fact]
        public void ALockedLevelOffersItsUnlockItemWhichTheUnpaidStoreDoesNotSell()
        {
            OpenLevelSelect();
            // Level 2 is locked, so tapping it opens the unlock offer and the state stays
            // LevelSelect.
            EngineLoop.Tap("OnClick#2");
            var screen = EngineLoop.Show();
            Assert.True(SceneData.IsGameState(SceneData.GameState.LevelSelect));
            Assert.Contains("levelNameText \"LEVEL 2\"", screen);
            Assert.Contains("productNameText \"Unlock LEVEL 2\"", screen);
            Assert.Contains("price \"$0.99\"", screen);

            // The purchase fails in the test store: an error shows, the locked dialog closes and
            // the level stays locked.
            EngineLoop.Tap("OnPurchaseClick");
            EngineLoop.Frame();
            screen = EngineLoop.Show();
            Assert.DoesNotContain("LockedDialog(Clone)", screen);
            Assert.Contains("Purchase error", screen);
            Assert.False(PersistanceInfoHelper.CanPlayLevel(0, 1));
        }

        static int FirstLockedCell()
        {
            // Counts the screen lines that name a stage cell, expecting 50 on a level page, and
            // returns the 0-based index of the first locked one.
            var cells = EngineLoop.Show().Split('\n').Where(line => line.Contains("StageCell(Clone)")).ToList();
            Assert.Equal(50, cells.Count);
            return cells.FindIndex(line => line.Contains("lockedImage"));
        }

        [Fact]
        public void AnOpenLevelLeadsToItsStageSelectWhereThreeCellsPastTheHighestClearAreOpen()
        {
            OpenLevelSelect();
            EngineLoop.Tap("OnClick#1");
            EngineLoop.Frame();
            Assert.True(SceneData.IsGameState(SceneData.GameState.StageSelect));
            Assert.Contains("titleText \"LEVEL 1\"", EngineLoop.Show());
            // With nothing cleared, cells 0 to 2 are open, so index 3 is the first locked cell.
            Assert.Equal(3, FirstLockedCell());

            // Clearing stage index 4 opens cells up to 4 + 3 = 7, so index 8 becomes the first
            // locked cell.
            StageClearPersistanceInfo.Instance.ClearStage(0, 0, 4);
            EngineLoop.Tap("OnCloseButtonClick");
            EngineLoop.Tap("OnClick#1");
            EngineLoop.Frame();
            Assert.Equal(8, FirstLockedCell());

            // OnClick#9 is cell index 8, which is locked, so the state stays StageSelect;
            // OnClick#3 opens cell index 2 and starts stage 2.
            EngineLoop.Tap("OnClick#9");
            Assert.True(SceneData.IsGameState(SceneData.GameState.StageSelect));
            EngineLoop.Tap("OnClick#3");
            Assert.True(SceneData.IsGameState(SceneData.GameState.Game));
            Assert.Equal(2, SceneData.StageNumber);
        }
    }
}
