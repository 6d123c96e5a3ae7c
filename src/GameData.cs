/// <summary>
/// Static fields shared process-wide; IsLearn starts false, the others start at 0 or false until
/// assigned.
/// </summary>
public static class GameData
{
    public static int CurrentLevel;
    public static int CurrentCategory;
    public static bool IsLearn = false;
    public static bool IsFirstPlayLevel;
}
