/*
 * Full-screen social panel whose hiding waits for the connector's fade-out. Show starts a fade-in,
 * Hide starts a fade-out, and onFadingOutComplete performs the real hide; without a connector,
 * Hide is immediate.
 */
using UnityEngine;
using UnityEngine.UI;
using GaltaRio.TexasHoldem;

namespace GaltaRio.TexasHoldem.UI{
	class SocialScreen : FullScreenElement, UIConnectorBase<SocialScreen>.ConnectorBearer, IUIImplementor, ISocialUI{
		#region UIConnectorBase<SocialScreen>.ConnectorBearer implementation
		UIConnectorBase<SocialScreen> UIConnectorBase<SocialScreen>.ConnectorBearer.Connector
		{
			get {
				return m_connector;
			}
			set {
				// Casts, so assigning a connector of another type throws.
				m_connector = (SocialUIConnector)value;
			}
		}

		SocialUIConnector m_connector{ get; set; }
		#endregion
		#region IUIImplementor implementation
		public void ShowExclusive(){
			base.ShowExclusive("global");
		}

		public override void Show()
		{
			base.Show ();
			if(m_connector != null) m_connector.StartFadingIn();

		}
		public override void Hide ()
		{
			if(m_connector != null) m_connector.StartFadingOut();
			else base.Hide ();
		}

		internal void onFadingOutComplete(){
			base.Hide();
		}
		#endregion
	}
}
