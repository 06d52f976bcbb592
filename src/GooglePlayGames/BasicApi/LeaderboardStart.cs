/*
 * Values start at 1, so a LeaderboardStart of zero matches no named member.
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard Start.
    /// Specifies where in the sorted list of scores the player should be initially centered when displayed.
    /// </summary>
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }
}
