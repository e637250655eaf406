/*
 * Holds the settings screen's values and forwards its button events. Until a SettingUIConnector is
 * attached, the version text, Facebook button text, vibration and volume are kept in private
 * fields. Setting the connector pushes those values into it, and from then on the properties read
 * and write the connector instead. The connector calls the On...Request and On...Clicked methods,
 * which raise the handlers added through the Set...Callback methods. Show and Hide start the
 * connector's fades, and onFadingOutComplete finishes the hide.
 */
using System;

namespace GaltaRio.TexasHoldem.UI
{
    // This implements ISettingUI interface
    internal class SettingScreen : FullScreenElement , UIConnectorBase<SettingScreen>.ConnectorBearer, IUIImplementor, ISettingUI
	{

		/// <summary>
		/// Buffers used only while no connector is attached; once one is attached they are no
		/// longer updated.
		/// </summary>
		private bool m_bVibrationToggle;
		private float m_fVolumeSlider;
		#region Interface_Imp_charade
		private string m_strVersionText = string.Empty;
		private string m_strFacebookButtonText = string.Empty;
		#endregion

        #region other_UIConnectorBearer_members
        /// <summary>
        /// Handlers are added with += and never removed, so registering the same callback twice
        /// runs it twice.
        /// </summary>
        event Action m_onFacebookLogInOutRequest;
		event Action m_onAccountInformationRequest;
		event Action m_onCustomerSupportLegalRequest;
		event Action m_onTnCButtonRequest;
		event Action m_onHandStrengthHelpButtonRequest;
		event Action m_onSetVibrationRequest;
		event Action<float> m_onSetVolumeRequest;
        #endregion

        #region IUIConnectorBearer_members

        UIConnectorBase<SettingScreen> UIConnectorBase<SettingScreen>.ConnectorBearer.Connector
		{
			get
			{
				return m_connector;
			}

			set
			{
				// The value must be a non-null SettingUIConnector, because it is cast and then
				// immediately receives the buffered values.
				m_connector = (SettingUIConnector)value; 
				#region Setting_COnnector_Init
				m_connector.VersionText = m_strVersionText;
				m_connector.FacebookButtonText = m_strFacebookButtonText;


				m_connector.VibrationToggle = m_bVibrationToggle;
				m_connector.VolumeSlider = m_fVolumeSlider;
				#endregion
			}
		}

        #endregion
        private SettingUIConnector m_connector { get; set; }
        #region ISettingUI members

		public string VersionText {
			get { return m_connector != null ? m_connector.VersionText: m_strVersionText; }
			set { if(m_connector != null ) { m_connector.VersionText = value; } else { m_strVersionText = value; } }
		}

		public string FacebookButtonText {
			get { return m_connector != null ? m_connector.FacebookButtonText : m_strFacebookButtonText ; }
			set { if (m_connector != null ) { m_connector.FacebookButtonText = value; } else { m_strFacebookButtonText = value; } }
		}

		#region FacebookLogIn
		public void SetFacebookLogInOutCallback(Action a_callback) {
			m_onFacebookLogInOutRequest += a_callback;
		}
		public void OnFacebookLogInOutRequest() {
			if (m_onFacebookLogInOutRequest != null) {
				m_onFacebookLogInOutRequest();
			}
		}
		#endregion
		#region AccountInformation
		public void SetAccountInformationCallback(Action a_callback) {
			m_onAccountInformationRequest += a_callback;
		}
		public void OnAccountInformationRequest() {
			if (m_onAccountInformationRequest != null) {
				m_onAccountInformationRequest();
			}
		}
		#endregion
		#region CustomerSUpportLegal
		public void SetCustomerSupportLegalCallback(Action a_callback) {
			m_onCustomerSupportLegalRequest += a_callback;
		}
		public void OnCustomerSupportLegalRequest() {
			if (m_onCustomerSupportLegalRequest != null) {
				m_onCustomerSupportLegalRequest();
			}
		}
		#endregion

		#region TnC
		public void SetOnTnCButtonCallback(Action a_callback) {
			m_onTnCButtonRequest += a_callback;
		}
		public void OnTnCButtonClicked() {
			if (m_onTnCButtonRequest != null) {
				m_onTnCButtonRequest();
			}
		}
		#endregion
		#region HandStrengthHelp
		public void SetOnHandStrengthHelpButtonCallback(Action a_callback) {
			m_onHandStrengthHelpButtonRequest += a_callback;
		}
		public void OnHandStrengthHelpButtonClicked() {
			if (m_onHandStrengthHelpButtonRequest != null) {
				m_onHandStrengthHelpButtonRequest();
			}
		}
		#endregion

		public bool VibrationToggle {
			get { return m_connector != null ? m_connector.VibrationToggle : m_bVibrationToggle; }
			set { if (m_connector != null) { m_connector.VibrationToggle = value; } else { m_bVibrationToggle = value; } }
		}

		#region SetVibration
		public void SetVibrationCallback(Action a_callback) {
			m_onSetVibrationRequest += a_callback;
		}
		public void OnSetVibrationRequest() {
			if (m_onSetVibrationRequest != null) {
				m_onSetVibrationRequest();
			}
		}
		#endregion
		public float VolumeSlider {
			get { return m_connector != null ? m_connector.VolumeSlider : m_fVolumeSlider; }
			set { if (m_connector != null) { m_connector.VolumeSlider = value; } else { m_fVolumeSlider = value; } }
		}
		#region SetVolume
		public void SetVolumeCallback(Action<float> a_callback) {
			m_onSetVolumeRequest += a_callback;
		}
		/// <summary>
		/// The volume comes from the slider passed to SettingUIConnector.OnSetVolumeClicked.
		/// </summary>
		public void OnSetVolumeRequest(float a_fVolume) {
			if (m_onSetVolumeRequest != null) {
				m_onSetVolumeRequest(a_fVolume);
			}
		}
		#endregion

		#endregion
		#region Override_Show/Hide
		/// <summary>
		/// The fade-in starts only when a connector is attached; without one the screen just shows.
		/// </summary>
		public override void Show()
        {
			base.Show();
			if ( m_connector != null )
				m_connector.StartFadingIn( );
       }

        /// <summary>
        /// With a connector, Hide ends with base.Show so the screen stays shown while it fades out;
        /// the final base.Hide comes from onFadingOutComplete.
        /// </summary>
        public override void Hide()
        {
			if ( m_connector != null ) {
				base.Hide();
				base.Show();
				m_connector.StartFadingOut( );
			} else
				base.Hide();
		}

		/// <summary>
		/// Called by SettingUIConnector when its fade-out finishes.
		/// </summary>
		internal void onFadingOutComplete( ) {
			base.Hide( );
		}

		internal void onFadingInComplete( ) {
		}
		#endregion

		public void ShowExclusive ()
        {
			base.ShowExclusive("global");

        }
    }
}
