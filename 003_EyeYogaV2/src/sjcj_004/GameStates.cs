/*
 * Three namespaces declare identical state and transition enums. Each is a distinct type, so a
 * value from one needs a cast to be used as another. 0 is the null value in both enums, so a
 * default-initialised field reads as NullStateID or NullTransition.
 */
namespace sjcj_004
{
    public enum StateID
    {
        NullStateID = 0,
        Menu = 1,
        Play = 2,
        Pause = 3,
        GameOver = 4
    }

    public enum Transition
    {
        NullTransition = 0,
        StartButtonClick = 1,
        PauseButtonClick = 2
    }
}

namespace welroro
{
    public enum StateID
    {
        NullStateID = 0,
        Menu = 1,
        Play = 2,
        Pause = 3,
        GameOver = 4
    }

    public enum Transition
    {
        NullTransition = 0,
        StartButtonClick = 1,
        PauseButtonClick = 2
    }
}

namespace yd3d_002
{
    public enum StateID
    {
        NullStateID = 0,
        Menu = 1,
        Play = 2,
        Pause = 3,
        GameOver = 4
    }

    public enum Transition
    {
        NullTransition = 0,
        StartButtonClick = 1,
        PauseButtonClick = 2
    }
}
