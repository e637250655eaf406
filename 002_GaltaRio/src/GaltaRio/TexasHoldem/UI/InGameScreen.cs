/*
 * Acts as the in-game poker screen's view layer. It turns UI button and slot presses into calls on
 * three multicast events, each carrying an enum value or slot, and game logic subscribes to them
 * through the IInGameUI SetCallback_ methods. Commands and queries from the game, such as enabling
 * buttons, chat, sounds and raise text, go to the InGameUIConnector held in the bearer's Connector
 * property. That connector must be assigned before any forwarding member runs. Start disables four
 * betting buttons so they stay inactive until the game turns them on.
 */
namespace GaltaRio.TexasHoldem.UI
{
	using UnityEngine;
	using UnityEngine.UI;
	using System;


    /// <summary>
    /// Handles all UI related to the main game such as converted buttons and sound.
    /// </summary>
    internal class InGameScreen : FullScreenElement, UIConnectorBase<InGameScreen>.ConnectorBearer, IUIImplementor, IInGameUI
	{
		#region Constructors
		public InGameScreen()
		{
		}
		#endregion

		#region Private Fields
		/// <summary>
		/// Multicast subscribers for slot presses. Callbacks are only ever added, never removed, so
		/// registering the same delegate twice makes it run twice per press.
		/// </summary>
		event Action<IUISlot> m_onSlotPressed;
		/// <summary>
		/// Subscribers for the non-betting buttons. Every handler raises this one event with its
		/// own enum value, so a subscriber tells the buttons apart by the argument.
		/// </summary>
		event Action<EInGameUIButtons> m_buttonCallbacks;
		/// <summary>
		/// Subscribers for the betting buttons, raised in the same way as the non-betting
		/// callbacks, with an EInGameUIActionButtons value.
		/// </summary>
		event Action<EInGameUIActionButtons> m_actionButtonCallbacks;
        #endregion

        #region Properties

		/// <summary>
		/// Casts the explicitly implemented bearer property to the concrete connector type. A
		/// connector of another type throws InvalidCastException here. An unassigned one passes
		/// through as null, and the following member access throws NullReferenceException.
		/// </summary>
		private InGameUIConnector Connector
		{
			get { return (InGameUIConnector)((UIConnectorBase<InGameScreen>.ConnectorBearer)this).Connector; }
		}

		#endregion

        #region Event Handlers
        /// <summary>
        /// The null check covers the case where nothing has subscribed, because invoking a null
        /// event throws. For example, pressing the chat button delivers EInGameUIButtons.Chat to
        /// every subscriber.
        /// </summary>
        internal void OnBuyChipsButtonPressed()
        {
            if (m_buttonCallbacks != null) { m_buttonCallbacks(EInGameUIButtons.BuyChips); }
        }
        internal void OnChatButtonPreseed()
        {
            if (m_buttonCallbacks != null) { m_buttonCallbacks(EInGameUIButtons.Chat); }
        }
        internal void OnSocialButtonPreseed()
        {
            if (m_buttonCallbacks != null) { m_buttonCallbacks(EInGameUIButtons.Social); }
        }
        internal void OnBackButtonPreseed()
        {
            if (m_buttonCallbacks != null) { m_buttonCallbacks(EInGameUIButtons.Back); }
        }
        internal void OnShowInviteButtonPreseed()
        {
            if(m_buttonCallbacks != null) { m_buttonCallbacks(EInGameUIButtons.ShowInvite); }
        }
        internal void OnInviteOnInviteScreenButtonPreseed()
        {
            if (m_buttonCallbacks != null) { m_buttonCallbacks(EInGameUIButtons.Invite); }
        }
        internal void OnTipButtonPreseed()
        {
            if(m_buttonCallbacks != null) { m_buttonCallbacks(EInGameUIButtons.Tip); }
        }
        internal void OnTableInfoButtonPreseed()
        {
            if (m_buttonCallbacks != null) { m_buttonCallbacks(EInGameUIButtons.TableInfo); }
        }

        /// <summary>
        /// Action handlers follow the same pattern. Raise-all-in sends RaiseAllIn, which is a
        /// separate value from AllIn, so subscribers need to handle both.
        /// </summary>
        internal void OnActionCheckButtonPreseed()
		{
            if (m_actionButtonCallbacks != null) { m_actionButtonCallbacks(EInGameUIActionButtons.Check); }
		}
		internal void OnActionFoldButtonPreseed()
		{
            if (m_actionButtonCallbacks != null) { m_actionButtonCallbacks(EInGameUIActionButtons.Fold); }
		}
		internal void OnActionCallButtonPreseed()
		{
            if (m_actionButtonCallbacks != null) { m_actionButtonCallbacks(EInGameUIActionButtons.Call); }
		}
		internal void OnActionRaiseButtonPreseed()
		{
            if (m_actionButtonCallbacks != null) { m_actionButtonCallbacks(EInGameUIActionButtons.Raise); }
		}
		internal void OnActionAllInButtonPreseed()
		{
            if (m_actionButtonCallbacks != null) { m_actionButtonCallbacks(EInGameUIActionButtons.AllIn); }
		}
		internal void OnActionRaiseAllInButtonPreseed()
		{
            if (m_actionButtonCallbacks != null) { m_actionButtonCallbacks(EInGameUIActionButtons.RaiseAllIn); }
        }


        /// <summary>
        /// Passes the pressed slot through unchanged. With no subscriber, the press is dropped
        /// without effect.
        /// </summary>
        internal void OnSlotPreseed(IUISlot a_Slot)
        {
            if(m_onSlotPressed != null)
            {
                m_onSlotPressed(a_Slot);
            }
        }

        /// <summary>
        /// Uses += rather than assignment, so earlier subscribers keep receiving slot presses.
        /// </summary>
        void IInGameUI.SetCallback_OnSlotPressed(Action<IUISlot> a_callback)
        {
            m_onSlotPressed += a_callback;
        }

        void IInGameUI.SetCallback_OnSlotGiftPressed(Action<IUISlot> a_callback)
        {
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Adds to the existing subscribers instead of replacing them, as the slot callback does.
        /// </summary>
        void IInGameUI.SetCallback_OnButtonPressed(Action<EInGameUIButtons> a_callback)
		{
			m_buttonCallbacks += a_callback;
		}

		void IInGameUI.SetCallback_OnActionButtonPressed(Action<EInGameUIActionButtons> a_callback)
		{
			m_actionButtonCallbacks += a_callback;
		}
        #endregion 
		#region IUIImplementor members --- Public Methods
		/// <summary>
		/// Because the interface member is implemented explicitly, this.Show() cannot bind back to
		/// it. It resolves to the class's ordinary Show, so there is no recursion.
		/// </summary>
		void IUIImplementor.Show()
		{
			this.Show();
		}
		#endregion

		#region IUIImplementor members --- Protected Methods
		void IUIImplementor.Hide()
		{
			this.Hide();
		}
		#endregion

		#region ConnectorBearer members
		/// <summary>
		/// Storage for the connector. Every Connector and UIConnector access reads this value, so
		/// it must be set before the screen is used.
		/// </summary>
		UIConnectorBase<InGameScreen> UIConnectorBase<InGameScreen>.ConnectorBearer.Connector { get; set; }
		#endregion

		#region IInGameUI members --- Properties
		IUITable IInGameUI.Table { get { return this.Connector.Table; } }

		IUITableInfo IInGameUI.TableInfo { get { return this.Connector.TableInfo; } }

		IUIInvitePanel IInGameUI.InvitePanel { get { return this.Connector.InvitePanel; } }

		IUIProfilePanel IInGameUI.ProfilePanel { get { return this.Connector.ProfilePanel; } }
		#endregion

		#region IInGameUI members --- Methods
		/// <summary>
		/// Most cases toggle the connector button's Activated flag. Social instead switches its
		/// whole GameObject on or off, so disabling it also removes it from view. Tip and any value
		/// without a case change nothing.
		/// </summary>
		void IInGameUI.SetButtonEnability(EInGameUIButtons a_button, bool a_bEnabled)
		{
            switch (a_button)
            {
                case EInGameUIButtons.Back:
                    this.Connector.BackButton.Activated = a_bEnabled;
                    break;
                case EInGameUIButtons.BuyChips:
                    this.Connector.BuyChipsButton.Activated = a_bEnabled;
                    break;
                case EInGameUIButtons.Chat:
                    this.Connector.ChatButton.Activated = a_bEnabled;
                    break;
                case EInGameUIButtons.Social:
                    this.Connector.SocialButton.gameObject.SetActive(a_bEnabled);
                    break;
                case EInGameUIButtons.Tip:
                    break;
                default: break;
            }
        }

		/// <summary>
		/// Raise goes through the connector's RaiseButtonEnability property rather than a button's
		/// Activated flag, so the connector decides what enabling raise touches. Values without a
		/// case change nothing.
		/// </summary>
		void IInGameUI.SetActionButtonEnability(EInGameUIActionButtons a_button, bool a_bEnabled)
		{
			switch (a_button)
			{
				case EInGameUIActionButtons.Check:
					this.Connector.CheckButton.Activated = a_bEnabled;
					break;
                
				case EInGameUIActionButtons.Fold:
					this.Connector.FoldButton.Activated = a_bEnabled;
					break;
				case EInGameUIActionButtons.Call:
					this.Connector.CallButton.Activated = a_bEnabled;
					break;

				case EInGameUIActionButtons.Raise:
                    this.Connector.RaiseButtonEnability = a_bEnabled;
					break;
				case EInGameUIActionButtons.AllIn:
					this.Connector.AllInButton.Activated = a_bEnabled;    
					break;
				case EInGameUIActionButtons.RaiseAllIn:
					this.Connector.RaiseAllInButton.Activated = a_bEnabled;
					break;
				default: break;
			}
		}

		/// <summary>
		/// Each case maps true to the button's Show and false to its Hide. This works independently
		/// of SetActionButtonEnability, and enum values without a case are ignored.
		/// </summary>
		void IInGameUI.SetActionButtonVisibility(EInGameUIActionButtons a_button, bool a_bVisible)
		{
			switch (a_button)
			{
				case EInGameUIActionButtons.Check:
                    if (a_bVisible)
                    {
                        this.Connector.CheckButton.Show();
                    }
                    else
                    {
                        this.Connector.CheckButton.Hide();
                    }
                    break;
				case EInGameUIActionButtons.Fold:
                    if (a_bVisible)
                    {
                        this.Connector.FoldButton.Show();
                    }
                    else
                    {
                        this.Connector.FoldButton.Hide();
                    }
                    break;
				case EInGameUIActionButtons.Call:
                    if (a_bVisible)
                    {
                        this.Connector.CallButton.Show();
                    }
                    else
                    {
                        this.Connector.CallButton.Hide();
                    }
                    break;
				case EInGameUIActionButtons.Raise:
                    if (a_bVisible)
                    {
                        this.Connector.RaiseButton.Show();
                    }
                    else
                    {
                        this.Connector.RaiseButton.Hide();
                    }
                    break;
				
                case EInGameUIActionButtons.AllIn:
                    if (a_bVisible)
                    {
                        this.Connector.AllInButton.Show();
                    }
                    else
                    {
                        this.Connector.AllInButton.Hide();
                    }
                    break;
				
                case EInGameUIActionButtons.RaiseAllIn:
                    if (a_bVisible)
                    {
                        this.Connector.RaiseAllInButton.Show();
                    }
                    else
                    {
                        this.Connector.RaiseAllInButton.Hide();
                    }
                    break;
				default: break;
			}
		}

		/// <summary>
		/// Delegates to the base overload with the fixed group name "global".
		/// </summary>
		void IUIImplementor.ShowExclusive()
		{
			base.ShowExclusive("global");
		}

		/// <summary>
		/// Read from the connector on every access; nothing is cached on the screen.
		/// </summary>
		int IInGameUI.SelectedRaiseIndex { get { return this.UIConnector.SelectedRaiseIndex; } }

		/// <summary>
		/// Forwards the raise slider's division count, labels and maximum raise unchanged to the
		/// connector.
		/// </summary>
		void IInGameUI.SetRaiseIndexText(int a_iDivisions, string[] a_texts, long a_lMaxRaiseValue)
		{
			this.UIConnector.SetRaiseIndexText(a_iDivisions, a_texts, a_lMaxRaiseValue);
		}

		void IInGameUI.PlaySound(string a_strAudioClipName)
		{
			this.UIConnector.PlaySound(a_strAudioClipName);
		}

		void IInGameUI.OnDealerSpeaks(string a_strText, float a_fDuration)
		{
			this.Connector.OnDealerSpeaks(a_strText, a_fDuration);
		}

		string IInGameUI.PlayerLevelText { set{ this.UIConnector.PlayerLevelText = value; } }

		float IInGameUI.PlayerLevelSlider { set{ this.UIConnector.PlayerLevelSlider = value; } }

		void IInGameUI.OnLevelUpdated(string a_strUpperText, string a_strLowerText, float a_fDuration)
		{
			this.UIConnector.OnLevelUpdated(a_strUpperText, a_strLowerText, a_fDuration);
		}
        #endregion

        /// <summary>
        /// Base setup runs first. Then Fold, Call, Raise and Check are disabled so the player
        /// cannot act before the game enables them. AllIn and RaiseAllIn keep whatever state they
        /// already had.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            ((IInGameUI)this).SetActionButtonEnability(EInGameUIActionButtons.Fold, false);
            ((IInGameUI)this).SetActionButtonEnability(EInGameUIActionButtons.Call, false);
            ((IInGameUI)this).SetActionButtonEnability(EInGameUIActionButtons.Raise, false);
            ((IInGameUI)this).SetActionButtonEnability(EInGameUIActionButtons.Check, false);
        }

        /// <summary>
        /// Second name for Connector; both go through the same cast and null behaviour.
        /// </summary>
        private InGameUIConnector UIConnector
		{
			get { return this.Connector; }
		} 

        #region Chat

        /// <summary>
        /// The setter assigns rather than adds, so setting a new callback replaces the one the
        /// connector held before.
        /// </summary>
        Action<string> IInGameUI.ChatButtonCallback
        {
            get
            {
                return UIConnector.ChatPresetButtonCallback;
            }
            set
            {
                UIConnector.ChatPresetButtonCallback = value;
            }
        }

        /// <summary>
        /// Also stored on the connector by assignment, so only the last callback set is kept.
        /// </summary>
        Action<string> IInGameUI.ChatCustomSendButtonCallback
        {
            get
            {
                return UIConnector.ChatCustomSendButtonCallback;
            }
            set
            {
                UIConnector.ChatCustomSendButtonCallback = value;
            }
        }

        void IInGameUI.ShowChatPresets()
        {
            UIConnector.ShowChatPresets();
        }

        bool IInGameUI.IsShowingChatPresets()
        {
            return UIConnector.IsShowingChatPresets();
        }

        void IInGameUI.ShowChatScreen(bool a_bShowFalg)
        {
            UIConnector.ShowChatScreen(a_bShowFalg);
        }

        /// <summary>
        /// With params, callers can pass entries one by one or as an array. Either way the array is
        /// forwarded as is.
        /// </summary>
        void IInGameUI.AddChatButtons(bool a_bLocalize, params ChatEntry[] chatEntries)
        {
            UIConnector.AddChatButtons(a_bLocalize, chatEntries);
        }

        void IInGameUI.AddChatEntry(string a_imageURL, string a_Text)
        {
            UIConnector.AddChatEntry(a_imageURL, a_Text);
        }

        void IInGameUI.AddGameActionEntry(string a_imageURL, string a_Text)
        {
            UIConnector.AddGameActionEntry(a_imageURL, a_Text);
        }

        void IInGameUI.ClearChatEntries()
        {
            UIConnector.ClearChatEntries();
        }
        #endregion

        /// <summary>
        /// The button-label properties read and write the connector's buttons directly on each
        /// access, with no local copy.
        /// </summary>
        public string RaiseAllInButtonText
        {
            get { return UIConnector.RaiseAllInButton.Text; }
            set { UIConnector.RaiseAllInButton.Text = value; }
        }

        /// <summary>
        /// The title is a separate label object from the raise-all-in button's own text, so each
        /// must be set on its own.
        /// </summary>
        public string RaiseAllInButtonTitle
        {
            get { return UIConnector.RaiseAllInButtonTitle.Text; }
            set { UIConnector.RaiseAllInButtonTitle.Text = value; }
        }

        public string CallButtonText
        {
            get { return UIConnector.CallButton.Text; }
            set { UIConnector.CallButton.Text = value; }
        }

        public string AllInButtonText
        {
            get { return UIConnector.AllInButton.Text; }
            set { UIConnector.AllInButton.Text = value; }
        }

        #region Preselect

        /// <summary>
        /// Calling with no arguments passes an empty array to the connector.
        /// </summary>
        public void HidePreselectButtons(params EPreSelectUIActions[] a_buttons)
        {
            Connector.HidePreselectButtons(a_buttons);
        }

        public void ShowPreselectButtons(params EPreSelectUIActions[] a_buttons)
        {
            Connector.ShowPreselectButtons(a_buttons);
        }

        /// <summary>
        /// Outside code can read the preselection, but only this class can write it through this
        /// property.
        /// </summary>
        public EPreSelectUIActions PreselectedUI
        {
            get { return Connector.PreselectedUI; }
            private set { Connector.PreselectedUI = value; }
        }

        /// <summary>
        /// Pass-through to the connector. Assigning replaces the previously stored action.
        /// </summary>
        public Action OnPreselectedCallActionCallback
        {
            get
            {
                return Connector.OnPreselectedCallActionCallback;
            }

            set
            {
                Connector.OnPreselectedCallActionCallback = value;
            }
        }

        /// <summary>
        /// Returns string.Empty when no provider is set. For example, with a provider i =&gt; (i *
        /// 100).ToString(), index 3 returns "300".
        /// </summary>
        internal string GetSelectedTextValueForIndex(int a_iSliderIndex)
        {
            if (GetSelectionTextByIndex != null)
            {
                return GetSelectionTextByIndex(a_iSliderIndex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Provider for the text at a raise slider index. It is assigned from outside and read by
        /// GetSelectedTextValueForIndex.
        /// </summary>
        public Func<int, string> GetSelectionTextByIndex
        { get; set; }
        #endregion
    }
}
