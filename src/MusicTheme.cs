/// <summary>
/// Four constants; Main is 0, so an unassigned MusicTheme field reads as Main.
/// </summary>
public enum MusicTheme
{
    Main,
    Cold,
    Bee,
    Laboratory
}
