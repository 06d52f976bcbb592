namespace GooglePlayGames.BasicApi
{
    /// <summary>
    ///     Video quality level.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        ///     Video currently unavailable (unknown quality).
        /// </summary>
        Unknown = -1,

        /// <summary>
        ///     Video available at SD (480p) quality.
        /// </summary>
        SD = 0,
        /// <summary>
        ///     Video available at HD (720p) quality.
        /// </summary>
        HD = 1,

        /// <summary>
        ///     Video available at XHD (1080p) quality.
        /// </summary>
        XHD = 2,

        /// <summary>
        ///     Video available at FullHD (2048p) quality.
        /// </summary>
        FullHD = 3
    }
}
