/// <summary>
/// Tutorial display styles Normal, OneWay and MultiLine, valued 0 to 2.
/// </summary>
public enum TutorialType
{
    Normal,
    OneWay,
    MultiLine
}
