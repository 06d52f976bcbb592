/*
 * Values are 0 for reading from cache or network and 1 for network only.
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    ///     Specifies whether the operation is expected to operate online or offline.
    /// </summary>
    public enum DataSource
    {
        ReadCacheOrNetwork = 0, ReadNetworkOnly = 1
    }
}
