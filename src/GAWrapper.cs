/*
 * Turns game events into GameAnalytics calls: design events with colon-separated ids, progression
 * events for stage start and clear, a resource sink for each hint, and error events. Enum values
 * are written with ToString, so their lowercase member names become parts of the id. The private
 * helpers pad level and stage numbers to two digits.
 */
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using GameAnalyticsSDK.Wrapper;
using Main.Game;

/// <summary>
/// ゲームのイベントをGameAnalyticsに送る
/// </summary>
public static class GAWrapper
{
    /// <summary>無料ヒント（動画）のショップ上の商品ID</summary>
    public static readonly string FakeProductIdHint1 = "free_hint_1";

    /// <summary>
    /// Gives ids such as "dialog:level2_unlock:show".
    /// </summary>
    public enum DialogEventAction
    {
        level2_unlock,
    }

    public enum DialogEventLabel
    {
        show,
        tap,
    }

    public enum ScreenName
    {
        GameClear,
    }

    public enum RecommendDialogLabel
    {
        tap,
    }

    public enum ShopLabel
    {
        tap,
        success,
        failure,
    }

    /// <summary>
    /// クリアで起きたこと
    /// </summary>
    public enum StageClearEventAction
    {
        clear,
        unlock_next_level,
        complete_level,
        hint_point_add,
    }

    public static void LogException(string message, bool fatal = true)
    {
        // fatal picks Critical severity; otherwise the severity is Error.
        GA_Wrapper.AddErrorEvent(fatal ? GAErrorSeverity.Critical : GAErrorSeverity.Error, message);
    }

    public static void LogDailyBonusEvent()
    {
        GA_Design.NewEvent("daily_bonus:get");
    }

    public static void LogDialogEvent(DialogEventAction action, DialogEventLabel label)
    {
        GA_Design.NewEvent("dialog:" + action + ":" + label);
    }

    public static void LogScreen(ScreenName screenName)
    {
        GA_Design.NewEvent("screen:" + screenName);
    }

    public static void LogState(SceneData.GameState state)
    {
        GA_Design.NewEvent("state:" + state);
    }

    public static void LogRecommendAppButton(string appId, RecommendDialogLabel label)
    {
        GA_Design.NewEvent("recommend:" + appId + ":" + label);
    }

    public static void LogShopEvent(string productId, ShopLabel label)
    {
        // With the free hint id this sends "shop:free_hint_1:tap" and the like.
        GA_Design.NewEvent("shop:" + productId + ":" + label);
    }

    public static void LogYesterdayPlayCount(int clearCount)
    {
        // Sends the count as the event's numeric value.
        GA_Design.NewEvent("play_count:yesterday", clearCount);
    }

    public static void LogStageStart(int logLevelNumber, int logStageNumber)
    {
        GA_Progression.NewEvent(GAProgressionStatus.Start, Level(logLevelNumber), Stage(logStageNumber));
    }

    public static void LogStageClear(int logLevelNumber, int logStageNumber, int useHintCount)
    {
        // The hint count goes in as the progression event's score.
        GA_Progression.NewEvent(GAProgressionStatus.Complete, Level(logLevelNumber), Stage(logStageNumber), useHintCount);
    }

    public static void LogStageClearEvent(StageClearEventAction action, int logLevelNumber)
    {
        GA_Design.NewEvent("stage_clear:" + action + ":" + Level(logLevelNumber));
    }

    public static void LogUseHint(int logLevelNumber, int logStageNumber)
    {
        // Records one hint spent, tagged with the level and stage strings.
        GA_Resource.NewEvent(GAResourceFlowType.Sink, "hint", 1, Level(logLevelNumber), Stage(logStageNumber));
    }

    private static string Level(int logLevelNumber)
    {
        // Pads to at least two digits: 3 gives "level03", 12 gives "level12", and 123 gives
        // "level123".
        return "level" + logLevelNumber.ToString("00");
    }

    private static string Stage(int logStageNumber)
    {
        return "stage" + logStageNumber.ToString("00");
    }
}
