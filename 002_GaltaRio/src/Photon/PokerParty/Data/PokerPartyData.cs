/*
 * Declares the game data codes. All but ReturnCode are byte-backed, so each fits in one byte;
 * ReturnCode is short-backed. Many of them start with Unknown = 0 as the unset value.
 */
namespace Photon.PokerParty.Data
{
    public enum GameType : byte
    {
        Unknown = 0,
        QuickPlay = 1,
        Tournament = 2,
        HoldEm = 3,
        VIP = 4,
        /// <summary>
        /// 255 is the largest byte value, which leaves 5 to 254 unused between VIP and NamedTable.
        /// </summary>
        NamedTable = 255,
    }

    /// <summary>
    /// Values rise with standard poker rank, from HighCard 1 to RoyalFlush 10, so a larger number
    /// is a stronger hand; Unknown 0 sits below all of them.
    /// </summary>
    public enum HandType : byte
    {
        Unknown = 0,
        HighCard = 1,
        OnePair = 2,
        TwoPair = 3,
        ThreeOfAKind = 4,
        Straight = 5,
        Flush = 6,
        FullHouse = 7,
        FourOfAKind = 8,
        StraightFlush = 9,
        RoyalFlush = 10,
    }

    public enum KickReason : byte
    {
        Unknown = 0,
        InsufficientFunds = 1,
        Inactivity = 2,
        OwnerVengeance = 3,
    }

    public enum ParamCode : byte
    {
        PlayerList = 234,
    }

    public enum PlayerActionType : byte
    {
        Unknown = 0,
        Call = 1,
        Raise = 2,
        Check = 3,
        Fold = 4,
        Chat = 5,
        Tip = 6,
        AllIn = 7,
    }

    public enum PlayerOptionType : byte
    {
        BuyInAmount = 1,
        AutoBuyIn = 2,
    }

    public enum PlayerState : byte
    {
        Unknown = 0,
        Waiting = 1,
        Playing = 2,
        Folded = 3,
        Standing = 4,
        AllIn = 5,
    }

    public enum PokerParameterCode : byte
    {
        Unknown = 0,
        OperationData = 1,
        EventData = 2,
    }

    public enum ReturnCode : short
    {
        Ok = 0,
        /// <summary>
        /// 32664 to 32668 fit in a short, whose maximum is 32767.
        /// </summary>
        AppVersionNotSupported = 32664,
        AppIdNotSupported = 32665,
        PeerAlreadyPlaying = 32666,
        ProfileRetrievalFailed = 32667,
        InsufficientFunds = 32668,
    }

    public enum TableEventType : byte
    {
        Unknown = 0,
        PlayerBuyIn = 191,
        PlayerKicked = 192,
        DealerSpeak = 193,
        TableVictory = 194,
        TableStatus = 195,
        PlayerJoined = 196,
        PlayerLeft = 197,
        PlayerTurn = 198,
        PlayerAction = 199,
    }

    /// <summary>
    /// PlayerAction is 199 both here and in TableEventType, and PlayerOption 198 equals PlayerTurn
    /// there, so a bare byte does not tell which enum it belongs to.
    /// </summary>
    public enum TableOperationType : byte
    {
        Unknown = 0,
        PlayerOption = 198,
        PlayerAction = 199,
    }

    public enum TableState : byte
    {
        Unknown = 0,
        WaitingForPlayers = 1,
        RoundBegin = 2,
        PreFlop = 3,
        Flop = 4,
        Turn = 5,
        River = 6,
        RoundEnd = 7,
    }

    public enum TableVictoryType : byte
    {
        Unknown = 0,
        LastManStanding = 1,
        Showdown = 2,
        Tournament = 3,
    }

    public enum TimerType : byte
    {
        /// <summary>
        /// Starts at 1, so default(TimerType) is 0, which matches no member.
        /// </summary>
        Slow = 1,
        Normal = 2,
        Fast = 3,
    }
}
