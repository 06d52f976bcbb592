/*
 * Runs one stage on the board. NextGame links each point to its lines, rebuilds the text views,
 * resets the counters and may open a tutorial. A press on a point starts a route, and dragging to
 * a linked point adds that point and counts one pass on the line; lifting the finger before the
 * end wipes the route. When the moves equal the passes the stage needs, Clear records progress,
 * reports to analytics and game services, and opens the result and clear dialogs. route and
 * drawCounts hold the drawing state: ResetDrawing empties them and UpdateBoard shows them, so
 * NextGame must run before any pointer event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Haptic;
using Main.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Main.Game
{
    /// <summary>
    /// ゲーム画面のコントローラー
    /// </summary>
    public class GameRootController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        /// <summary>
        /// 指が点に乗ったとみなす距離（ステージの座標）
        /// </summary>
        private const float TouchDistance = 0.3f;

        /// <summary>
        /// One header per world. NextGame shows the current world's header and hides the other.
        /// </summary>
        [SerializeField] private GameHeader basicHeader;
        [SerializeField] private GameHeader luminousHeader;
        [SerializeField] private Transform board;
        [SerializeField] private Text hintText;

        public bool ClearFlag { get; private set; }

        public int UseHintCount { get; private set; }

        private StageInfo stageInfo;
        private readonly List<PointInfo> route = new List<PointInfo>(); // 引いている線の経路
        private int[] drawCounts; // ステージの線ごとの通過回数
        /// <summary>
        /// One Text per stage point and per stage line, in the same order as the stage lists, so
        /// index i in each list names the same item.
        /// </summary>
        private List<Text> pointTexts;
        private List<Text> lineTexts;
        /// <summary>
        /// Time.time when the stage began. PastTime truncates to whole seconds, so 12.9 seconds
        /// elapsed gives 12.
        /// </summary>
        private float startTime;

        private long PastTime => (long)(Time.time - startTime);

        private void Awake()
        {
            foreach (var header in new[] { basicHeader, luminousHeader })
            {
                // Both headers are hooked once, so pausing works whichever one is visible, and the
                // pause dialog gets the elapsed seconds.
                header.OnPauseClickAsObservable().Subscribe(_ => SceneData.DialogManager.ShowPauseDialog(PastTime));
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void NextGame()
        {
            var sceneData = SceneData.Instance;
            var world = sceneData.WorldNumber;
            var area = SceneData.AreaNumber;
            var stage = SceneData.StageNumber;
            stageInfo = SceneData.StageInfo;
            SceneData.ColorData.Reset();

            // A world other than 0 hides the basic header, and the luminous header gets the level
            // values.
            basicHeader.SetActive(world == 0);
            luminousHeader.SetActive(world == 1);
            (world == 0 ? basicHeader : luminousHeader).Set(area, stage)
                .SetBgColor(SceneData.ColorData.GetAreaColor(world, area))
                .SetClear(StageClearPersistanceInfo.Instance.IsClearStage(world, area, stage));

            // 点ごとの線を作る（OneWayは始点から終点へのみ）
            foreach (var point in stageInfo.points)
            {
                // Fresh lists, so each point holds only the lines added below.
                point.lines = new List<LineInfo>();
            }
            foreach (var line in stageInfo.lines)
            {
                // Each begin point gets a line toward the end. A two-way line from (0,0) to (1,0)
                // also gives (1,0) a line back, while a OneWay line does not, so it can only be
                // drawn from its begin. A position that is not within TouchDistance of a point
                // finds null and throws.
                FindPoint(line.beginPosition).AddLine(line.type, line.endPosition);
                if (line.type != LineInfo.Type.OneWay)
                {
                    FindPoint(line.endPosition).AddLine(line.type, line.beginPosition);
                }
            }
            // The old texts go at the end of the frame. The lists are rebuilt with one new Text
            // per point and per line.
            board.DestroyChildren();
            pointTexts = stageInfo.points.Select(_ => AddText("Point")).ToList();
            lineTexts = stageInfo.lines.Select(_ => AddText("Line")).ToList();

            ClearFlag = false;
            UseHintCount = 0;
            startTime = Time.time;
            ResetDrawing();

            MetricsPersistanceInfo.Instance.AddStageStartRecord(DateTime.UtcNow, world, area, stage);
            GAWrapper.LogStageStart(sceneData.LogLevelNumber, sceneData.LogStageNumber);

            // The first match wins, so the very first stage shows the Normal tutorial even if it
            // is also the first of another kind.
            var tutorial = SceneData.IsFirstStageOfAll ? TutorialType.Normal
                : SceneData.IsFirstStageOfOneWay ? TutorialType.OneWay
                : SceneData.IsFirstStageOfMultiLine ? TutorialType.MultiLine
                : (TutorialType?)null;
            var applicationPersistanceInfo = ApplicationPersistanceInfo.Instance;
            // A tutorial already in the history is skipped. The history is saved only when the
            // dialog's callback runs.
            if (tutorial != null && !applicationPersistanceInfo.HasTutorialHistory(tutorial.Value))
            {
                SceneData.DialogManager.ShowTutorialDialog(tutorial.Value, () =>
                {
                    applicationPersistanceInfo.AddTutorialHistory(tutorial.Value);
                    applicationPersistanceInfo.Save();
                });
            }
        }

        public void ShowHint()
        {
            // Each hint reveals three more hint points. With two hints the text shows the first
            // six, or fewer if the hint is shorter.
            UseHintCount++;
            UpdateBoard();
            SceneData.HideShield();

            var metrics = MetricsPersistanceInfo.Instance;
            metrics.AddUseHintRecord(DateTime.UtcNow, SceneData.Instance.WorldNumber, SceneData.AreaNumber, SceneData.StageNumber);
            metrics.Save();
            GAWrapper.LogUseHint(SceneData.Instance.LogLevelNumber, SceneData.Instance.LogStageNumber);
        }

        public void PointEffect(Transform parent)
        {
            var effect = SceneData.PointEffect();
            effect.transform.SetParent(parent, false);
            var pointEffect = effect.GetComponent<PointEffect>();
            pointEffect.Color = SceneData.ColorData.GetPointColor();
            pointEffect.Play(3.0f, 1.4f, true);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Positions are compared in stage coordinates with the stage points.
            var point = FindPoint(eventData.position);
            if (ClearFlag || point == null) return;
            // A press on a point drops any route and starts a new one there. Presses off a point,
            // or after the clear, do nothing.
            ResetDrawing();
            route.Add(point);
            SoundManager.Instance.PlaySE(SoundManager.SEType.Select);
            UpdateBoard();
        }

        public void OnDrag(PointerEventData eventData)
        {
            var point = FindPoint(eventData.position);
            // Drags count only after a press on a point has started a route.
            if (ClearFlag || route.Count == 0 || point == null) return;

            // 今の点から使える線がなければ引かない
            var line = route[route.Count - 1].GetLine(point.position);
            if (line == null) return;
            // Maps the point's line to its stage line by segment, to find that line's pass
            // counter.
            var index = stageInfo.lines.FindIndex(l => l.SegmentEqual(line));
            // A Twice line takes two passes, a Closed line none, and any other line one.
            if (drawCounts[index] >= PassCount(line)) return;

            drawCounts[index]++;
            route.Add(point);
            SoundManager.Instance.PlaySE(SoundManager.SEType.ConnectOne);
            UpdateBoard();
            // A route of n points makes n-1 moves, each within one line's limit, so reaching the
            // sum means every line is full. For example, three single lines and one Twice line
            // need 5 moves, which is 6 points.
            if (route.Count - 1 == stageInfo.lines.Sum(PassCount))
            {
                Clear();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // 線が残ったまま指を離したら最初から
            if (ClearFlag) return;
            // Releasing before the clear wipes the route, so the whole figure has to be drawn in
            // one stroke.
            ResetDrawing();
        }

        /// <summary>
        /// 線を引く回数（Closedは引けない）
        /// </summary>
        private static int PassCount(LineInfo line)
        {
            return line.type == LineInfo.Type.Twice ? 2 : line.type == LineInfo.Type.Closed ? 0 : 1;
        }

        private PointInfo FindPoint(Vector2 position)
        {
            // Returns the first point in list order that is closer than TouchDistance, or null if
            // there is none.
            return stageInfo.points.FirstOrDefault(point => Vector2.Distance(point.position, position) < TouchDistance);
        }

        private Text AddText(string objectName)
        {
            var obj = new GameObject(objectName);
            obj.transform.SetParent(board, false);
            return obj.AddComponent<Text>();
        }

        private void ResetDrawing()
        {
            route.Clear();
            // The counters are zeroed by a new array sized to the stage's lines.
            drawCounts = new int[stageInfo.lines.Count];
            UpdateBoard();
        }

        /// <summary>
        /// 点・線・ヒントの表示を更新する
        /// </summary>
        private void UpdateBoard()
        {
            var colorData = SceneData.ColorData;
            for (var i = 0; i < pointTexts.Count; i++)
            {
                // Only the last route point is marked with " *" and shown in the point color.
                var current = route.Count > 0 && route[route.Count - 1] == stageInfo.points[i];
                pointTexts[i].text = stageInfo.points[i].position + (current ? " *" : "");
                pointTexts[i].color = current ? colorData.GetPointColor() : Color.white;
            }
            for (var i = 0; i < lineTexts.Count; i++)
            {
                var line = stageInfo.lines[i];
                lineTexts[i].text = string.Format("{0}-{1} {2} {3}/{4}", line.beginPosition, line.endPosition, line.type, drawCounts[i], PassCount(line));
                // Lines passed at least once take the line color; the others take the draw color.
                lineTexts[i].color = drawCounts[i] > 0 ? colorData.GetLineColor() : colorData.GetDrawLineColor();
            }
            hintText.text = string.Join(" > ", stageInfo.hint.Take(3 * UseHintCount).Select(point => point.position));
        }

        /// <summary>
        /// 全部の線を引いた時
        /// </summary>
        private void Clear()
        {
            ClearFlag = true;
            SoundManager.Instance.PlaySE(SoundManager.SEType.ConnectAll);
            HapticFeedback.Generate(FeedBackType.ImpactHeavy);

            var sceneData = SceneData.Instance;
            var world = sceneData.WorldNumber;
            var area = SceneData.AreaNumber;
            var stage = SceneData.StageNumber;
            var clearInfo = StageClearPersistanceInfo.Instance;
            // Read before ClearStage records the stage, so it is true only the first time.
            var firstClear = !clearInfo.IsClearStage(world, area, stage);
            var areaCount = (world == 0 ? SceneData.WorldInfo : SceneData.World2Info).areas.Count;
            // True only when a next level exists and could not be played before this clear. After
            // saving, it stays true only if that level is now unlocked. Clearing a stage in area 2
            // that unlocks area 3 sets it; a replay does not.
            var unlockNextLevel = area + 1 < areaCount && !PersistanceInfoHelper.CanPlayLevel(world, area + 1);
            clearInfo.ClearStage(world, area, stage);
            clearInfo.Save();
            unlockNextLevel &= clearInfo.IsUnlockLevel(world, area + 1);
            // Fires only on the first clear that brings the level's clear count up to the stage
            // total.
            var completeLevel = firstClear && clearInfo.ClearCountOfLevel(world, area) == SceneData.TotalStageCount;
            var hintPointAdd = firstClear && SceneData.IsHintStage(stage);
            // Hint stages give one hint on their first clear, and it is saved at once.
            if (hintPointAdd)
            {
                ItemPersistanceInfo.Instance.AddHintItem(1);
                ItemPersistanceInfo.Instance.Save();
            }

            var metrics = MetricsPersistanceInfo.Instance;
            metrics.AddStageClearRecord(DateTime.UtcNow, world, area, stage);
            metrics.Save();
            GAWrapper.LogStageClear(sceneData.LogLevelNumber, sceneData.LogStageNumber, UseHintCount);
            var gameServiceHelper = GameServiceHelper.Create();
            // The leaderboard score is the number of stages cleared in this world.
            gameServiceHelper.SubmitLeaderBoard(world, clearInfo.ClearCountOfWorld(world));
            gameServiceHelper.SubmitStageClearAchievement(world, area, clearInfo.ClearCountOfLevel(world, area), clearInfo.ClearCountOfAll());

            // クリアで起きたことに合わせたダイアログ（レビュー前はレビュー依頼付き）
            var review = !ApplicationPersistanceInfo.Instance.StoreReviewDone;
            var action = GAWrapper.StageClearEventAction.clear;
            ClearDialogController.ClearDialogType? dialogType = null;
            // Only one clear dialog is shown: an unlock beats a completion, which beats a hint. A
            // plain clear or a replay shows none, though every clear is logged.
            if (unlockNextLevel)
            {
                action = GAWrapper.StageClearEventAction.unlock_next_level;
                dialogType = review ? ClearDialogController.ClearDialogType.ReviewRequestWithUnlockNextLevel : ClearDialogController.ClearDialogType.UnlockNextLevel;
            }
            else if (completeLevel)
            {
                action = GAWrapper.StageClearEventAction.complete_level;
                dialogType = review ? ClearDialogController.ClearDialogType.ReviewRequestWithCompleteLevel : ClearDialogController.ClearDialogType.CompleteLevel;
            }
            else if (hintPointAdd)
            {
                action = GAWrapper.StageClearEventAction.hint_point_add;
                dialogType = review ? ClearDialogController.ClearDialogType.ReviewRequestWithHintPointAdd : ClearDialogController.ClearDialogType.HintPointAdd;
            }
            GAWrapper.LogStageClearEvent(action, sceneData.LogLevelNumber);

            SceneData.ChangeGameState(SceneData.GameState.Result);
            // The result dialog is always created, in its no-ad form once ads are removed.
            SceneData.DialogManager.CreateResultDialog(ItemPersistanceInfo.Instance.IsAdsRemoved ? ResultDialogController.Type.NoAd : ResultDialogController.Type.Ad);
            if (dialogType != null)
            {
                SceneData.DialogManager.ShowClearDialog(dialogType.Value, world, area);
            }
        }
    }
}
