/*
 * Small enumerations grouped by game namespace: difficulty levels, a message type and pin states,
 * game modes and object types, binary JSON tags, and block kinds.
 */
namespace FengKuangXuanZhuan
{
    public enum Level
    {
        MEDIUM = 0,
        HARD = 1,
    }
}

namespace MGP_002FlyPin
{
    public enum Jianfengchazheng_MsgType
    {
        GameOver = 0,
    }

    public enum Jianfengchazheng_PinState
    {
        Idle = 0,
        Readying = 1,
        ReadyOK = 2,
        Fly = 3,
    }
}

namespace QieShuiGuo
{
    public enum GameModes
    {
        Classic = 0,
        Arcade = 1,
        Relax = 2,
    }

    public enum ObjectType
    {
        TwoTimesScoreBanana = 0,
        FrenzyBanana = 1,
        FreezeBanana = 2,
        MinusTenBomb = 3,
        GameOverBomb = 4,
    }
}

namespace SimpleJSON
{
    /// <summary>
    /// Numbering starts at 1, so a default JSONBinaryTag of 0 matches no named tag.
    /// </summary>
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}

namespace ZhiJianGangQin
{
    public enum E_Block
    {
        Black = 0,
        Red = 1,
        Star = 2,
    }
}
