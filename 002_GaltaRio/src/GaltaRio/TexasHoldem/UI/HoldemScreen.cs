/*
 * Implements IHoldemUI as a thin layer that forwards calls to a HoldemUIConnector, which arrives
 * later through the ConnectorBearer Connector setter. Until it arrives, the three callbacks and
 * the two game-stat texts are kept in fields and copied over when the setter runs. Top-bar data
 * and the city-info loading flag are dropped while no connector is set. AddCity,
 * SetTableListForCity and SetRandomTableIndex call the connector without a check, so they need it
 * to be assigned first. Show and Hide start the connector's fades, and the connector reports back
 * through onFadingInComplete and onFadingOutComplete.
 */
namespace GaltaRio.TexasHoldem.UI
{
	using System;
using UnityEngine;
	using TexasHoldem;
	using GaltaRio.ToolBox;
	using GaltaRio.ToolBox.Framework;

	internal class HoldemScreen : FullScreenElement, UIConnectorBase<HoldemScreen>.ConnectorBearer, IUIImplementor, IHoldemUI
	{
		/// <summary>
		/// These hold callbacks registered before a connector exists; the Connector setter applies
		/// them.
		/// </summary>
		Action<IHoldemCityInfo> m_tempCallbackOnCitySelected = null;
		Action m_callbackOnShowProfileRequest = null;
		Action<IHoldemTableInfo> m_callbackOnPlayTableRequest = null;

		string m_strGameStatTitleText = string.Empty;
		string m_strGameStatValueText = string.Empty;

		// HoldemUIConnector
		private HoldemUIConnector m_connector;

		UIConnectorBase<HoldemScreen> UIConnectorBase<HoldemScreen>.ConnectorBearer.Connector
		{
			get { return m_connector; }
			set
			{
				// The cast requires the value to be a HoldemUIConnector; any other type throws
				// InvalidCastException.
				m_connector = (HoldemUIConnector)value;

                // The null checks keep a callback the connector may already hold when nothing was
                // buffered for it.
                if (m_tempCallbackOnCitySelected != null)
                {
                    m_connector.OnCitySelected = m_tempCallbackOnCitySelected;
                }
                if (m_callbackOnPlayTableRequest != null)
                {
                    m_connector.OnPlayTableRequest = m_callbackOnPlayTableRequest;
                }
                if (m_callbackOnShowProfileRequest != null)
                {
                    Connector.OnShowProfileRequest = m_callbackOnShowProfileRequest;
                }

                // The stat texts are always copied, so a connector receives empty strings if none
                // were set.
                m_connector.GameStatTitleText = m_strGameStatTitleText;
				m_connector.GameStatValueText = m_strGameStatValueText;
			}
		}

		/// From IHoldemUI
		void IHoldemUI.setTopBarData(string a_NameText, string a_AvatarURL, string a_LevelText, float a_fProgressFraction, string a_CoinText)
		{
			// Calls made before the connector arrives are discarded, not buffered.
			if (Connector != null)
			{
				Connector.setTopBarData(a_NameText, a_AvatarURL, a_LevelText, a_fProgressFraction, a_CoinText);
			}
		}

		void IHoldemUI.ShowCityInfoLoading(bool a_bFlag)
		{
			if (m_connector != null)
			{
				m_connector.ShowCityInfoLoading(a_bFlag);
			}
		}

        private HoldemUIConnector Connector { get { return m_connector; } }

        void IHoldemUI.AddCity(IHoldemCityInfo a_cityInfo)
        {
            // There is no null check here, so the connector must already be assigned.
            Connector.AddCity(a_cityInfo);
        }

        void IHoldemUI.RemoveCity(int a_iCityID)
        {
        }

        /// <summary>
        /// Before the connector exists, the callback is stored for the Connector setter; afterwards
        /// it goes straight to the connector.
        /// </summary>
        void IHoldemUI.SetCallbackOnCitySelected(Action<IHoldemCityInfo> a_callabckOnHoldemCitySelected)
        {
            if (Connector == null)
            {
                m_tempCallbackOnCitySelected = a_callabckOnHoldemCitySelected;
                return;
            }
            Connector.OnCitySelected = a_callabckOnHoldemCitySelected;
        }
        void IHoldemUI.SetTableListForCity(int a_iCityID, IHoldemTableInfo[] a_tables)
        {
            Connector.SetTableListForCity(a_iCityID, a_tables);
        }
        void IHoldemUI.SetCallbackOnShowProfileRequest(Action a_callbackOnShowProfileRequest)
        {
            if (Connector == null)
            {
                m_callbackOnShowProfileRequest = a_callbackOnShowProfileRequest;
                return;
            }
            Connector.OnShowProfileRequest = a_callbackOnShowProfileRequest;
        }

        void IHoldemUI.SetCallbackOnPlayHoldemTableRequest(Action<IHoldemTableInfo> a_callbackOnPlayTableRequest)
        {
            if (Connector == null)
            {
                m_callbackOnPlayTableRequest = a_callbackOnPlayTableRequest;
                return;
            }
            Connector.OnPlayTableRequest = a_callbackOnPlayTableRequest;
        }
        void IHoldemUI.SetRandomTableIndex(int a_iCityID)
        {
            Connector.SetRandomTableIndex(a_iCityID);
        }

		////// Not from IHoldemUI
		/// <summary>
		/// The TopLabel, everything it says makes a list at the bottom of the screen
		/// </summary>
		public string GameStatTitleText
		{
			// The getter reads from wherever the setter writes, so a value set before the
			// connector arrives can still be read back.
			get { return m_connector != null ? m_connector.GameStatTitleText : m_strGameStatTitleText; }
			set
			{
				if (m_connector != null)
				{
					m_connector.GameStatTitleText = value;
				}
				else
				{
					m_strGameStatTitleText = value;
				}
			}
		}

		/// <summary>
		/// The label who's value list the bottom of the screen
		/// </summary>
		public string GameStatValueText
		{
			get { return m_connector != null ? m_connector.GameStatValueText : m_strGameStatValueText; }
			set
			{
				if (m_connector != null)
				{
					m_connector.GameStatValueText = value;
				}
				else
				{
					m_strGameStatValueText = value;
				}
			}
		}

		public override void Show()
		{
			base.Show();
			// Start fading in
			if (m_connector != null)
			{
				m_connector.StartFadingIn();
			}
		}
		public override void Hide()
		{

			// With a connector, the base Hide is followed by Show so the element stays visible
			// while fading out; the real hide happens in onFadingOutComplete. Without a connector
			// it hides at once.
			if (m_connector != null)
			{
				base.Hide();
				base.Show();    // so we can fade out
				m_connector.StartFadingOut();
			}
			else
			{
				base.Hide();
			}
		}

		internal void onFadingOutComplete()
		{
			base.Hide();
		}

		internal void onFadingInComplete()
		{
			// Hides through the base, then calls the base ShowExclusive with "global".
			base.Hide();
			base.ShowExclusive("global");
		}

		public void ShowExclusive()
		{
			// This overload takes no argument and only runs this class's Show, so the fade-in
			// still starts.
			Show();
		}
	}
}
