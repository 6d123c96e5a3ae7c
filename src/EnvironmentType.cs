/// <summary>
/// Each named member is a separate bit, so members combine with bitwise OR: Snowstorm | ThickFog is
/// 9, and None (0) means no bits are set.
/// </summary>
[System.Flags]
public enum EnvironmentType
{
    None = 0,
    Snowstorm = 1 << 0,
    QuietSnow = 1 << 1,
    Laboratory = 1 << 2,
    ThickFog = 1 << 3,
    VerticalSnow = 1 << 4
}
