/*
 * Binds the connecting screen's three values to scene widgets: two UILabels and a ProgressBar
 * assigned in the inspector. Each property forwards straight to its widget and stores nothing
 * itself, so an unassigned field throws when the property is used.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using GaltaRio.ToolBox.UI;
    using UnityEngine;
    using UnityEngine.UI;

    internal class ConnectingUIConnector : UIConnectorBase<ConnectingScreen>
    {
        [SerializeField]
        private UILabel m_TipTextBox;
        [SerializeField]
        private UILabel m_LevelTextBox;
        [SerializeField]
        private ProgressBar m_progressBar;


        public string TipText
        {
            get
            {
                return m_TipTextBox.Text;
            }
            set
            {
                m_TipTextBox.Text = value;
            }
        }

        public string LevelText
        {
            get
            {
                return m_LevelTextBox.Text;
            }
            set
            {
                m_LevelTextBox.Text = value;
            }
        }

        /// <summary>
        /// No clamping here; the range is whatever ProgressBar.Value accepts.
        /// </summary>
        public float Value
        {
            get
            {
                return this.m_progressBar.Value;
            }
            set
            {
                this.m_progressBar.Value = value;
            }
        }
    }
}
