/*
 * Binds the settings widgets to SettingScreen. Each button handler forwards to the matching method
 * on Target, and the properties read and write the label, toggle and slider directly.
 * StartFadingIn and StartFadingOut run the child EntryExitEffectExecuter and report completion
 * back to Target.
 */
using GaltaRio.ToolBox.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    internal class SettingUIConnector : UIConnectorBase<SettingScreen>
    {
		[SerializeField] // the version text
        private UILabel m_VersionText;
		[SerializeField] //facebook log in button
		private UILabel m_FacebookButtonText;
		[SerializeField] // vibration toggle
		private Toggle m_VibrationToggle;
		[SerializeField] // sound volume
		private Slider m_VolumeSlider;

		#region Interface_Implementation
		#region IVersionUIConnector
		/// <summary>
		/// SettingScreen uses this when its connector is assigned, to copy in values buffered
		/// before then.
		/// </summary>
		public string VersionText {
			get { return m_VersionText.Text; }
			set { m_VersionText.Text = value; }
		}
		public string FacebookButtonText {
			get { return m_FacebookButtonText.Text; }
			set { m_FacebookButtonText.Text = value; }
		}
		#endregion
		#region FacebookLogIn
		public void OnFacebookLogInOutButtonClicked() {
			Target.OnFacebookLogInOutRequest();
		}
		#endregion
		#region AccountInformation
		public void OnAccountInformationButtonClicked() {
			Target.OnAccountInformationRequest();
		}
		#endregion
		#region CustomerSUpportLegal
		public void OnCustomerSupportLegalButtonClicked() {
			Target.OnCustomerSupportLegalRequest();
		}
		#endregion

		#region TnC
		public void OnTnCButtonClicked() {
			Target.OnTnCButtonClicked();
		}
		#endregion
		#region HandStrengthHelp
		public void OnHandStrengthHelpButtonClicked() {
			Target.OnHandStrengthHelpButtonClicked();
		}
		#endregion

		public bool VibrationToggle {
			get { return m_VibrationToggle.isOn; }
			set { m_VibrationToggle.isOn = value; }
		}

		#region SetVibration
		public void OnSetVibrationClicked() {
			Target.OnSetVibrationRequest();
		}
		#endregion
		public float VolumeSlider {
			get { return m_VolumeSlider.value; }
			set { m_VolumeSlider.value = value; }
		}
		#region SetVolume
		/// <summary>
		/// Reads the value from the slider passed by the UI event rather than from m_VolumeSlider.
		/// </summary>
		public void OnSetVolumeClicked(Slider a_Slider) {
			Target.OnSetVolumeRequest(a_Slider.value);
		}
		#endregion

		#endregion Interface_Implementation
		#region Animatuions
		EntryExitEffectExecuter m_EntryExitEffectExecuter;
		/// <summary>
		/// Found lazily among the children, including inactive ones, on first use.
		/// </summary>
		public EntryExitEffectExecuter EntryExitEffectExecuter
        {
			get
            {
				if (m_EntryExitEffectExecuter == null)
                {
					m_EntryExitEffectExecuter = GetComponentInChildren<EntryExitEffectExecuter>(true);
                }
				return m_EntryExitEffectExecuter;
            }
        }

		/// <summary>
		/// The completion callback calls SettingScreen.onFadingOutComplete, which performs the base
		/// hide that SettingScreen.Hide deferred.
		/// </summary>
		public void StartFadingOut()
        {
			EntryExitEffectExecuter.SetVisible(false, ()=> {
				Target.onFadingOutComplete();
			});
        }

		internal void StartFadingIn()
		{
			EntryExitEffectExecuter.SetVisible(true, () => {
				Target.onFadingInComplete();
			});
		}
		#endregion
	}
}
