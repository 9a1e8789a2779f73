/// <summary>
/// A pair of integer indices, RIndex and CIndex, set together by the constructor.
/// </summary>
[System.Serializable]
public struct Location_2048
{
    public int RIndex
    {
        get; set;
    }

    public int CIndex
    {
        get; set;
    }

    public Location_2048(int rindex, int cindex)
    {
        RIndex = rindex;
        CIndex = cindex;
    }
}
