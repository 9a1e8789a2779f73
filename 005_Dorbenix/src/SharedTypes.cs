/*
 * Enumerations and small structs in the global namespace, shared by several games: blend modes,
 * directions, game and dialog states, enemy and ball types, purchase kinds, touch phases and score
 * positions. Each enum starts at 0, so a default value is its first member.
 */
using System;

public enum Blend
{
    Override = 0,
    Add = 1,
    Multiply = 2,
}

public enum BulletDirection
{
    Left = 0,
    Right = 1,
    Up = 2,
    Down = 3,
}

public enum DHQGameStatus
{
    None = 0,
    Playing = 1,
    GameOver = 2,
}

public enum DialogShow
{
    DONT_SHOW_IF_OTHERS_SHOWING = 0,
    REPLACE_CURRENT = 1,
    STACK = 2,
    SHOW_PREVIOUS = 3,
    OVER_CURRENT = 4,
}

public enum DialogType
{
    QuitGame = 0,
    Pause = 1,
    Settings = 2,
    YesNo = 3,
    Ok = 4,
    Shop = 5,
    Win = 6,
    RateGame = 7,
}

public enum FJDZEnemyType
{
    smallEnemy = 0,
    middleEnemy = 1,
    bigEnemy = 2,
}

public enum GameState
{
    None = 0,
    Start = 1,
    Runing = 2,
    Pause = 3,
    GameOver = 4,
}

public enum HoopMovement
{
    Horizontal = 0,
    Vertical = 1,
}

public enum InputPhase
{
    Nothing = 0,
    Began = 1,
    Moved = 2,
    Ended = 3,
}

public enum MoveDirection_2048
{
    Up = 0,
    Down = 1,
    Left = 2,
    Right = 3,
}

public struct PPLFinger
{
    public float x;
    public float y;
}

public enum PType
{
    Consumable = 0,
    NonConsumable = 1,
    Subscription = 2,
}

/// <summary>
/// Pairs a score with two integer position indices.
/// </summary>
public struct ScorePos
{
    public int score;
    public int posi;
    public int posj;
}

public enum State
{
    Ready = 0,
    Black = 1,
    White = 2,
    BlackWin = 3,
    WhiteWin = 4,
}

/// <summary>
/// Unlike TankStatus, this enum puts None at 0, so its directions are numbered 1 to 4.
/// </summary>
public enum TankCheckWallDirection
{
    None = 0,
    Left = 1,
    Right = 2,
    Up = 3,
    Down = 4,
}

public enum TankStatus
{
    Idle = 0,
    LeftMove = 1,
    RightMove = 2,
    UpMove = 3,
    DownMove = 4,
}

/// <summary>
/// Serializable lets Unity store this struct's fields when it is used as a serialized field, such
/// as one shown in the inspector.
/// </summary>
[Serializable]
public struct ThemeZone
{
    public int length;
    public TrackSegment[] prefabList;
}

public enum TypeAds
{
    Horizontal = 0,
    Vertical = 1,
}

public enum Wujinxiaoqiu_GameState
{
    Play = 0,
    Pause = 1,
    End = 2,
}

public enum Wujinxiaoqiu_PlayerMoveStatus
{
    Run = 0,
    Jump = 1,
    DoubleJump = 2,
    Die = 3,
}

public enum XlgxType
{
    red = 0,
    yellow = 1,
    green = 2,
    blue = 3,
    purple = 4,
    orange = 5,
}

public enum ZuMaBallType
{
    Red = 0,
    Blue = 1,
    Yellow = 2,
    Green = 3,
    Bomb = 4,
}

public enum ZuMaGameState
{
    Stop = 0,
    Game = 1,
    Fail = 2,
    Succ = 3,
}

public enum ZuMaMoveState
{
    Forword = 0,
    Back = 1,
}
