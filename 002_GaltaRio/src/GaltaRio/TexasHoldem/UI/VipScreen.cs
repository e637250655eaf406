/*
 * Full-screen VIP code screen that hands its widgets to a VipScreenUIConnector and forwards the
 * connector's Enter and Create clicks to registered callbacks. Code text set before a connector
 * exists is kept in m_strCodeText and pushed into the connector when it is attached. Hide runs the
 * connector's fade-out, and the end of that fade calls onFadingOutComplete to do the real hide.
 * Without a connector the hide is immediate.
 */
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.Services;
using GaltaRio.ToolBox.UI;
using System;

namespace GaltaRio.TexasHoldem.UI
{
    class VipScreen : FullScreenElement, UIConnectorBase<VipScreen>.ConnectorBearer, IUIImplementor, IVipScreenUI
    {
        string m_strCodeText = string.Empty;

        UIConnectorBase<VipScreen> UIConnectorBase<VipScreen>.ConnectorBearer.Connector
        {
            get
            {
                return m_connector;
            }
            set
            {
                // A connector of any other type makes this cast throw. The buffered code is copied
                // in at once, so text set earlier is shown.
                m_connector = (VipScreenUIConnector)value;
                m_connector.CodeText = m_strCodeText;
            }
        }

        VipScreenUIConnector m_connector
        {
            get;
            set;
        }

        public void ShowExclusive()
        {
            base.ShowExclusive("global");
        }

        public override void Show()
        {
            base.Show();
            if (m_connector != null)
            {
                m_connector.StartFadingIn();
            }
        }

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
        /// Called by the connector when its exit effect ends. It goes straight to base.Hide, so the
        /// overridden Hide is not re-entered and no second fade starts.
        /// </summary>
        internal void onFadingOutComplete()
        {
            base.Hide();
        }

        public string CodeText
        {
            get
            {
                // Reads give an empty string while no connector is attached, even if a value was
                // buffered.
                return m_connector != null ? m_connector.CodeText : string.Empty;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.CodeText = value;
                }
                else
                {
                    m_strCodeText = value;
                }
            }
        }

        private event System.Action m_onClickEnterRequest;

        public void SetOnClickEnterCallback(System.Action a_callback)
        {
            // Handlers are added with +=, so each call adds one more, and all of them run on every
            // Enter click; the Create callback behaves the same way.
            m_onClickEnterRequest += a_callback;
        }

        public void OnClickEnterRequest()
        {
            if(m_onClickEnterRequest != null)
            {
                m_onClickEnterRequest();
            }
        }

        private event System.Action m_onClickCreateRequest;

        public void SetOnClickCreateCallback(System.Action a_callback)
        {
            m_onClickCreateRequest += a_callback;
        }

        public void OnClickCreateRequest()
        {
            if(m_onClickCreateRequest != null)
            {
                m_onClickCreateRequest();
            }
        }
    }
}
