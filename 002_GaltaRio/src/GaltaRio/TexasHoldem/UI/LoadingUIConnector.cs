/*
 * Binds the loading screen's tip label, progress bar and fader, and orders the target's show and
 * hide around the fade.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using ToolBox.UI;
    using UnityEngine;

    internal class LoadingUIConnector : UIConnectorBase<LoadingScreen>
    {
        [SerializeField]
        private UILabel m_TipTextBox = null;
        [SerializeField]
        private ProgressBar m_progressBar = null;
        [SerializeField]
        private FadingEffectExecuter m_fader;

        public string TipText
        {
            get { return this.m_TipTextBox.Text; }
            set { this.m_TipTextBox.Text = value; }
        }

        public float Value
        {
            get { return this.m_progressBar.Value; }
            set { this.m_progressBar.Value = value; }
        }

        internal void Show()
        {
            // Showing activates the target before fading in, while Hide fades out first and hides
            // the target only in the completion callback.
            Target.Show();
            this.m_fader.SetVisible(true, () => { });
        }

        internal void Hide()
        {
            this.m_fader.SetVisible(false, () =>
            {
                Target.Hide();
            });
        }
    }
}
