/*
 * Hands out a Play Games helper that forwards sign-in, leaderboard and achievement calls to
 * Unity's Social API. The static constructor activates the Play Games platform once, before the
 * first helper exists, so every Social call after that goes to Play Games.
 */
using System;
using GooglePlayGames;
using UnityEngine;

public static class GameServiceHelper
{
    public static IGameServiceHelper Create()
    {
        return new PlayGamesServiceHelper();
    }

    /// <summary>
    /// Android: Play Games through Unity's Social API
    /// </summary>
    class PlayGamesServiceHelper : IGameServiceHelper
    {
        // Play Games console ids: a leaderboard a world; achievements counted in stages cleared, one a level and one for all
        static readonly string[] LeaderboardIds = { "leaderboard_basic", "leaderboard_luminous" };
        static readonly string AchievementLevelFormat = "achievement_world{0}_level{1}";
        static readonly string AchievementAll = "achievement_all_stages";

        static PlayGamesServiceHelper()
        {
            PlayGamesPlatform.Activate();
        }

        public void Auth(Action<bool> callBack = null)
        {
            Social.localUser.Authenticate(callBack);
        }

        public void ShowLeaderboardUI()
        {
            Social.ShowLeaderboardUI();
        }

        public void ShowAchievementsUI()
        {
            Social.ShowAchievementsUI();
        }

        public void SubmitLeaderBoard(int world, long score, Action<bool> callBack = null)
        {
            // The world indexes the ids: 0 picks the first leaderboard and 1 the second. Any other
            // value throws IndexOutOfRangeException.
            Social.ReportScore(score, LeaderboardIds[world], callBack);
        }

        public void SubmitStageClearAchievement(int world, int level, int completeCountOfLevel, int completeCountOfAll, Action<bool> callBack = null)
        {
            // Ids are 1-based, so world 0 and level 2 give "achievement_world1_level3". Progress
            // is the raw clear count, and only the all-stages report gets the callback.
            Social.ReportProgress(string.Format(AchievementLevelFormat, world + 1, level + 1), completeCountOfLevel, null);
            Social.ReportProgress(AchievementAll, completeCountOfAll, callBack);
        }
    }
}
