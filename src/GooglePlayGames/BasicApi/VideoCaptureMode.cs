namespace GooglePlayGames.BasicApi
{
    /// <summary>
    ///     Video capture mode.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        ///     Unknown video capture mode.
        /// </summary>
        Unknown = -1,

        /// <summary>
        ///     Video being captured to file.
        /// </summary>
        File = 0,
        /// <summary>
        ///     Video being streamed to YouTube.
        /// </summary>
        Stream = 1
    }
}
