/// <summary>
/// Banner ad positions on the screen.
/// </summary>
public enum BannerAdAlign
{
    /// <summary>
    /// Three top and three bottom positions, valued 0 to 5 in this order.
    /// </summary>
    TopLeft, TopCenter, TopRight,
    BottomLeft, BottomCenter, BottomRight
}
