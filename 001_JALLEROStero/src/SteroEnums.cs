/*
 * Defines the enumerations the Stero components use to choose a camera mode, a depth layer, an
 * object kind, a source component type and an eye side. Many members are aliases that share the
 * numeric value of a primary member.
 */
namespace JALLERO.Stero
{
    public enum SteroCamera
    {
        Band2D = 0,
        Band3D = 1
    }

    /// <summary>
    /// Because many names share one value, turning a value back into a name may return any of its
    /// aliases.
    /// </summary>
    public enum SteroLayer
    {
        Default,
        Near,
        Far,
        Middle,
        Mid = Middle,
        FRONT = Near,
        /// <summary>
        /// The only SteroLayer member with a value of its own, 4; every other name here aliases one
        /// of the first four.
        /// </summary>
        LeadDornlabelsEyeMask = 4,
        Front = Near,
        Forward = Near,
        Foreground = Near,
        Back = Far,
        Background = Far,
        BACKGND = Far,
        Image = Default,
        main = Default,
        side1 = Default,
        side2 = Default,
        ICON = Default,
        STEROSPRITE = Default,
        Left = Default,
        Layer1 = Default
    }

    public enum SteroObjectType
    {
        Normal,
        Background,
        UnderLay,
        Character = Normal,
        UI = Normal,
        Object = Normal,
        image = Normal,
        PIC = Normal,
        NGUIButton = Normal,
        Layer = Normal,
        Simulation = Normal,
        BG = Background,
        Logo = Normal,
        UIAlways = 3
    }

    public enum SteroProtoType
    {
        SpriteRenderer,
        RawImage,
        Image,
        Text,
        Unknown,
        PrefabText = Text
    }

    public enum SteroSide
    {
        Both = 0,
        Left = 1,
        Right = 2,
        None = 3,
        Auto = 4,
        L = Left,
        R = Right,
        left = Left,
        right = Right,
        both = Both,
        LeftSide = Left,
        RightSide = Right,
        LEFT = Left,
        RightEye = Right,
        STEROCHROME = Both,
        glass2 = Both,
        Converge = Both,
        /// <summary>
        /// LeftAndRight resolves to Left and LEFTTORIGHT to Right, each a single side rather than
        /// Both.
        /// </summary>
        LeftAndRight = Left,
        LEFTTORIGHT = Right,
        LeftXRightY = Right,
        Random = Auto
    }
}
