/*
 * Two namespaces declare identical Arrow and Lna enums. Each is its own type, so values from the
 * two cannot be mixed without a cast.
 */
namespace sjjx_015
{
    /// <summary>
    /// None is 0, so an unset value reads as no direction.
    /// </summary>
    public enum Arrow
    {
        None = 0,
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4
    }

    /// <summary>
    /// One to Nine hold 1 to 9, and the letters take 10 to 35 in keyboard row order: Q to P, then A
    /// to L, then Z to M. The four arrow keys take 36 to 39, and None is 0.
    /// </summary>
    public enum Lna
    {
        None = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Fives = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
        Nine = 9,
        Q = 10,
        W = 11,
        E = 12,
        R = 13,
        T = 14,
        Y = 15,
        U = 16,
        I = 17,
        O = 18,
        P = 19,
        A = 20,
        S = 21,
        D = 22,
        F = 23,
        G = 24,
        H = 25,
        J = 26,
        K = 27,
        L = 28,
        Z = 29,
        X = 30,
        C = 31,
        V = 32,
        B = 33,
        N = 34,
        M = 35,
        UpArrow = 36,
        DownArrow = 37,
        LeftArrow = 38,
        RightArrow = 39
    }
}

namespace sjjx_017
{
    /// <summary>
    /// Same values as sjjx_015.Arrow.
    /// </summary>
    public enum Arrow
    {
        None = 0,
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4
    }

    /// <summary>
    /// Same numbering as sjjx_015.Lna.
    /// </summary>
    public enum Lna
    {
        None = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Fives = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
        Nine = 9,
        Q = 10,
        W = 11,
        E = 12,
        R = 13,
        T = 14,
        Y = 15,
        U = 16,
        I = 17,
        O = 18,
        P = 19,
        A = 20,
        S = 21,
        D = 22,
        F = 23,
        G = 24,
        H = 25,
        J = 26,
        K = 27,
        L = 28,
        Z = 29,
        X = 30,
        C = 31,
        V = 32,
        B = 33,
        N = 34,
        M = 35,
        UpArrow = 36,
        DownArrow = 37,
        LeftArrow = 38,
        RightArrow = 39
    }
}
