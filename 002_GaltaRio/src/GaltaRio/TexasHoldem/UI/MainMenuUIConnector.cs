/*
 * Connects the main menu's scene widgets to the MainMenuScreen held in Target. Button and toggle
 * events arrive through the public handler methods, which forward each request to Target. Target
 * in turn pushes text, slider values and toggle states back through the properties. Most
 * properties simply read and write one serialized widget. A few compose text, map toggle states to
 * game values, or keep an animation handler in step with its toggle.
 */
using UnityEngine;
using UILabel = GaltaRio.ToolBox.UI.UILabel;
using static GaltaRio.ToolBox.Graphics;
using GaltaRio.TexasHoldem.Localization;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// The serialized fields are dereferenced without null checks everywhere except the
    /// confirm-button text accessors, so each must be assigned in the scene before any property or
    /// handler runs.
    /// </summary>
    internal class MainMenuUIConnector : UIConnectorBase<MainMenuScreen>
    {
		/// <summary>
		/// Widgets of the main menu itself; the fields from m_TableOptionsHeadingTextBox down
		/// belong to the table options panel.
		/// </summary>
		[SerializeField] UILabel m_PlayerNameTextBox;
		[SerializeField] UILabel m_PlayerCoinsTextBox;
		[SerializeField] AvatarLabel m_PlayerAvatar;
		[SerializeField] UILabel m_PlayerLevelTextBox;
		[SerializeField] Slider m_PlayerLevelSlider;
		[SerializeField] UILabel m_PlayersOnlineTextBox;
		[SerializeField] UILabel m_GameStatTitleTextBox;
        [SerializeField] GameObject m_GameStatTitleBg;
		[SerializeField] UILabel m_HoldemUnlockAtLevelTextBox;
		[SerializeField] GameObject m_HoldemUnlocked;
		[SerializeField] UILabel m_HoldemTableInfoTextBox;
		[SerializeField] UILabel m_QuickPlayTableInfoTextBox;
		[SerializeField] UILabel m_TournamentTableInfoTextBox;
		[SerializeField] UILabel m_VIPTableInfoTextBox;
		[SerializeField] UILabel m_TipTextBox;
		[SerializeField] THButton m_InviteButton;

		[SerializeField] UILabel m_TableOptionsHeadingTextBox;
		[SerializeField] UILabel m_TableOptionsPlayerCoinsTextBox;
		[SerializeField] UILabel m_TableOptionsStakeTextBox;
		[SerializeField] UILabel m_TableOptionsBuyInTextBox;
		[SerializeField] Toggle m_TableOptionsGameSpeed;
		[SerializeField] ToggleAnimationHandler m_TAHTableOptionsGameSpeed;
		[SerializeField] Toggle m_TableOptionsPlayerCount;
		[SerializeField] ToggleAnimationHandler m_TAHTableOptionsPlayerCount;
		[SerializeField] Slider m_TableOptionsTableSlider;
		[SerializeField] Toggle m_TableOptionsBuyInAtMaxToggle;
		[SerializeField] Toggle m_TableOptionsAutoRebuyToggle;
		[SerializeField] THButton m_TableOptionsConfirmButton;
		/// <summary>
		/// Drives the table options panel's slide-out in HideTableOptionsScreen.
		/// </summary>
		[SerializeField] private EntryExitEffectExecuterAuto m_transitionerTableOptionsScreen;
        
		#region Handlers
		/// <summary>
		/// The game mode string comes from the button's event argument and is passed to Target
		/// unchanged.
		/// </summary>
		public void OnPlayGameButtonClicked(string a_GameMode)
		{
			Target.OnPlayGameRequest(a_GameMode);			
		}
		
		public void OnShowProfileScreenButtonClicked()
		{
			Target.OnShowProfileScreenRequest();
		}

		public void OnShowSettingScreenButtonClicked()
		{
			Target.OnShowSettingScreenRequest();
		}

		public void OnShowSocialScreenButtonClicked()
		{
			Target.OnShowSocialScreenRequest();
		}
		
		public void OnShowLeaderboardScreenButtonClicked()
		{
			Target.OnShowLeaderboardScreenRequest();
		}
		
		public void OnShowIAPScreenButtonClicked()
		{
			Target.OnShowIAPScreenRequest();
		}
		
		public void OnShowInviteScreenButtonClicked()
		{
			Target.OnShowInviteScreenRequest();
		}

		public void OnShowReferralScreenButtonClicked()
		{
			Target.OnShowReferralScreenRequest();
		}

		public void OnRateUsButtonClicked(){
			Target.OnClickRateUsRequest();
		}

		public void OnPlayVideoButtonClicked(){
			Target.OnClickPlayVideoRequest();
		}

		public void OniOSStoreBadgeButtonClicked(){
			Target.OnClickiOSStoreBadgeRequest();
		}

		public void OnAndroidStoreBadgeButtonClicked(){
			Target.OnClickAndroidStoreBadgeRequest();
		}
		#endregion

		public string PlayerNameText
		{
			get
			{
				return m_PlayerNameTextBox.Text;
			}
			set
			{
				m_PlayerNameTextBox.Text = value;
			}
		}
		
		public string PlayerCoinsText
		{
			get
			{
				return m_PlayerCoinsTextBox.Text;
			}
			set
			{
				m_PlayerCoinsTextBox.Text = value;
			}
		}
		
		public string PlayerAvatarURL
		{
			get
			{
				return m_PlayerAvatar.AvatarURL;
			}
			set
			{
				// Setting goes through setAvatar with the avatar mask rather than storing the
				// string, while the getter reads the label's own AvatarURL.
				m_PlayerAvatar.setAvatar(value, true, MaskType.AvatarMask);
			}
		}

		public string PlayerLevelText
		{
			get
			{
				return m_PlayerLevelTextBox.Text;
			}
			set
			{
				m_PlayerLevelTextBox.Text = value;
			}
		}
		
		public float PlayerLevelSlider
		{
			get
			{
				return m_PlayerLevelSlider.value;
			}
			set
			{
				m_PlayerLevelSlider.value = value;
			}
		}
		
		public string PlayersOnlineText
		{
			get
			{
				return m_PlayersOnlineTextBox.Text;
			}
			set
			{
				m_PlayersOnlineTextBox.Text = value;
			}
		}
		
		public string GameStatTitleText
		{
			get
			{
				return m_GameStatTitleTextBox.Text;
			}
			set
			{
				m_GameStatTitleTextBox.Text = value;
                // The background is only ever switched on here, the first time a non-empty title
                // arrives; setting an empty or null title later does not hide it again.
                if( !(m_GameStatTitleBg.activeSelf)  &&  !( string.IsNullOrEmpty(value) )  ){
                    m_GameStatTitleBg.SetActive(true);
                }
			}
		}
		
		public string HoldemUnlockAtLevelText
		{
			get
			{
				return m_HoldemUnlockAtLevelTextBox.Text;
			}
			set
			{
				m_HoldemUnlockAtLevelTextBox.Text = value;
			}
		}
		
		public bool HoldemUnlocked
		{
			get
			{
				return m_HoldemUnlocked.activeSelf;
			}
			set
			{
				m_HoldemUnlocked.SetActive(!value);				
			}
		}
		
		public string HoldemTableInfo
		{
			get
			{
				return m_HoldemTableInfoTextBox.Text;
			}
			set
			{
				m_HoldemTableInfoTextBox.Text = value;
			}
		}
		
		public string QuickPlayTableInfo
		{
			get
			{
				return m_QuickPlayTableInfoTextBox.Text;
			}
			set
			{
				m_QuickPlayTableInfoTextBox.Text = value;
			}
		}
		
		public string TournamentTableInfo
		{
			get
			{
				return m_TournamentTableInfoTextBox.Text;
			}
			set
			{
				m_TournamentTableInfoTextBox.Text = value;
			}
		}
		
		public string VIPTableInfo
		{
			get
			{
				return m_VIPTableInfoTextBox.Text;
			}
			set
			{
				m_VIPTableInfoTextBox.Text = value;
			}
		}
		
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
		/// <summary>
		/// Write-only: true hides the invite button and false shows it.
		/// </summary>
		public bool SetupMenuForGuest
		{
			set
			{
                if( value ){
			        m_InviteButton.Hide();
			    }else{
			        m_InviteButton.Show();
			    }
			}
		}

		public string TableOptionsHeadingText{
			get{
				return m_TableOptionsHeadingTextBox.Text;
			}
			set{
				m_TableOptionsHeadingTextBox.Text = value;
			}
		}

		public string TableOptionsPlayerCoinsText{
			get{
				return m_TableOptionsPlayerCoinsTextBox.Text;
			}
			set{
                // The stored label text is the localized balance label plus the localized "$"
                // symbol plus the value. Setting "1,000" therefore makes the getter return the
                // whole composed string, not "1,000".
                m_TableOptionsPlayerCoinsTextBox.Text = LocalizationBase<string, TextData>.Get("profile_account_balance_label") + LocalizationBase<string, TextData>.Get("$") + value;
			}
		}

		public string TableOptionsStakeText{
			get{
				return m_TableOptionsStakeTextBox.Text;
			}
			set{
				m_TableOptionsStakeTextBox.Text = value;
			}
		}

		public string TableOptionsBuyInText{
			get{
				return m_TableOptionsBuyInTextBox.Text;
			}
			set{
				m_TableOptionsBuyInTextBox.Text = value;
			}
		}

		/// <summary>
		/// One toggle carries two speeds: on reads as eFast and off as eNormal, so the getter never
		/// yields eSlow.
		/// </summary>
		public THGame.GameSpeed TableOptionsGameSpeed{
			get{
				if(m_TableOptionsGameSpeed.isOn){
					return THGame.GameSpeed.eFast;
				}
				else{
					return THGame.GameSpeed.eNormal;
				}
			}
			set{
				switch(value){
				// eSlow leaves the toggle where it was, but the animation handler below is still
				// refreshed.
				case THGame.GameSpeed.eSlow:
					break;
				case THGame.GameSpeed.eNormal:
					m_TableOptionsGameSpeed.isOn = false;
					break;
				case THGame.GameSpeed.eFast:
					m_TableOptionsGameSpeed.isOn = true;
					break;
				}	
				// Runs after isOn changes so the toggle's animation matches the state just set.
				m_TAHTableOptionsGameSpeed.OnStateChanged(m_TableOptionsGameSpeed);
			}
		}

		/// <summary>
		/// Reports the speed read back from the toggle after the user flips it.
		/// </summary>
		public void OnTableOptionsGameSpeedToggle(){
			Target.OnToggleTableOptionsGameSpeed(TableOptionsGameSpeed);
		}

		/// <summary>
		/// On means 5 players and off means 9.
		/// </summary>
		public int TableOptionsPlayerCount{
			get{
				if(m_TableOptionsPlayerCount.isOn){
					return 5;
				}
				else{
					return 9;
				}
			}
			set{
				// Only exactly 9 turns the toggle off. Any other value, such as 5 or 6, turns it
				// on, after which the getter reads 5.
				if(value == 9){
					m_TableOptionsPlayerCount.isOn = false;
				}
				else{
					m_TableOptionsPlayerCount.isOn = true;
				}
				m_TAHTableOptionsPlayerCount.OnStateChanged(m_TableOptionsPlayerCount);
			}
		}

		/// <summary>
		/// Sends the count derived from the toggle's new state, 5 or 9.
		/// </summary>
		public void OnTableOptionsPlayerCountToggle(){
			Target.OnToggleTableOptionsPlayerCount(TableOptionsPlayerCount);
		}
		
		/// <summary>
		/// Only forwards the game mode; Target decides how the panel is opened.
		/// </summary>
		public void ShowTableOptionsScreen(string a_gameMode){
			Target.ShowTableOptionsScreen(a_gameMode);
		}


		public float TableOptionsTableSlider
		{
			get
			{
				return m_TableOptionsTableSlider.value;
			}
			set
			{
				m_TableOptionsTableSlider.value = value;
			}
		}

		public float TableOptionsTableSliderMaxValue{
			get{
				return m_TableOptionsTableSlider.maxValue;
			}
			set{
				m_TableOptionsTableSlider.maxValue = value;
			}
		}

		public void OnTableOptionsTableSliderChanged (Slider a_Slider)
		{
			Target.OnTableOptionsTableSliderChangeRequest(a_Slider.value);
		}

		/// <summary>
		/// Unity's Slider clamps value to its range before the request is sent. With maxValue 10,
		/// value 9.5 and a step of 1, the slider ends at 10 and 10 is reported to Target.
		/// </summary>
		public void OnTableOptionsTableSliderPlusMinusClicked (float a_fStepValue)
		{
			m_TableOptionsTableSlider.value += a_fStepValue;
			Target.OnTableOptionsTableSliderChangeRequest(m_TableOptionsTableSlider.value);
		}

		public bool TableOptionsBuyInAtMaxToggle{
			get{
				return  m_TableOptionsBuyInAtMaxToggle.isOn ;
			}
			set{
				m_TableOptionsBuyInAtMaxToggle.isOn = value;
			}
		}

		/// <summary>
		/// Passes the toggle's state at the time of the event, so Target receives the value after
		/// the user's change.
		/// </summary>
		public void OnTableOptionsBuyInAtMaxToggle(){
			Target.OnToggleTableOptionsMaxBuyIn(m_TableOptionsBuyInAtMaxToggle.isOn);
		}

		public bool TableOptionsAutoRebuyToggle{
			get{
				return  m_TableOptionsAutoRebuyToggle.isOn ;
			}
			set{
				m_TableOptionsAutoRebuyToggle.isOn = value;
			}
		}

		/// <summary>
		/// As with the max buy-in toggle, the current isOn is forwarded.
		/// </summary>
		public void OnTableOptionsAutoRebuyToggle(){
			Target.OnToggleTableOptionsAutoRebuy(m_TableOptionsAutoRebuyToggle.isOn);
		}

		public bool TableOptionsConfirmButtonEnable{
			get{
				// Activated is the button's own enable flag, set by Target, for example to allow
				// or block confirming.
				return m_TableOptionsConfirmButton.Activated;
			}
			set{
				m_TableOptionsConfirmButton.Activated = value;
			}
		}

		/// <summary>
		/// The getter reads the button's Text property, but the setter writes into a child Text
		/// component. Both return or do nothing when the button is unassigned.
		/// </summary>
		public string TableOptionsPlaybuttonText{
			get{
				if(m_TableOptionsConfirmButton!=null)
					return m_TableOptionsConfirmButton.Text;
				else
					return string.Empty;
			}
			set{
			
				if(m_TableOptionsConfirmButton != null){
					// Passing true includes inactive children, and the first Text found receives
					// the value.
					var t_aText = m_TableOptionsConfirmButton.GetComponentsInChildren<Text>(true);
					t_aText[0].text = value;
				}
			}
		}

		public void OnTableOptionsConfirmRequest(){
			Target.OnTableOptionsConfirmRequest();
		}

		internal void HideTableOptionsScreen ()
		{
			// Only plays the slide-out transition and does not notify Target.
			m_transitionerTableOptionsScreen.SlideOut ();
		}
    }
}
