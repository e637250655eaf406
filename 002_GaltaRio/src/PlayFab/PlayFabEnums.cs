/*
 * Declares the PlayFab enums: a bit-flag log level; client model enums for script revisions,
 * currencies, matchmaking, regions, title activation, trades, data permissions and user origins;
 * and a separate Region type for UUnit.
 */
using System;

namespace PlayFab
{
    /// <summary>
    /// Each level is one bit, so levels combine with |. For example, Warning | Error is 4 + 8 = 12,
    /// and All = 15 sets all four bits. Test a single level with (level &amp; PlayFabLogLevel.Info)
    /// != 0.
    /// </summary>
    [Flags]
    public enum PlayFabLogLevel
    {
        /// <summary>
        /// None is 0 and sets no bit, so it matches no level when masked.
        /// </summary>
        None = 0,
        Debug = 1,
        Info = 2,
        Warning = 4,
        Error = 8,
        All = 15,
    }
}

namespace PlayFab.ClientModels
{
    public enum CloudScriptRevisionOption
    {
        Live = 0,
        Latest = 1,
        Specific = 2,
    }

    /// <summary>
    /// Only AED is given a value; each later code is one more than the one before it, in listed
    /// order, so inserting a member shifts every code after it.
    /// </summary>
    public enum Currency
    {
        AED = 0,
        AFN,
        ALL,
        AMD,
        ANG,
        AOA,
        ARS,
        AUD,
        AWG,
        AZN,
        BAM,
        BBD,
        BDT,
        BGN,
        BHD,
        BIF,
        BMD,
        BND,
        BOB,
        BRL,
        BSD,
        BTN,
        BWP,
        BYR,
        BZD,
        CAD,
        CDF,
        CHF,
        CLP,
        CNY,
        COP,
        CRC,
        CUC,
        CUP,
        CVE,
        CZK,
        DJF,
        DKK,
        DOP,
        DZD,
        EGP,
        ERN,
        ETB,
        EUR,
        FJD,
        FKP,
        GBP,
        GEL,
        GGP,
        GHS,
        GIP,
        GMD,
        GNF,
        GTQ,
        GYD,
        HKD,
        HNL,
        HRK,
        HTG,
        HUF,
        IDR,
        ILS,
        IMP,
        INR,
        IQD,
        IRR,
        ISK,
        JEP,
        JMD,
        JOD,
        JPY,
        KES,
        KGS,
        KHR,
        KMF,
        KPW,
        KRW,
        KWD,
        KYD,
        KZT,
        LAK,
        LBP,
        LKR,
        LRD,
        LSL,
        LYD,
        MAD,
        MDL,
        MGA,
        MKD,
        MMK,
        MNT,
        MOP,
        MRO,
        MUR,
        MVR,
        MWK,
        MXN,
        MYR,
        MZN,
        NAD,
        NGN,
        NIO,
        NOK,
        NPR,
        NZD,
        OMR,
        PAB,
        PEN,
        PGK,
        PHP,
        PKR,
        PLN,
        PYG,
        QAR,
        RON,
        RSD,
        RUB,
        RWF,
        SAR,
        SBD,
        SCR,
        SDG,
        SEK,
        SGD,
        SHP,
        SLL,
        SOS,
        SPL,
        SRD,
        STD,
        SVC,
        SYP,
        SZL,
        THB,
        TJS,
        TMT,
        TND,
        TOP,
        TRY,
        TTD,
        TVD,
        TWD,
        TZS,
        UAH,
        UGX,
        USD,
        UYU,
        UZS,
        VEF,
        VND,
        VUV,
        WST,
        XAF,
        XCD,
        XDR,
        XOF,
        XPF,
        YER,
        ZAR,
        ZMW,
        ZWD,
    }

    public enum MatchmakeStatus
    {
        Complete = 0,
        Waiting = 1,
        GameNotFound = 2,
    }

    /// <summary>
    /// Same names and numbers as PlayFab.UUnit.Region, but a distinct type, so moving a value
    /// between them needs an explicit cast.
    /// </summary>
    public enum Region
    {
        USCentral = 0,
        USEast = 1,
        EUWest = 2,
        Singapore = 3,
        Japan = 4,
        Brazil = 5,
        Australia = 6,
    }

    public enum TitleActivationStatus
    {
        None = 0,
        ActivatedTitleKey = 1,
        PendingSteam = 2,
        ActivatedSteam = 3,
        RevokedSteam = 4,
    }

    public enum TradeStatus
    {
        /// <summary>
        /// Invalid = 0, so an unset status reads as Invalid.
        /// </summary>
        Invalid = 0,
        Opening = 1,
        Open = 2,
        Accepting = 3,
        Accepted = 4,
        Filled = 5,
        Cancelled = 6,
    }

    public enum UserDataPermission
    {
        /// <summary>
        /// Private = 0, so an unset permission is Private.
        /// </summary>
        Private = 0,
        Public = 1,
    }

    public enum UserOrigination
    {
        Organic = 0,
        Steam = 1,
        Google = 2,
        Amazon = 3,
        Facebook = 4,
        Kongregate = 5,
        GamersFirst = 6,
        /// <summary>
        /// Unknown is 7, not 0, so an unset origination reads as Organic.
        /// </summary>
        Unknown = 7,
        IOS = 8,
        LoadTest = 9,
        Android = 10,
        PSN = 11,
        GameCenter = 12,
        CustomId = 13,
        XboxLive = 14,
        Parse = 15,
    }
}

namespace PlayFab.UUnit
{
    /// <summary>
    /// Mirrors PlayFab.ClientModels.Region value for value; the two must be kept matching by hand
    /// for a cast between them to keep its meaning.
    /// </summary>
    public enum Region
    {
        USCentral = 0,
        USEast = 1,
        EUWest = 2,
        Singapore = 3,
        Japan = 4,
        Brazil = 5,
        Australia = 6,
    }
}
