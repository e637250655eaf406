/*
 * Full-screen login view that relays Facebook and guest login requests from its connector to
 * callbacks registered through the Set methods. Callbacks are combined with +=, so each
 * registration adds another handler. A request with no registered handler does nothing.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using System;
    using ToolBox.UI;
    using UnityEngine;

    internal class LoginScreen : FullScreenElement, UIConnectorBase<LoginScreen>.ConnectorBearer, IUIImplementor, ILoginUI
    {
        /// <summary>
        /// This auto-property is separate from LoginUIConnector; TipText reads only
        /// LoginUIConnector, which has to be assigned on its own.
        /// </summary>
        UIConnectorBase<LoginScreen> UIConnectorBase<LoginScreen>.ConnectorBearer.Connector { get; set; }

        public LoginUIConnector LoginUIConnector { get; set; }

        private event Action m_onLoginWithFacebookRequest;
        private event Action m_onLoginWithGuestRequest;

        public void SetLoginWithFacebookCallback(Action a_callback)
        {
            this.m_onLoginWithFacebookRequest += a_callback;
        }

        public void SetLoginWithGuestCallback(Action a_callback)
        {
            this.m_onLoginWithGuestRequest += a_callback;
        }

        public void OnLoginWithFacebookRequest()
        {
            if (this.m_onLoginWithFacebookRequest != null)
            {
                this.m_onLoginWithFacebookRequest();
            }
        }

        public void OnLoginWithGuestRequest()
        {
            if (this.m_onLoginWithGuestRequest != null)
            {
                this.m_onLoginWithGuestRequest();
            }
        }

        public void ShowExclusive()
        {
            base.ShowExclusive("global");
        }

        public string TipText
        {
            get
            {
                // Without LoginUIConnector, reads return an empty string and writes are dropped.
                return this.LoginUIConnector != null ? this.LoginUIConnector.TipText : String.Empty;
            }

            set
            {
                if (this.LoginUIConnector != null)
                {
                    this.LoginUIConnector.TipText = value;
                }
            }
        }
    }
}
