/// <summary>
/// Holds two grid locations, originalLoc and targetLoc.
/// </summary>
public class MoveData_2048 
{
    public Location_2048 originalLoc
    {
        get;
        set;
    }

    public Location_2048 targetLoc
    {
        get;
        set;
    }
}
