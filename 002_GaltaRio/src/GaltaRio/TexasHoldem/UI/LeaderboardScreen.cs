/*
 * Full-screen leaderboard view that forwards every ILeaderboardUI call to its
 * LeaderboardUIConnector, which owns the actual widgets. The connector is injected through the
 * ConnectorBearer property. Callbacks are added to connector events with +=, so repeated
 * registrations stack handlers. Show runs the base show and then starts a fade-in. Hide starts a
 * fade-out and hides the element only when the connector calls onFadingOutComplete.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using System;
    using System.Collections.Generic;
    using ToolBox.UI;
    using UnityEngine;

    internal class LeaderboardScreen : FullScreenElement, UIConnectorBase<LeaderboardScreen>.ConnectorBearer, IUIImplementor, ILeaderboardUI
    {
        private LeaderboardUIConnector m_connector = null;

        UIConnectorBase<LeaderboardScreen> UIConnectorBase<LeaderboardScreen>.ConnectorBearer.Connector
        {
            get { return m_connector; }
            // The cast throws InvalidCastException if a connector of any other type is assigned.
            set { m_connector = (LeaderboardUIConnector)value; }
        }

        string ILeaderboardUI.PlayerCurrencyText
        {
            get { return this.Connector.PlayerCurrencyText; }
            set { this.Connector.PlayerCurrencyText = value; }
        }
        void ILeaderboardUI.AddCriteriaButton(string a_strCriteriaID, string a_textToBeDisplayed)
        {
            Connector.AddCriteriaButton(a_strCriteriaID, a_textToBeDisplayed);
        }
        List<ILeaderboardEntryUIData> ILeaderboardUI.GetEntriesForCriteria(string a_strCriteriaID)
        {
            return this.Connector.GetEntriesForCriteria(a_strCriteriaID);
        }
        void ILeaderboardUI.RemoveCriteriaButton(string a_strCriteriaID)
        {
        }
        void ILeaderboardUI.SetBuyChipsButtonCallback(Action a_OnBuyChipsButtonPressed)
        {
            Connector.OnBuyChipsButtCicked += a_OnBuyChipsButtonPressed;
        }
        void ILeaderboardUI.SetCriteriaButtonPressedCallback(Action<string> a_onCriteriaButtonPressedCallback)
        {
            Connector.OnCriteriaButtonClicked += a_onCriteriaButtonPressedCallback;
        }
        void ILeaderboardUI.SetCriteriaButtonSelected(string a_strCriteriaID, bool a_bIsSelected)
        {
            this.Connector.SetCriteriaButtonSelected(a_strCriteriaID, a_bIsSelected);
        }
        void ILeaderboardUI.SetEntriesForCriteria(string a_strCriteriaID, List<ILeaderboardEntryUIData> a_lstEntries)
        {
            this.Connector.SetEntriesForCriteria(a_strCriteriaID, a_lstEntries);
        }
        void ILeaderboardUI.ClearEntries()
        {
            Connector.ClearEntries();
        }
        void ILeaderboardUI.ShowLoading(bool a_bShowFlag)
        {
            Connector.ShowLoading(a_bShowFlag);
        }
        void IUIImplementor.ShowExclusive()
        {
            base.ShowExclusive("global");
        }

        private LeaderboardUIConnector Connector
        {
            get { return m_connector; }
        }
        /// <summary>
        /// The base show runs before the fade-in starts; with no connector the element simply
        /// appears.
        /// </summary>
        public override void Show()
        {
            base.Show();

            if (m_connector != null)
            {
                m_connector.StartFadingIn();
            }
        }
        /// <summary>
        /// With a connector, the base hide is deferred until the fade-out ends and calls
        /// onFadingOutComplete; without one the element hides at once.
        /// </summary>
        public override void Hide()
        {
            if (m_connector != null)
            {
                m_connector.StartFadingOut();
            }
            else
            {
                base.Hide();
            }
        }

        /// <summary>
        /// Called from the connector's fade-out completion callback to finish hiding.
        /// </summary>
        internal void onFadingOutComplete()
        {
            base.Hide();
        }
    }
}
