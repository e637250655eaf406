/*
 * Acts as the invite screen's half of a screen and connector pair: the IInviteScreenUI calls are
 * forwarded to an InviteScreenUIConnector once one is assigned through the ConnectorBearer
 * property. The title and the invite-button callback may arrive before that, so they are kept in
 * fields and replayed when the connector is set. Every other interface call needs the connector
 * already in place. Showing and hiding use the connector's fade, and base.Hide waits until the
 * connector reports that the fade-out has finished.
 */
using System.Collections.Generic;
using UnityEngine;
using GaltaRio.TexasHoldem.Localization;
using GaltaRio.ToolBox.UI;

namespace GaltaRio.TexasHoldem.UI
{
	internal class InviteScreen : FullScreenElement, UIConnectorBase<InviteScreen>.ConnectorBearer, IUIImplementor, IInviteScreenUI
	{
		private string m_TitleText = string.Empty;
		
		#region UIConnectorBase<InviteScreen>.ConnectorBearer Members

		UIConnectorBase<InviteScreen> UIConnectorBase<InviteScreen>.ConnectorBearer.Connector {
			get {
				return m_connector;
			}
			set {
				// The cast means only an InviteScreenUIConnector can be assigned. The kept
				// callback and title are then replayed; if nothing was kept, the replayed title is
				// the empty string.
				m_connector = (InviteScreenUIConnector)value;
				Connector.OnInviteButtCicked += m_onInviteButtonPressedCallback;
				Connector.TitleText = m_TitleText;
			}
		}
		void IInviteScreenUI.SetInviteButtonPressedCallback(System.Action a_onInviteButtonPressedCallback)
		{
			if(Connector == null)  //If called before the connector has been connected!!
			{
				// Only the latest callback given before connection is kept, since each call
				// overwrites the last.
				m_onInviteButtonPressedCallback = a_onInviteButtonPressedCallback;
			}
			else
			{
				Connector.OnInviteButtCicked += a_onInviteButtonPressedCallback;
			}
		}
	
		string IInviteScreenUI.TitleText { 
			set {
				if (Connector == null) //If called before the connector has been connected!!
				{
					m_TitleText = value;
				}
				else
				{
					Connector.TitleText = value;
				}
			}
		}

		void IInviteScreenUI.AddEntries(List<IInviteScreenEntryUIData> a_lstEntries)
		{
			Connector.AddEntries(a_lstEntries);
		}

		void IInviteScreenUI.RemoveEntry(string a_ID)
		{
			Connector.RemoveEntry(a_ID);
		}

		List<IInviteScreenEntryUIData> IInviteScreenUI.GetSelectedFriends()
		{
			return Connector.GetSelectedFriends();
		}
		
		void IInviteScreenUI.ClearEntries()
		{
			Connector.ClearEntries();
		}
		
		void IInviteScreenUI.ShowLoading(bool a_bShowFlag) 
		{
			Connector.ShowLoading(a_bShowFlag);
		}

		void IInviteScreenUI.SetSelected(string a_ID, bool a_bSelected)
		{
			Connector.SetSelected(a_ID,a_bSelected);
		}
		#endregion

		#region IUIImplementor Members

		void IUIImplementor.ShowExclusive ()
		{
			ShowExclusive ("global");
		}

		#endregion

		private InviteScreenUIConnector m_connector = null;
		private InviteScreenUIConnector Connector
		{
			get
			{
				return m_connector;
			}
		}

		private System.Action m_onInviteButtonPressedCallback = null;

		public override void Show() {
			base.Show ();
			// Without a connector the screen appears at once, with no fade-in.
			if (m_connector != null) {
				m_connector.StartFadingIn ();
			}
		}
		
		public override void Hide() {
			if(m_connector != null) {
				m_connector.StartFadingOut ();
			} else {
				base.Hide();
			}
		}
		
		/// <summary>
		/// The connector calls this when its fade-out ends, which finishes the Hide started above.
		/// </summary>
		internal void onFadingOutComplete () {
			base.Hide();
		}
	}
}
