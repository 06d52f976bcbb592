/*
 * Values match Android's Gravity constants rather than running 0 to 4; for example, TOP is 0x30
 * (48) and BOTTOM is 0x50 (80).
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    ///     Gravity. Specifies which part of the screen certain UI popups appear in Android. This only matters for certain UI
    ///     elements that the
    ///     plugin can call, such as the achievement popup.
    /// </summary>
    public enum Gravity
    {
        TOP = 0x30,
        BOTTOM = 0x50,
        LEFT = 0x03,
        RIGHT = 0x05,
        CENTER_HORIZONTAL = 0x01
    }
}
