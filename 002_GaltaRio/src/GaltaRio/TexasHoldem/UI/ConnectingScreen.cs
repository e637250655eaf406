/*
 * A full-screen connecting screen that exposes tip text, level text and progress. Values set
 * before a connector is attached are held in fields and pushed to the connector when it is
 * assigned; after that each property reads and writes the connector directly.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using GaltaRio.ToolBox.UI;
    using UnityEngine;

    internal class ConnectingScreen : FullScreenElement, UIConnectorBase<ConnectingScreen>.ConnectorBearer, IConnectingUI
    {
        /// <summary>
        /// Null until the Connector setter runs; every property checks it.
        /// </summary>
        private ConnectingUIConnector m_connector;
        private float m_fProgress;
        private string m_strTipText = string.Empty;
        private string m_strLevelText = string.Empty;
        

        /// <summary>
        /// Explicit interface implementation, reachable only through ConnectorBearer. The setter
        /// casts, so assigning a connector of another type throws InvalidCastException, and null
        /// throws when the buffered values are copied.
        /// </summary>
        UIConnectorBase<ConnectingScreen> UIConnectorBase<ConnectingScreen>.ConnectorBearer.Connector
        {
            get
            {
                return this.m_connector;
            }
            set
            {
                this.m_connector = (ConnectingUIConnector)value;
                this.m_connector.TipText = this.m_strTipText;
                this.m_connector.LevelText = this.m_strLevelText;
                this.m_connector.Value = this.m_fProgress;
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
                // Once attached, the buffered field is no longer updated, so later values live
                // only in the connector.
                return this.m_connector != null ? this.m_connector.TipText : this.m_strTipText;
            }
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

        public string LevelText
        {
            get
            {
                return this.m_connector != null ? this.m_connector.LevelText : this.m_strLevelText;
            }
            set
            {
                if (this.m_connector != null)
                {
                    this.m_connector.LevelText = value;
                }
                else
                {
                    this.m_strLevelText = value;
                }
            }
        }

        public float Progress
        {
            get
            {
                return this.m_connector != null ? this.m_connector.Value : this.m_fProgress;
            }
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
    }
}
