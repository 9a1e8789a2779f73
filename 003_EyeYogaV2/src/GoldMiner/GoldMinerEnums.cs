/*
 * Enums for the GoldMiner code: item kinds from None at 0 to Boom at 7, and a three-value State
 * enum.
 */
namespace GoldMiner
{
    public enum Itemgo
    {
        None = 0,
        Rock = 1,
        Gold1 = 2,
        Gold2 = 3,
        Gold3 = 4,
        Mouse = 5,
        Diamond = 6,
        Boom = 7
    }

    public enum State
    {
        Rock = 0,
        Stretch = 1,
        Shorten = 2
    }
}
