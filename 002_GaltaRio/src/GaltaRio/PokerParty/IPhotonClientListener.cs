/*
 * Declares what a poker client listener is told. Results of connecting, disconnecting, aborting
 * and listing games arrive as a PhotonClientStatusCode. Table events report players joining,
 * leaving, acting, buying in and progressing, as well as victories, state changes and dealer
 * messages.
 */
using System.Collections.Generic;
using Photon.PokerParty.Data;

namespace GaltaRio.PokerParty
{
    /// <summary>
    /// Values are implicit and short-backed, running from OK = 0 to TABLE_IS_FULL = 13; adding a
    /// member anywhere but the end renumbers every member after it.
    /// </summary>
    public enum PhotonClientStatusCode : short
    {
        OK,
        FAILED,
        ALREADY_CONNECTED,
        MULTIPLE_LOGIN_NOT_ALLOWED,
        CLIENT_ID_MISMATCH,
        CLIENT_VERSION_MISMATCH,
        AUTHENTICATION_FAILED,
        CONNECTION_ERROR,
        CONNECTION_TIMEOUT,
        SERVER_BUSY,
        KICKED_BY_SERVER,
        TABLE_ALREADY_EXISTS,
        TABLE_DOES_NOT_EXIST,
        TABLE_IS_FULL,
    }

    public interface IPhotonClientListener
    {
        void onGameConnectionAttempt(PhotonClientStatusCode aCode);
        void onGameDisconnectionAttempt(PhotonClientStatusCode aCode);
        void onGameConnectionAborted(PhotonClientStatusCode aCode);

        void onGameListRetrievalAttempt(PhotonClientStatusCode aCode, GameType aType);

        void onPlayerJoined(PhotonPlayer aPlayer);
        void onPlayerLeft(PhotonPlayer aPlayer);
        void onPlayerKicked(PhotonPlayer aPlayer, KickReason aReason);
        void onPlayerTurn(PhotonPlayer aPlayer, long aCallAmount, long aMaxRaiseAmount, bool aCheckAvailable);
        void onPlayerAction(PhotonPlayer aPlayer, PlayerActionInfo aActionInfo);
        void onPlayerBuyIn(PhotonPlayer aPlayer, long aAmount);

        void onPlayerXPIncreased(PhotonPlayer aPlayer, int aXP);
        void onPlayerLevelIncreased(PhotonPlayer aPlayer, int aNewLevel);
        void onPlayerTitleChanged(PhotonPlayer aPlayer, string aNewTitle);

        void onTableVictory(TableVictoryType aVictoryType, List<TableVictoryInfo> aVictoryInfoList);

        void onTableStatusUpdated();
        /// <summary>
        /// Receives both the previous and the new state, so a handler can react to a transition
        /// without storing the old state itself.
        /// </summary>
        void onTableStateChanged(TableState aPrevState, TableState aNewState);

        void onDealerSpeak(string aMessage);
    }
}
