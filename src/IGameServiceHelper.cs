/*
 * Contract for game-service sign-in, leaderboard and achievement screens, and reporting scores and
 * stage clears, with optional success callbacks.
 */
using System;

public interface IGameServiceHelper
{
    void Auth(Action<bool> callBack = null);
    void ShowLeaderboardUI();
    void ShowAchievementsUI();
    void SubmitLeaderBoard(int world, long score, Action<bool> callBack = null);
    void SubmitStageClearAchievement(int world, int level, int completeCountOfLevel, int completeCountOfAll, Action<bool> callBack = null);
}
