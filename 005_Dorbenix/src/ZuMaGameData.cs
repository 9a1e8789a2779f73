/// <summary>
/// Holds a fixed level cap of 15 and a static level index shared process-wide.
/// </summary>
public class ZuMaGameData
{
    public const int MaxLevel = 15;

    public static int LevelIndex { set; get; }
}
