namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard collection.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The public leaderboard collection.
        /// Public leaderboards are visible by all players.
        /// </summary>
        Public = 1,

        /// <summary>
        /// The social leaderboard.
        /// </summary>
        Social = 2
    }
}
