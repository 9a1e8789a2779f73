namespace JALLERO.Stero
{
    /// <summary>
    /// Explicit values pin each member to its number, so reordering keeps stored settings.
    /// </summary>
    public enum SteroCamera
    {
        Band2D = 0,
        Band3D = 1
    }

    public enum SteroLayer
    {
        Default,
        Near,
        Far,
        Middle,
        Mid = Middle
    }

    public enum SteroObjectType
    {
        Normal,
        Background,
        UnderLay,
        Character = Normal
    }

    public enum SteroProtoType
    {
        SpriteRenderer,
        RawImage,
        Image,
        Text,
        Unknown
    }

    /// <summary>
    /// Numbers are fixed so stored values keep their meaning; Auto comes last.
    /// </summary>
    public enum SteroSide
    {
        Both = 0,
        Left = 1,
        Right = 2,
        None = 3,
        Auto = 4
    }
}
