/*
 * Enumerations for a three-player card game: hand kinds, seats and card locations, suits, player
 * roles, UI panel identifiers and card ranks. Only the values are defined here, and any behavior
 * lives in code that reads them.
 */
namespace FENLETRA.QuameRex
{
    /// <summary>
    /// None is 0, so a default CardType value means no hand kind.
    /// </summary>
    public enum CardType
    {
        None = 0,
        Single = 1,
        Double = 2,
        Three = 3,
        ThreeAndOne = 4,
        ThreeAndTwo = 5,
        Straight = 6,
        DoubleStraight = 7,
        TripleStraight = 8,
        AirplaneAndOne = 9,
        AirplaneAndTwo = 10,
        FourAndOne = 11,
        FourAndTwo = 12,
        Boom = 13,
        JokerBoom = 14,
    }

    public enum CharacterType
    {
        Library = 0,
        Player = 1,
        ComputerRight = 2,
        ComputerLeft = 3,
        Desk = 4,
    }

    public enum Colors
    {
        None = 0,
        Club = 1,
        Heart = 2,
        Spade = 3,
        Square = 4,
    }

    public enum Identity
    {
        Farmer = 0,
        Landlord = 1,
    }

    public enum UIPanelType
    {
        None = 0,
        StartPanel = 1,
        MainPanel = 2,
        BackGroundPanel = 3,
        CharacterPanel = 4,
        InteractionPanel = 5,
        GameOverPanel = 6,
        GamePlayPanel = 7,
        CardUIPanel = 8,
        GameSettingPanel = 9,
        OptionPanel = 10,
        CreditsPanel = 11,
        LeaderboardPanel = 12,
        FENLETRAPanel = 13,
        GameHelpPanel = 14,
        GamePausePanel = 15,
    }

    /// <summary>
    /// Values rise from Three at 0 to LJoker at 14, so comparing the integer values orders ranks,
    /// with Two above One and both jokers highest.
    /// </summary>
    public enum Weight
    {
        Three = 0,
        Four = 1,
        Five = 2,
        Six = 3,
        Seven = 4,
        Eight = 5,
        Nine = 6,
        Ten = 7,
        Jack = 8,
        Queen = 9,
        King = 10,
        One = 11,
        Two = 12,
        SJoker = 13,
        LJoker = 14,
    }
}
