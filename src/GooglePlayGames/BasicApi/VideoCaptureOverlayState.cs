namespace GooglePlayGames.BasicApi
{
    /// <summary>
    ///     Video capture overlay state.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        ///     Unknown video capture overlay state.
        /// </summary>
        Unknown = -1,

        /// <summary>
        ///     Video capture overlay shown.
        /// </summary>
        Shown = 1,

        /// <summary>
        ///     Video capture overlay started.
        /// </summary>
        Started = 2,

        /// <summary>
        ///     Video capture overlay stopped.
        /// </summary>
        Stopped = 3,

        /// <summary>
        ///     Video capture overlay dismissed.
        /// </summary>
        Dismissed = 4
    }
}
