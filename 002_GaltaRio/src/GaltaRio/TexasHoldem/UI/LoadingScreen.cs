/*
 * Full-screen loading view whose progress and tip text can be set before a LoadingUIConnector is
 * attached. Until then the values are buffered in fields, and assigning the connector pushes the
 * buffered values into it. After that, reads and writes go straight to the connector. Show and
 * hide through IUIImplementor delegate to the connector's fades.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using System;
    using ToolBox.UI;
    using UnityEngine;

    internal class LoadingScreen : FullScreenElement, UIConnectorBase<LoadingScreen>.ConnectorBearer, IUIImplementor, ILoadingUI
    {
        private float m_fProgress = 0.0f;
        private string m_strTipText = String.Empty;

        UIConnectorBase<LoadingScreen> UIConnectorBase<LoadingScreen>.ConnectorBearer.Connector
        {
            get { return m_connector; }
            set
            {
                m_connector = (LoadingUIConnector)value;
                m_connector.TipText = m_strTipText;
                m_connector.Value = m_fProgress;
            }
        }

        private LoadingUIConnector m_connector { get; set; }

        void IUIImplementor.Hide()
        {
            this.FadeOut();
        }

        void IUIImplementor.Show()
        {
            this.FadeIn();
        }

        public void ShowExclusive()
        {
            base.ShowExclusive("global");
        }

        public float Progress
        {
            // Without a connector the getter reports 0, not the buffered value; TipText behaves
            // the same, returning an empty string.
            get { return this.m_connector != null ? this.m_connector.Value : 0.0f; }
            set
            {
                if (this.m_connector != null)
                {
                    this.m_connector.Value = value;
                }
                else
                {
                    this.m_fProgress = value;
                }
            }
        }
        public string TipText
        {
            get { return this.m_connector != null ? this.m_connector.TipText : String.Empty; }
            set
            {
                if (this.m_connector != null)
                {
                    this.m_connector.TipText = value;
                }
                else
                {
                    this.m_strTipText = value;
                }
            }
        }

        public void FadeIn()
        {
            // Throws NullReferenceException if no connector has been assigned yet; FadeOut behaves
            // the same.
            this.m_connector.Show();
        }

        public void FadeOut()
        {
            this.m_connector.Hide();
        }
    }
}
