/*
 * Names the worlds: normal is world 0 and Luminous is world 1.
 */
namespace Main.Data
{
    /// <summary>
    /// レベルが属するワールド（値はワールド番号）
    /// </summary>
    public enum AreaCategory
    {
        normal = 0,
        Luminous = 1,
    }
}
