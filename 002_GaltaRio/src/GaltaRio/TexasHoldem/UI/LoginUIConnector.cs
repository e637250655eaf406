/*
 * Forwards Facebook and guest login button clicks to the target LoginScreen and exposes the tip
 * text box's text.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using ToolBox.UI;
    using UnityEngine;

    internal class LoginUIConnector : UIConnectorBase<LoginScreen>
    {
        [SerializeField]
        private TextBox m_TipTextBox = null;

        public void OnFacebookLoginButtonClicked()
        {
            Target.OnLoginWithFacebookRequest();
        }
        public void OnGuestLoginButtonClicked()
        {
            Target.OnLoginWithGuestRequest();
        }

        public string TipText
        {
            get { return this.m_TipTextBox.Text; }
            set { this.m_TipTextBox.Text = value; }
        }
    }
}
