/*
 * Plays stages through SceneData's state machine and checks drawing, clearing, saving, hints,
 * unlocking and pausing. Play sets the world, level and stage numbers, steps through StageSelect
 * into Game, runs a frame and returns the GameRootController. Strokes go in either as whole paths
 * through Drag or as single pointer events on that controller. Results are read from the
 * EngineLoop.Show text, SceneData's state and the persistance singletons. The last test calls the
 * route solver directly on figures built by Figure, with no stage loaded.
 */
using System.Collections.Generic;
using System.Linq;
using Main.Common;
using Main.Data;
using Main.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace OneLine.Tests
{
    public class GameTests
    {
        /// <summary>The stage select's way into a stage: world, level and stage set, then the Game state.</summary>
        static GameRootController Play(int world, int area, int stage)
        {
            // WorldNumber lives on the SceneData instance, while the level and stage numbers are
            // static.
            SceneData.Instance.WorldNumber = world;
            SceneData.AreaNumber = area;
            SceneData.StageNumber = stage;
            // The state passes through StageSelect before Game, as when a stage cell is tapped;
            // the frame that follows lets the stage load before the controller is used.
            SceneData.ChangeGameState(SceneData.GameState.StageSelect);
            SceneData.ChangeGameState(SceneData.GameState.Game);
            EngineLoop.Frame();
            return SceneData.GameRootController;
        }

        /// <summary>
        /// The path is parsed as space-separated "x,y" pairs, so "0,0 2,0" becomes (0,0) then
        /// (2,0), and the whole path is sent as one drag.
        /// </summary>
        static void Drag(string points)
            => EngineLoop.Drag(points.Split(' ').Select(p => new Vector2(float.Parse(p.Split(',')[0]), float.Parse(p.Split(',')[1]))).ToArray());

        /// <summary>
        /// Only position is set, because the tests call the controller's pointer handlers directly
        /// with this event.
        /// </summary>
        static PointerEventData At(float x, float y) => new PointerEventData { position = new Vector2(x, y) };

        [Fact]
        public void AStageDrawnToItsClearIsSavedAndShowsTheResult()
        {
            TestGame.Start();
            Play(0, 0, 0);
            // The first stage of the first level opens the tutorial, and that tutorial has to be
            // closed before drawing.
            Assert.Contains("tutorialDialog(Clone)", EngineLoop.Show());
            EngineLoop.Tap("OnOkClick");
            EngineLoop.Frame();

            // Three points leave the triangle's last side undrawn, so there is no clear; the
            // second drag repeats the path and ends back at (0,0).
            Drag("0,0 2,0 1,2");
            Assert.False(SceneData.GameRootController.ClearFlag);
            Drag("0,0 2,0 1,2 0,0");
            EngineLoop.Frame();
            Assert.True(SceneData.GameRootController.ClearFlag);
            Assert.True(SceneData.IsGameState(SceneData.GameState.Result));
            // Without the remove-ads item, the clear shows the ad result dialog and no
            // ClearDialog.
            Assert.Contains("ResultAdDialog(Clone)", EngineLoop.Show());
            Assert.DoesNotContain("ClearDialog", EngineLoop.Show());

            // Next on this dialog goes straight to the following stage, so StageNumber moves from
            // 0 to 1.
            EngineLoop.Tap("OnNextClick");
            Assert.True(SceneData.IsGameState(SceneData.GameState.Game));
            Assert.Equal(1, SceneData.StageNumber);

            TestGame.Restart();
            // The clear has survived the restart, and on replay the tutorial is not shown again.
            Assert.True(StageClearPersistanceInfo.Instance.IsClearStage(0, 0, 0));
            Play(0, 0, 0);
            Assert.DoesNotContain("tutorialDialog(Clone)", EngineLoop.Show());

            // With the remove-ads item, the no-ad result dialog appears, and here Next leads back
            // to StageSelect instead of the next stage.
            ItemPersistanceInfo.Instance.HasRemoveAdsItem = true;
            Play(0, 1, 2);
            Drag("0,0 1,1 2,0 2,2 1,1 0,2 0,0");
            Assert.Contains("ResultNoAdDialog(Clone)", EngineLoop.Show());
            EngineLoop.Tap("OnNextClick");
            Assert.True(SceneData.IsGameState(SceneData.GameState.StageSelect));
        }

        [Fact]
        public void LinesAreDrawnByTheirTypesRules()
        {
            TestGame.Start();
            var game = Play(0, 0, 3);
            Assert.Contains("tutorialOneWayDialog(Clone)", EngineLoop.Show());
            // Stage (0,0,3) has a OneWay line. Starting at (2,0) and dragging to (0,0) leaves it
            // at 0/1, so this direction does not draw it.
            game.OnPointerDown(At(2, 0));
            game.OnDrag(At(0, 0));
            Assert.Contains("(0.0, 0.0)-(2.0, 0.0) OneWay 0/1", EngineLoop.Show());
            game.OnPointerUp(At(0, 0));

            game = Play(0, 0, 4);
            Assert.Contains("tutotialMultiWayDialog(Clone)", EngineLoop.Show());
            game.OnPointerDown(At(0, 0));
            game.OnDrag(At(2, 0));
            game.OnDrag(At(0, 0));
            game.OnDrag(At(2, 0));
            Assert.Contains("(0.0, 0.0)-(2.0, 0.0) Twice 2/2", EngineLoop.Show());
            Assert.Contains("(0.0, 0.0) *", EngineLoop.Show());

            // On a normal line, dragging back over the line just drawn leaves nothing counted
            // after pointer up: no 1/1 remains.
            game = Play(0, 0, 0);
            game.OnPointerDown(At(0, 0));
            game.OnDrag(At(2, 0));
            game.OnDrag(At(0, 0));
            Assert.Contains("(2.0, 0.0) *", EngineLoop.Show());
            game.OnPointerUp(At(0, 0));
            Assert.DoesNotContain("1/1", EngineLoop.Show());

            // The diagonal drag shows a Closed line at 0/0. The clearing path then draws only the
            // square's four sides.
            game = Play(1, 0, 2);
            game.OnPointerDown(At(0, 0));
            game.OnDrag(At(2, 2));
            Assert.Contains("Closed 0/0", EngineLoop.Show());
            Assert.Contains("(0.0, 0.0) *", EngineLoop.Show());
            game.OnPointerUp(At(2, 2));
            Drag("0,0 2,0 2,2 0,2 0,0");
            Assert.True(game.ClearFlag);
            Assert.True(StageClearPersistanceInfo.Instance.IsClearStage(1, 0, 2));
        }

        [Fact]
        public void AHintShowsTheNextThreePointsAndUsesAHintItem()
        {
            TestGame.Start();
            var game = Play(0, 0, 1);
            // One hint uses one item, so the count goes from 10 to 9, and the hint lists the next
            // three points of the route.
            TestGame.Find<HintButtonController>().OnClick();
            Assert.Equal(1, game.UseHintCount);
            Assert.Equal(9, ItemPersistanceInfo.Instance.HintItemCount);
            Assert.Contains("(0.0, 0.0) > (2.0, 0.0) > (2.0, 2.0)", EngineLoop.Show());
            Assert.DoesNotContain("Shield", EngineLoop.Show());

            // With no hint items left, the same button opens the Shop. Closing the Shop returns to
            // the game, and UseHintCount stays at 1.
            ItemPersistanceInfo.Instance.HintItemCount = 0;
            EngineLoop.Wait(1.1f);
            TestGame.Find<HintButtonController>().OnClick();
            Assert.True(SceneData.IsGameState(SceneData.GameState.Shop));
            EngineLoop.Tap("OnCloseClick");
            Assert.True(SceneData.IsGameState(SceneData.GameState.Game));
            Assert.Equal(1, game.UseHintCount);
            Assert.DoesNotContain("Shield", EngineLoop.Show());
        }

        [Fact]
        public void TheFirstClearOfAHintStageAddsAHint()
        {
            TestGame.Start();
            Play(0, 0, 4);
            // The first clear of stage (0,0,4) adds one hint (10 to 11), and its dialog also
            // offers a review.
            Drag("0,0 2,0 0,0 1,2 2,0");
            Assert.Equal(11, ItemPersistanceInfo.Instance.HintItemCount);
            var screen = EngineLoop.Show();
            Assert.Contains("Hint get!", screen);
            Assert.Contains("OnReviewClick", screen);

            EngineLoop.Tap("OnCancelClick");
            // Clearing the same stage again gives no extra hint and shows no ClearDialog.
            Play(0, 0, 4);
            Drag("0,0 2,0 0,0 1,2 2,0");
            Assert.Equal(11, ItemPersistanceInfo.Instance.HintItemCount);
            Assert.DoesNotContain("ClearDialog", EngineLoop.Show());
        }

        [Fact]
        public void The25thClearOfALevelUnlocksTheNextAndSaysSo()
        {
            TestGame.Start();
            // Stages 1 to 24 of level 0 are marked cleared in worlds 0 and 1, so clearing stage 0
            // makes the 25th clear of each level.
            for (var stage = 1; stage < 25; stage++)
            {
                StageClearPersistanceInfo.Instance.ClearStage(0, 0, stage);
                StageClearPersistanceInfo.Instance.ClearStage(1, 0, stage);
            }
            Play(0, 0, 0);
            Drag("0,0 2,0 1,2 0,0");
            // Level index 1, shown as LEVEL 2, becomes playable.
            Assert.True(PersistanceInfoHelper.CanPlayLevel(0, 1));
            var screen = EngineLoop.Show();
            Assert.Contains("LEVEL 2 is unlocked!", screen);
            Assert.Contains("OnReviewClick", screen);

            // Once the review is done, the next unlock dialog offers Yes instead of Review.
            EngineLoop.Tap("OnReviewClick");
            Assert.True(ApplicationPersistanceInfo.Instance.StoreReviewDone);
            Play(1, 0, 0);
            Drag("0,0 2,0 1,2 0,0");
            screen = EngineLoop.Show();
            Assert.Contains("CANOPUS is unlocked!", screen);
            Assert.Contains("OnYesClick", screen);
            Assert.DoesNotContain("OnReviewClick", screen);
        }

        [Fact]
        public void PauseShowsTheTimePlayedAndRetryStartsOver()
        {
            TestGame.Start();
            var game = Play(0, 0, 1);
            game.OnPointerDown(At(0, 0));
            game.OnDrag(At(2, 0));
            // Two seconds of play appear as "00:02" in the pause dialog.
            EngineLoop.Wait(2);
            EngineLoop.Tap("puaseButton");
            EngineLoop.Frame();
            Assert.Contains("\"00:02\"", EngineLoop.Show());
            EngineLoop.Tap("OnResumeClick");
            EngineLoop.Frame();
            // Resume keeps the line drawn before the pause (1/1); Retry below clears it and stays
            // in the Game state.
            Assert.Contains("1/1", EngineLoop.Show());

            EngineLoop.Tap("puaseButton");
            EngineLoop.Tap("OnRetryClick");
            EngineLoop.Frame();
            var screen = EngineLoop.Show();
            Assert.DoesNotContain("PauseDialog", screen);
            Assert.DoesNotContain("1/1", screen);
            Assert.True(SceneData.IsGameState(SceneData.GameState.Game));
        }

        /// <summary>
        /// Builds an undirected figure: each (x1,y1,x2,y2) adds a Normal line from both ends, and
        /// the local At reuses any point at the same position, so shared corners become one
        /// PointInfo. For example, (0,0,2,0) and (2,0,2,2) give three points, and (2,0) holds two
        /// lines.
        /// </summary>
        static List<PointInfo> Figure(params (int, int, int, int)[] lines)
        {
            var points = new List<PointInfo>();
            PointInfo At(int x, int y)
            {
                // Points are matched by exact Vector2 equality, which integer coordinates keep
                // exact.
                var point = points.FirstOrDefault(p => p.position == new Vector2(x, y));
                if (point == null) points.Add(point = new PointInfo(new Vector2(x, y)));
                return point;
            }
            foreach (var (x1, y1, x2, y2) in lines)
            {
                At(x1, y1).AddLine(LineInfo.Type.Normal, new Vector2(x2, y2));
                At(x2, y2).AddLine(LineInfo.Type.Normal, new Vector2(x1, y1));
            }
            return points;
        }

        [Fact]
        public void TheRouteSolverDrawsAFigureWithTwoOddPointsWalksBackAlongADoubleLineAndRefusesFour()
        {
            // In a square with one diagonal, (0,0) and (2,2) have three lines each and the other
            // corners two. That gives two odd points and 5 lines, so the route has 6 points and
            // starts at an odd point.
            var envelope = Figure((0, 0, 2, 0), (2, 0, 2, 2), (2, 2, 0, 2), (0, 2, 0, 0), (0, 0, 2, 2));
            var route = OnestrokeSketchManager.GetOnestrokeSketchRoute(envelope);
            Assert.Equal(6, route.Count);
            Assert.Contains(route[0], PointManager.GetOddPoints(envelope));
            var segments = route.Zip(route.Skip(1), (a, b) => new LineInfo(a.position, b.position)).ToList();
            // Each line of the figure must appear exactly once among the route's consecutive point
            // pairs.
            Assert.All(PointManager.GetAllLines(envelope), line => Assert.Single(segments, s => s.SegmentEqual(line)));

            // With both diagonals, all four corners have three lines, and the solver returns null.
            var crossedSquare = Figure((0, 0, 2, 0), (2, 0, 2, 2), (2, 2, 0, 2), (0, 2, 0, 0), (0, 0, 2, 2), (2, 0, 0, 2));
            Assert.Equal(4, PointManager.GetOddPoints(crossedSquare).Count);
            Assert.Null(OnestrokeSketchManager.GetOnestrokeSketchRoute(crossedSquare));

            // A dead-end double line is walked there and straight back.
            var deadEnd = Figure((0, 0, 1, 0), (1, 0, 2, 0));
            // Only the two copies of (1,0)-(2,0), one stored at each end, have x values summing to
            // 3, so both become Twice and the route ends 1 to 2 to 1.
            foreach (var line in deadEnd.SelectMany(p => p.lines).Where(l => l.beginPosition.x + l.endPosition.x == 3)) line.type = LineInfo.Type.Twice;
            Assert.Equal("(0.0, 0.0) (1.0, 0.0) (2.0, 0.0) (1.0, 0.0)", string.Join(" ", OnestrokeSketchManager.GetOnestrokeSketchRoute(deadEnd).Select(p => p.position)));
        }
    }
}
