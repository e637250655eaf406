/*
 * A scene singleton that sets up preset dialogs: referral invites, the social center notice,
 * network and insufficient-funds errors, a reward-video offer and a welcome screen. Awake must run
 * before any static method, since they all reach the scene's dialogs through Instance. Awake also
 * publishes the bonus, daily bonus and waiting screens to their own static Instance fields. Most
 * presets pass localization keys to MessageBox. The referral dialog is instead filled directly and
 * answers through a stored callback that OnShareButtonClicked invokes.
 */
using UnityEngine;
using System;
using ILocalization = GaltaRio.TexasHoldem.Localization.ILocalization;
using LocalizationManager = GaltaRio.TexasHoldem.Localization.LocalizationManager;
using LocalizationBase = GaltaRio.TexasHoldem.Localization.LocalizationBase<string,GaltaRio.TexasHoldem.Localization.TextData>;
using TextData = GaltaRio.TexasHoldem.Localization.TextData;

using GaltaRio.ToolBox;
using GaltaRio.ToolBox.UI;
using GaltaRio.TexasHoldem.UI;
using GaltaRio.ToolBox.Services;



namespace GaltaRio.TexasHoldem.UI
{
	internal class MessageBoxPresets : MonoBehaviour
	{
		public static MessageBoxPresets Instance = null;
		/// <summary>
		/// Whichever instance wakes last becomes Instance and overwrites the three screens' static
		/// references.
		/// </summary>
		private void Awake ()
		{
			Instance = this;
            BonusScreen.Instance = m_BonusScreen;
            DailyBonusDialog.Instance = m_DailyBonusDialog;
            WaitingScreen.Instance = m_WaitingScreen;
		}
			
		//=====================================================================================
		// MessageBox.ShowReferralUI
		//=====================================================================================
		
		[Serializable]
		private class RefferalDialogData
		{
			public Sprite	TitleImage;
			public Sprite	MainImage;
			public string	TitleTextKey = string.Empty;
			public string	MainTextKey = string.Empty;
			public ButtonData WhatsAppButtonData;
			public ButtonData FacebookButtonData;
			public ButtonData OtherButtonData;
		}
		
		[SerializeField] RefferalDialogData		m_referralDialogData;
		[SerializeField] UIElement		m_messageBoxUI;
		[SerializeField] GameObject 	m_facebookButtonObject;
		[SerializeField] GameObject 	m_whatsAppButtonObject;
		[SerializeField] UILabel 	m_otherInviteButtonText;
		
		/// <summary>
		/// Each call replaces the stored callback, so only the most recent caller is told which
		/// share button was pressed.
		/// </summary>
		public static void ShowReferralUI(long a_lAmount, Action<char> a_callback, bool  a_bShowFacebookInvite, bool  a_bShowWhatsAppInvite)
		{
			// Both localized templates receive one argument: the localized "$" followed by the
			// amount passed through Misc.DigitGroup3.
			string t_sTitle = string.Format(LocalizationBase.Get(Instance.m_referralDialogData.TitleTextKey), LocalizationBase.Get("$")+GaltaRio.ToolBox.Misc.DigitGroup3(a_lAmount.ToString()) );
			string t_sMain = string.Format(LocalizationBase.Get(Instance.m_referralDialogData.MainTextKey), LocalizationBase.Get("$")+GaltaRio.ToolBox.Misc.DigitGroup3(a_lAmount.ToString()) );

            IMessageBoxUI t_dialog = Instance.m_messageBoxUI as IMessageBoxUI;

			t_dialog.TitleImage = Instance.m_referralDialogData.TitleImage;
			t_dialog.Title = t_sTitle;
			t_dialog.Message = t_sMain;
		
			Instance.m_facebookButtonObject.SetActive(a_bShowFacebookInvite);
			Instance.m_whatsAppButtonObject.SetActive(a_bShowWhatsAppInvite);

			// With neither social button shown, the remaining button reads "invite"; otherwise it
			// reads "other".
			if(a_bShowFacebookInvite == false && a_bShowWhatsAppInvite == false){
				Instance.m_otherInviteButtonText.Text = LocalizationBase.Get("invite");
			}else{
				Instance.m_otherInviteButtonText.Text = LocalizationBase.Get("other");
			}	
            // Passing true finds the transition component even when its object is inactive, so the
            // dialog can slide in from a hidden state.
            Instance.m_messageBoxUI.gameObject.GetComponentInChildren<EntryExitEffectExecuterAuto>(true).SlideIn();
			
			Instance.Callback = a_callback;	
		}
		
		private System.Action<char> Callback{
			get;set;
		}
		
		/// <summary>
		/// The button's string argument identifies the choice, and only its first character reaches
		/// the callback. The dialog slides out before the callback runs.
		/// </summary>
		public void OnShareButtonClicked(string a_char)
		{
			SoundManager.Instance.Play("click");

            Instance.m_messageBoxUI.gameObject.GetComponentInChildren<EntryExitEffectExecuterAuto>(true).SlideOut();

			if(Callback != null)
				Callback(a_char[0]);
		}
		
		
		[Serializable]
		private class SocialCenterDialogData
		{
			public Sprite	TitleImage;
			public string	TitleTextKey = string.Empty;
			public string	MainTextKey = string.Empty;
			public string	AwesomeButtonTextKey;
		}
        internal static void ShowSocialCenterDialogUI()
        {
            // ShowOK receives keys, and the returned dialog then gets the configured title image,
            // which ShowOK itself does not set.
            IMessageBoxUI t_dialog = MessageBox.ShowOK(Instance.m_socialCenterMessageDialogData.TitleTextKey, 
			    Instance.m_socialCenterMessageDialogData.MainTextKey, 
			    Instance.m_socialCenterMessageDialogData.AwesomeButtonTextKey);
		
		    t_dialog.TitleImage = Instance.m_socialCenterMessageDialogData.TitleImage;
        }

	
		[SerializeField] private SocialCenterDialogData m_socialCenterMessageDialogData;

        //=====================================================================================
		// SeeVideoScreen
		//=====================================================================================
		[SerializeField]
		SeeVideoScreen m_SeeVideoScreen;
        /// <summary>
        /// The callback is assigned before Show, so it is in place for any interaction once the
        /// screen appears.
        /// </summary>
        internal void ShowSeeVideoScreen (Action<bool> a_Action)
        {
			m_SeeVideoScreen.OnInteracted = a_Action;
            m_SeeVideoScreen.Show ();
        }
		
        internal void setWatchVideoReward (long a_Chips)
        {
			m_SeeVideoScreen.setReward(a_Chips);
            
        }
		
		//=====================================================================================
		// Welcome Screen
		//=====================================================================================
		[SerializeField] WelcomeScreen m_WelcomeScreen;
		/// <summary>
		/// The order is callback, then setUpScreen, then Show, so the screen is prepared before it
		/// becomes visible.
		/// </summary>
		internal void SetUpNShowWelcomeScreen (Action<string,string> a_Action)
		{
			m_WelcomeScreen.OnInteracted = a_Action;
			m_WelcomeScreen.setUpScreen();
			m_WelcomeScreen.Show();
		}

        /// <summary>
        /// A static entry point for callers without a reference, relying on Instance having been
        /// set in Awake.
        /// </summary>
        public static void ShowWelcomeScreen (Action<string,string> a_Action)
        {
            Instance.SetUpNShowWelcomeScreen(a_Action);
        }
		
       
		//=====================================================================================
		// MessageBox.ShowNetworkError
		//=====================================================================================
	
		public static void ShowNetworkError(Action a_Callback = null)
		{
			// All four arguments are localization keys or a callback; the optional callback is
			// handed to ShowOK unchanged.
			MessageBox.ShowOK("msg_heading_error", "msg_network_error", "msg_btn_ok", a_Callback);
		}


		//=====================================================================================
		// MessageBox.ShowInsufficientFundsToJoinTableMessage
		//=====================================================================================

		public static void ShowInsufficientFundsToJoinTableMessage()
		{
			// Declared before assignment so the button delegates can capture it. They run only on
			// a click, after Show has returned and t_msg holds the dialog.
			IMessageBoxUI t_msg = null;
			// Three buttons: buy chips opens the IAP screen, free chips tries the video offer, and
			// cancel only closes. Each one disposes the dialog itself.
			t_msg = MessageBox.Show("insuff_funds_get_more_chips_title",
				"insuff_funds_get_more_chips_msg",
				string.Empty,
				null,
				true,
                new MessageBox.ButtonArgs("insuff_funds_get_more_chips_buychips", delegate () 
                {
                    StateMainMenu.ShowIAPScreen();
                    t_msg.Dispose();
                }),
                new MessageBox.ButtonArgs("insuff_funds_get_more_chips_freechips", delegate ()
                {
                    // Passing false means the "no video available" message appears if no reward
                    // video can be offered.
                    MessageBoxPresets.ShowGetFreeChipMessageIfAvilable(false);
                    t_msg.Dispose();
                }),
                new MessageBox.ButtonArgs("msg_btn_cancel", delegate () 
                {
                    t_msg.Dispose();
                }));
		}

        /// <summary>
        /// If the rewarded video is available, its reward amount is written to the screen before it
        /// is shown. Otherwise an OK message appears unless the caller suppresses it.
        /// </summary>
        public static void ShowGetFreeChipMessageIfAvilable (bool a_bSuppressNoVideoAvailableWarning = false)
        {
            bool t_bAvailable = AdColonyManager.Instance.isV4VCAvailable();
            if(t_bAvailable){
                Instance.setWatchVideoReward(AdColonyManager.Instance.getV4VCRewardAmount());
                Instance.ShowSeeVideoScreen((bool a_bAction) =>
				{
					// The video plays only when the screen reports true.
					if(a_bAction){
						AdColonyManager.Instance.playV4VCVideo();
					}
				});
                
        	}else if(!a_bSuppressNoVideoAvailableWarning){
                MessageBox.ShowOK("v4vc_ads_ttl", "v4vc_ads_not_avlbl_msg", "msg_btn_ok"); 
		    }
        }
		
		//Dialog Buttons
		[Serializable]
		public class ButtonData
		{
			/// <summary>
			/// Defaults of an empty key and a white colour apply to any entry left unset in the
			/// inspector.
			/// </summary>
			public string	TextKey = string.Empty;
			public Sprite	Icon;
			public Color	Color = Color.white;
		}
		
		[SerializeField] public ButtonData FacebookButtonData;

		/// <summary>
		/// Scene references that Awake copies into each screen's static Instance.
		/// </summary>
		[SerializeField] private BonusScreen m_BonusScreen;
		[SerializeField] private DailyBonusDialog m_DailyBonusDialog;
		[SerializeField] private WaitingScreen m_WaitingScreen;
	}
}
