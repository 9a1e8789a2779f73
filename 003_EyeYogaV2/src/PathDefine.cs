/// <summary>
/// Asset path constants, an atlas quality enum and a delegate that maps one string to another.
/// </summary>
public enum AtlasType
{
    High = 0,
    Low = 1
}

/// <summary>
/// Every folder path except configPath and imgPath ends in a slash, so those two need a separator
/// added before a file name.
/// </summary>
public static class PathDefine
{
    public const string resourceRootPath = "Assets/Res/";
    public const string atlasPath = "Assets/Res/Atlas/";
    public const string spritePath = "Assets/Res/Images/";
    public const string prefabPath = "Assets/Res/Prefabs/";
    public const string shaderPath = "Assets/Res/Shaders/";
    public const string materialPath = "Assets/Res/Materials/";
    public const string fontPath = "Assets/Res/Fonts/";
    public const string luaPath = "Assets/Res/Lua/";
    public const string audioPath = "Assets/Res/Audio/";
    public const string animationPath = "Assets/Res/Animations/";
    /// <summary>
    /// Points into StreamingAssets, outside the Assets/Res tree that the other paths use.
    /// </summary>
    public const string bundlePath = "Assets/StreamingAssets/bundles/";
    public const string configPath = "Assets/Res/Configs";
    public const string imgPath = "Assets/Res/Img";
}

/// <summary>
/// Takes one string and returns one string.
/// </summary>
public delegate string UnityCallBack(string s);
