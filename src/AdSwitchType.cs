/// <summary>
/// Two ad switching modes; Ratio is 0 and Rotate is 1, following declaration order.
/// </summary>
public enum AdSwitchType
{
    Ratio,
    Rotate,
}
