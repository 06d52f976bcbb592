/// <summary>
/// Banner ad sizes.
/// </summary>
public enum BannerAdSize
{
    /// <summary>
    /// Three banner sizes, valued 0 to 2 in declaration order.
    /// </summary>
    Size_320x50, Size_320x100, Size_300x250
}
