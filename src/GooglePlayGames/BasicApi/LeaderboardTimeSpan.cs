/*
 * Daily, weekly and all-time windows are numbered 1 to 3, so zero is unnamed.
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary>Time span.</summary>
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }
}
