/*
 * Defines shared static settings for the Photon load-balancing client in this poker game: four
 * named lobbies, short string keys for room and table properties, and a default cache timeout
 * duration.
 */
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;

namespace GaltaRio.PokerParty
{
    public class PhotonConstants
    {
        //custom Tyoed Lobby

        public static readonly TypedLobby LobbyQuickPlay = new TypedLobby("QUICK_PLAY", LobbyType.Default);
        /// <summary>
        /// All four lobbies use LobbyType.Default and differ only by name, so each name is a
        /// separate lobby with its own room list.
        /// </summary>
        public static readonly TypedLobby LobbyTournament = new TypedLobby("TOURNAMENT", LobbyType.Default);
        public static readonly TypedLobby LobbyHoldEm = new TypedLobby("HOLDEM", LobbyType.Default);
        public static readonly TypedLobby LobbyVIP = new TypedLobby("VIP", LobbyType.Default);

        //keys

        public static readonly string
        kKeyGameType = "gt",
        kKeyTimerType = "tt",
        kKeyBankrollMin = "bmin",
        kKeyBankrollMax = "bmax",
        kKeyBlindSmall = "bs",
        kKeyBlindBig = "bb",
        kKeyPlayersMax = "pmax",
        kKeySpectatorsMax = "smax",
        kKeyHostCity = "city",
        kKeyTableName = "tname",
        kKeyTablePin = "tpin",
        kKeyTableCreatorID = "tcreator",
        kKeyBuyInMin = "min_buyin",
        kKeyBuyInMax = "max_buyin";


        /// <summary>
        /// It is static readonly, not const, so code that uses it reads the value from this field
        /// at run time.
        /// </summary>
        public static readonly float kDefaultCacheTimeoutDuration = 15.0f;
    }
}
