/*
 * Base for the Texas Hold'em game states. It gives access to the THGame singleton and its Photon
 * client, and implements the Photon client listener interface explicitly. Each interface method
 * forwards its arguments unchanged to a protected virtual method of the same name, which does
 * nothing by default. Subclasses override only the events they handle. Because the interface
 * methods are explicit, they stay off the class's own members, yet a call arriving through the
 * interface still reaches the subclass override.
 */
using System;
using System.Collections.Generic;
using GaltaRio.ToolBox.Services;
using UnityEngine;
using PokerParty = GaltaRio.PokerParty;
using Photon.PokerParty.Data;
using GaltaRio.ToolBox;


namespace GaltaRio.TexasHoldem
{
    public class StateTHBase : GameStateBase, PokerParty.IPhotonClientListener
    {
        /// <summary>
        /// Reads the THGame singleton on every access instead of caching it.
        /// </summary>
        protected THGame Game { get { return THGame.Instance;} }
        /// <summary>
        /// The client is read through Game on each access, so it reflects whatever client THGame
        /// currently holds.
        /// </summary>
        protected GaltaRio.PokerParty.PhotonClient _client { get { return Game.PhotonClient; } }

        /// <summary>
        /// Explicit interface implementation; it calls the virtual method, so the override of the
        /// active state runs.
        /// </summary>
        void PokerParty.IPhotonClientListener.onGameConnectionAttempt(PokerParty.PhotonClientStatusCode aCode)
        {
            onGameConnectionAttempt(aCode);
        }

        void PokerParty.IPhotonClientListener.onGameDisconnectionAttempt(PokerParty.PhotonClientStatusCode aCode)
        {
            onGameDisconnectionAttempt(aCode);
        }

        /// <summary>
        /// Connection attempts, disconnections and aborts arrive as separate events, each with its
        /// status code.
        /// </summary>
        void PokerParty.IPhotonClientListener.onGameConnectionAborted(PokerParty.PhotonClientStatusCode aCode)
        {

            onGameConnectionAborted(aCode);
        }

        /// <summary>
        /// The game type is passed along so a handler knows which list the retrieval attempt was
        /// for.
        /// </summary>
        void PokerParty.IPhotonClientListener.onGameListRetrievalAttempt(PokerParty.PhotonClientStatusCode aCode, Photon.PokerParty.Data.GameType aType)
        {
            onGameListRetrievalAttempt(aCode, aType);
        }

        void PokerParty.IPhotonClientListener.onPlayerJoined(PokerParty.PhotonPlayer aPlayer)
        {
            onPlayerJoined(aPlayer);
        }

        void PokerParty.IPhotonClientListener.onPlayerLeft(PokerParty.PhotonPlayer aPlayer)
        {
            onPlayerLeft(aPlayer);
        }

        /// <summary>
        /// The call amount, maximum raise and check availability reach the override exactly as the
        /// client delivered them.
        /// </summary>
        void PokerParty.IPhotonClientListener.onPlayerTurn(PokerParty.PhotonPlayer aPlayer, long aCallAmount, long aMaxRaiseAmount, bool aCheckAvailable)
        {
            onPlayerTurn(aPlayer, aCallAmount, aMaxRaiseAmount, aCheckAvailable);
        }

        void PokerParty.IPhotonClientListener.onPlayerAction(PokerParty.PhotonPlayer aPlayer, PokerParty.PlayerActionInfo aActionInfo)
        {
            onPlayerAction(aPlayer, aActionInfo);
        }

        void PokerParty.IPhotonClientListener.onPlayerXPIncreased(PokerParty.PhotonPlayer aPlayer, int aXP)
        {
            onPlayerXPIncreased(aPlayer, aXP);
        }

        void PokerParty.IPhotonClientListener.onPlayerLevelIncreased(PokerParty.PhotonPlayer aPlayer, int aNewLevel)
        {
            onPlayerLevelIncreased(aPlayer, aNewLevel);
        }

        void PokerParty.IPhotonClientListener.onPlayerTitleChanged(PokerParty.PhotonPlayer aPlayer, string aNewTitle)
        {
            onPlayerTitleChanged(aPlayer, aNewTitle);
        }

        /// <summary>
        /// The victory list is passed by reference, so an override sees the same list object the
        /// client built.
        /// </summary>
        void PokerParty.IPhotonClientListener.onTableVictory(TableVictoryType aVictoryType, List<PokerParty.TableVictoryInfo> aVictoryInfoList)
        {
            onTableVictory(aVictoryType, aVictoryInfoList);
        }

        void PokerParty.IPhotonClientListener.onTableStatusUpdated()
        {
            onTableStatusUpdated();
        }

        /// <summary>
        /// Both the previous and the new table state are passed, so an override can react to a
        /// specific transition.
        /// </summary>
        void PokerParty.IPhotonClientListener.onTableStateChanged(TableState aPrevState, TableState aNewState)
        {
            onTableStateChanged(aPrevState, aNewState);
        }

        void PokerParty.IPhotonClientListener.onDealerSpeak(String aMessage) { 
            onDealerSpeak(aMessage);
        }

        void PokerParty.IPhotonClientListener.onPlayerKicked(PokerParty.PhotonPlayer aPlayer, KickReason aReason)
        {
            onPlayerKicked(aPlayer, aReason);
        }

        void PokerParty.IPhotonClientListener.onPlayerBuyIn(PokerParty.PhotonPlayer aPlayer, long aAmount)
        {
            onPlayerBuyIn(aPlayer, aAmount);
        }

        #region To be overridden methods
        /// <summary>
        /// Empty defaults: an event that a state doesn't override is received and ignored.
        /// </summary>
        protected virtual void onGameConnectionAttempt(PokerParty.PhotonClientStatusCode aCode) { }
        protected virtual void onGameDisconnectionAttempt(PokerParty.PhotonClientStatusCode aCode) { }
        protected virtual void onGameConnectionAborted(PokerParty.PhotonClientStatusCode aCode) { }
        protected virtual void onPlayerKicked(PokerParty.PhotonPlayer aPlayer, KickReason aReason) { }
        protected virtual void onPlayerBuyIn(PokerParty.PhotonPlayer aPlayer, long aAmount){}
        protected virtual void onPlayerJoined(PokerParty.PhotonPlayer aPlayer) { }
        protected virtual void onPlayerLeft(PokerParty.PhotonPlayer aPlayer) { }
        protected virtual void onPlayerTurn(PokerParty.PhotonPlayer aPlayer, long aCallAmount, long aMaxRaiseAmount, bool aCheckAvailable) { }
        protected virtual void onPlayerAction(PokerParty.PhotonPlayer aPlayer, PokerParty.PlayerActionInfo aActionInfo) { }
        protected virtual void onPlayerXPIncreased(PokerParty.PhotonPlayer aPlayer, int aXP) { }
        protected virtual void onPlayerLevelIncreased(PokerParty.PhotonPlayer aPlayer, int aNewLevel) { }
        protected virtual void onPlayerTitleChanged(PokerParty.PhotonPlayer aPlayer, string aNewTitle) { }
        protected virtual void onTableVictory(TableVictoryType aVictoryType, List<PokerParty.TableVictoryInfo> aVictoryInfoList) { }
        protected virtual void onTableStatusUpdated() { }
        protected virtual void onTableStateChanged(TableState aPrevState, TableState aNewState) { }
        protected virtual void onDealerSpeak(String aMessage) { }
        protected virtual void onGameListRetrievalAttempt(PokerParty.PhotonClientStatusCode aCode, GameType aType) { }
        #endregion
    }
}
