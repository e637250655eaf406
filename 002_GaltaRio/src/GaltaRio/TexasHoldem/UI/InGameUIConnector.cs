/*
 * Connects the in-game screen's widgets to a Target: each press handler forwards to Target, and
 * the properties expose the widgets so the target can drive them. Awake fills the shared
 * UICard.CardSprites table with the ace and face-card sprites for the four suits, saves the
 * level-up popup's start position and initializes the table. OnInited attaches the six preselect
 * toggles to one handler that keeps a single PreselectedUI value, which HidePreselectButtons
 * resets when it hides the selected toggle. The chat, dealer, raise-value and level-up helpers
 * each delegate to one serialized component.
 */
using UnityEngine;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.UI;
using CardUtils = GaltaRio.ToolBox.CardUtils;
using DG.Tweening;
using System;
using System.Collections.Generic;
using FlatBuffers;
using BestHTTP;
using UnityEngine.UI;
using System.Collections;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Pairs a button ID with its display text; AddChatButtons passes both to
    /// ChatPanel.AddChatButton together with the localize flag.
    /// </summary>
    public struct ChatEntry
    {
        public string ID;
        public string Text;
        public ChatEntry(string a_ID, string a_Text)
        {
            ID = a_ID;
            Text = a_Text;
        }
    }

    /// <summary>
    /// Overrides OnShow and OnHide with empty bodies, so showing or hiding it adds no work of its
    /// own.
    /// </summary>
    public class BlankEelement : UIElement
    {
        override protected void OnShow()
        {
            
        }

        override protected void OnHide()
        {
            
        }
    }

    /// <summary>
    /// Each press handler checks Target for null first, so a press that arrives while no target is
    /// assigned is dropped.
    /// </summary>
    class InGameUIConnector : UIConnectorBase<InGameScreen>
    {

        [SerializeField] UITable m_table = null;
        internal UITable Table { get { return m_table; } set { m_table = value; } }

        [SerializeField] UITableInfo m_tableInfo = null;
        internal UITableInfo TableInfo { get { return m_tableInfo; } set { m_tableInfo = value; } }


        [SerializeField] UIInvitePanel m_invitePanel = null;
        internal UIInvitePanel InvitePanel { get { return m_invitePanel; } set { m_invitePanel = value; } }

        [SerializeField] UIProfilePanel m_profilePanel = null;
        internal UIProfilePanel ProfilePanel { get { return m_profilePanel; } set { m_profilePanel = value; } }

        [SerializeField] THButton m_backButton = null;
        internal THButton BackButton { get { return m_backButton; } private set { m_backButton = value; } }

        [SerializeField] THButton m_buyChipsButton = null;
        internal THButton BuyChipsButton { get { return m_buyChipsButton; } private set { m_buyChipsButton = value; } }

        [SerializeField] THButton m_chatButton = null;
        internal THButton ChatButton { get { return m_chatButton; } private set { m_chatButton = value; } }

        [SerializeField] THButton m_socialButton = null;
        internal THButton SocialButton { get { return m_socialButton; } private set { m_socialButton = value; } }

        //CARDS
        [SerializeField] Sprite m_spadeA;
        [SerializeField] Sprite m_spadeK;
        [SerializeField] Sprite m_spadeQ;
        [SerializeField] Sprite m_spadeJ;
        [SerializeField] Sprite m_heartA;
        [SerializeField] Sprite m_heartK;
        [SerializeField] Sprite m_heartQ;
        [SerializeField] Sprite m_heartJ;
        [SerializeField] Sprite m_diamondA;
        [SerializeField] Sprite m_diamondK;
        [SerializeField] Sprite m_diamondQ;
        [SerializeField] Sprite m_diamondJ;
        [SerializeField] Sprite m_clubA;
        [SerializeField] Sprite m_clubK;
        [SerializeField] Sprite m_clubQ;
        [SerializeField] Sprite m_clubJ;

        [SerializeField] THButton m_tipButton = null;
        internal THButton TipButton { get { return m_tipButton; } private set { m_tipButton = value; } }

        /// <summary>
        /// Replaces each suit's inner dictionary in the static UICard.CardSprites map with a new
        /// one that holds only ACE, KING, QUEEN and JACK, so any values an earlier writer stored
        /// for that suit are lost. An unassigned inspector field stores a null sprite.
        /// </summary>
        private void Awake()
        {
            //CARDS
            //SPADE
            UICard.CardSprites[CardUtils.eCardSuit.SPADE] = new Dictionary<CardUtils.eCardValue, Sprite>();
            UICard.CardSprites[CardUtils.eCardSuit.SPADE][CardUtils.eCardValue.ACE] = m_spadeA;
            UICard.CardSprites[CardUtils.eCardSuit.SPADE][CardUtils.eCardValue.KING] = m_spadeK;
            UICard.CardSprites[CardUtils.eCardSuit.SPADE][CardUtils.eCardValue.QUEEN] = m_spadeQ;
            UICard.CardSprites[CardUtils.eCardSuit.SPADE][CardUtils.eCardValue.JACK] = m_spadeJ;
            //HEART
            UICard.CardSprites[CardUtils.eCardSuit.HEART] = new Dictionary<CardUtils.eCardValue, Sprite>();
            UICard.CardSprites[CardUtils.eCardSuit.HEART][CardUtils.eCardValue.ACE] = m_heartA;
            UICard.CardSprites[CardUtils.eCardSuit.HEART][CardUtils.eCardValue.KING] = m_heartK;
            UICard.CardSprites[CardUtils.eCardSuit.HEART][CardUtils.eCardValue.QUEEN] = m_heartQ;
            UICard.CardSprites[CardUtils.eCardSuit.HEART][CardUtils.eCardValue.JACK] = m_heartJ;
            //DIAMOND
            UICard.CardSprites[CardUtils.eCardSuit.DIAMOND] = new Dictionary<CardUtils.eCardValue, Sprite>();
            UICard.CardSprites[CardUtils.eCardSuit.DIAMOND][CardUtils.eCardValue.ACE] = m_diamondA;
            UICard.CardSprites[CardUtils.eCardSuit.DIAMOND][CardUtils.eCardValue.KING] = m_diamondK;
            UICard.CardSprites[CardUtils.eCardSuit.DIAMOND][CardUtils.eCardValue.QUEEN] = m_diamondQ;
            UICard.CardSprites[CardUtils.eCardSuit.DIAMOND][CardUtils.eCardValue.JACK] = m_diamondJ;
            //CLUB
            UICard.CardSprites[CardUtils.eCardSuit.CLUB] = new Dictionary<CardUtils.eCardValue, Sprite>();
            UICard.CardSprites[CardUtils.eCardSuit.CLUB][CardUtils.eCardValue.ACE] = m_clubA;
            UICard.CardSprites[CardUtils.eCardSuit.CLUB][CardUtils.eCardValue.KING] = m_clubK;
            UICard.CardSprites[CardUtils.eCardSuit.CLUB][CardUtils.eCardValue.QUEEN] = m_clubQ;
            UICard.CardSprites[CardUtils.eCardSuit.CLUB][CardUtils.eCardValue.JACK] = m_clubJ;

            // OnLevelUpdated snaps the popup back to this saved position before each tween, so
            // repeated level-ups start from the same spot instead of from wherever the last tween
            // stopped.
            m_GameObjectLevelUpdatedLocalPos = m_GameObjectLevelUpdated.transform.localPosition;

            // Makes RaiseAllInButton the same THButton as AllInButton, replacing whatever was
            // assigned to m_RaiseAllInButton in the inspector.
            RaiseAllInButton = AllInButton;

            m_table.Init();
            m_tipButton.Hide();
        }

        public void OnBuyChipsButtonPreseed()
        {
            if (Target != null)
                Target.OnBuyChipsButtonPressed();
        }

        public void OnChatButtonPreseed()
        {
            if (Target != null)
                Target.OnChatButtonPreseed();
        }

        public void OnSocialButtonPreseed()
        {
            if (Target != null)
                Target.OnSocialButtonPreseed();
        }

        public void OnBackButtonPreseed()
        {
            if (Target != null)
                Target.OnBackButtonPreseed();
        }

        public void OnShowInviteButtonPreseed()
        {
            if (Target != null)
                Target.OnShowInviteButtonPreseed();
        }

        public void OnInviteOnInviteScreenButtonPreseed()
        {
            if (Target != null)
                Target.OnInviteOnInviteScreenButtonPreseed();
        }

        /// <summary>
        /// When Target is set, the tip is forwarded, the tip button is hidden, and ShowTipButton is
        /// queued to run 5 seconds later.
        /// </summary>
        public void OnTipButtonButtonPressed()
        {
            if (Target != null)
            {
                Target.OnTipButtonPreseed();
                m_tipButton.Hide();
                // Invoke looks the method up by this string, so renaming ShowTipButton breaks the
                // call without a compile error.
                Invoke("ShowTipButton", 5f);
            }
        }
        void ShowTipButton()
        {
        }

        public void OnTableInfoButtonButtonPressed()
        {
            if (Target != null)
                Target.OnTableInfoButtonPreseed();
        }

        [SerializeField] THButton m_CheckButton = null;
        internal THButton CheckButton { get { return m_CheckButton; } private set { m_CheckButton = value; } }

        [SerializeField] THButton m_FoldButton = null;
        internal THButton FoldButton { get { return m_FoldButton; } private set { m_FoldButton = value; } }

        [SerializeField] THButton m_CallButton = null;
        internal THButton CallButton { get { return m_CallButton; } private set { m_CallButton = value; } }

        [SerializeField] THButton m_RaiseButton = null;
        internal THButton RaiseButton { get { return m_RaiseButton; } private set { m_RaiseButton = value; } }

        [SerializeField] THButton m_AllInButton = null;
        internal THButton AllInButton { get { return m_AllInButton; } private set { m_AllInButton = value; } }

        [SerializeField] THButton m_RaiseAllInButton = null;
        internal THButton RaiseAllInButton { get { return m_RaiseAllInButton; } private set { m_RaiseAllInButton = value; } }
        [SerializeField] UILabel m_RaiseAllInButtonTitle;
        internal UILabel RaiseAllInButtonTitle { get { return m_RaiseAllInButtonTitle; } private set { m_RaiseAllInButtonTitle = value; } }

        public void OnActionCheckButtonPreseed()
        {
            if (Target != null)
                Target.OnActionCheckButtonPreseed();
        }

        public void OnActionFoldButtonPreseed()
        {
            if (Target != null)
                Target.OnActionFoldButtonPreseed();
        }

        public void OnActionCallButtonPreseed()
        {
            if (Target != null)
                Target.OnActionCallButtonPreseed();
        }

        public void OnActionRaiseButtonPreseed()
        {
            if (Target != null)
                Target.OnActionRaiseButtonPreseed();
        }

        public void OnActionAllInButtonPressed()
        {
            if (Target != null)
                Target.OnActionAllInButtonPreseed();
        }

        public void OnSlotPreseed(UISlot a_Slot)
        {
            if (Target != null)
                Target.OnSlotPreseed(a_Slot);
        }

        [SerializeField] RaiseValueAssigner m_raiseValueAssigner;

        /// <summary>
        /// Reads straight from m_raiseValueAssigner, so it throws if that field is unassigned.
        /// </summary>
        public int SelectedRaiseIndex
        {
            get { return m_raiseValueAssigner.SelectedRaiseIndex; }
        }

        /// <summary>
        /// Note the order change: the assigner takes the division count, then the maximum raise
        /// value, then the texts.
        /// </summary>
        internal void SetRaiseIndexText(int a_iDivisions, string[] a_texts, long a_lMaxRaiseValue)
        {
            m_raiseValueAssigner.AssignRaiseStrings(a_iDivisions, a_lMaxRaiseValue, a_texts);
        }

        /// <summary>
        /// The AudioClipPlayer on this object is tried first, and SoundManager is used only when
        /// its Play returns false. If this object has no AudioClipPlayer, nothing plays at all.
        /// </summary>
        public void PlaySound(string a_strAudioClipName)
        {
            var player = GetComponent<AudioClipPlayer>();
            if (player != null)
            {
                if (!player.Play(a_strAudioClipName))
                {
                    SoundManager.Instance.Play(a_strAudioClipName);
                }
            }
        }

        UIDealer m_dealer = null;
        /// <summary>
        /// Looked up lazily in this object and its children, then cached. If none is found, the
        /// field stays null, the search repeats on each access, and OnDealerSpeaks throws a
        /// NullReferenceException.
        /// </summary>
        UIDealer Dealer
        {
            get
            { 
                if (m_dealer == null)
                {
                    m_dealer = GetComponentInChildren<UIDealer>();
                }
                return m_dealer;
            }
        }
        internal void OnDealerSpeaks(string a_strText, float a_fDuration)
        {
            Dealer.Speak(a_strText, a_fDuration);
        }

        [SerializeField] UILabel m_PlayerLevelTextBox = null;
        public string PlayerLevelText
        {
            get { return m_PlayerLevelTextBox.Text; }
            set { m_PlayerLevelTextBox.Text = value; }
        }

        [SerializeField] Slider m_PlayerLevelSlider = null;
        public float PlayerLevelSlider
        {
            get { return m_PlayerLevelSlider.value; }
            set { m_PlayerLevelSlider.value = value; }
        }

        [SerializeField] GameObject m_GameObjectLevelUpdated = null;
        [SerializeField] UILabel m_LevelUpdatedUpperTextBox;
        [SerializeField] UILabel m_LevelUpdatedLowerTextBox;
        /// <summary>
        /// Holds Vector3.one until Awake overwrites it with the popup's real local position.
        /// </summary>
        Vector3 m_GameObjectLevelUpdatedLocalPos = Vector3.one;
        Coroutine m_disableLevelUpdatedCoroutine = null;
        /// <summary>
        /// Shows the popup at its saved position, tweens it with DOTween toward the level slider's
        /// local position over a_fDuration, and sets both labels. It then restarts the hide timer.
        /// For example, a second call 2s into a 3s display hides the popup 3s after that second
        /// call, not 1s later as the first timer would have done.
        /// </summary>
        internal void OnLevelUpdated(string a_strUpperText, string a_strLowerText, float a_fDuration = 3f)
        {
            m_GameObjectLevelUpdated.SetActive(true);
            m_GameObjectLevelUpdated.transform.localPosition = m_GameObjectLevelUpdatedLocalPos;
            m_GameObjectLevelUpdated.transform.DOLocalMove(m_PlayerLevelSlider.transform.localPosition, a_fDuration);
            m_LevelUpdatedUpperTextBox.Text = a_strUpperText;
            m_LevelUpdatedLowerTextBox.Text = a_strLowerText;
            if (m_disableLevelUpdatedCoroutine != null)
                StopCoroutine(m_disableLevelUpdatedCoroutine);
            m_disableLevelUpdatedCoroutine = StartCoroutine(DisableAfterTime(a_fDuration));
        }
        /// <summary>
        /// Deactivates the popup once the wait ends; OnLevelUpdated stops a running copy first, so
        /// only the newest timer hides it.
        /// </summary>
        IEnumerator DisableAfterTime(float a_fTime)
        {
            yield return new WaitForSeconds(a_fTime);
            m_GameObjectLevelUpdated.gameObject.SetActive(false);
        }

        [SerializeField] ChatPanel m_ChatPanel = null;
        internal void ShowChatPresets()
        {
            m_ChatPanel.ShowChatPresets();
        }
        internal bool IsShowingChatPresets()
        {
            return m_ChatPanel.IsShowingChatPresets();
        }
        /// <summary>
        /// When true, ShowAll runs before Show; when false, only Hide is called.
        /// </summary>
        internal void ShowChatScreen(bool a_bShowFalg)
        {
            if(a_bShowFalg)
            {
                m_ChatPanel.ShowAll();
                m_ChatPanel.Show();
            }
            else
                m_ChatPanel.Hide();
        }
        /// <summary>
        /// Both callbacks are stored on the ChatPanel itself, so setting them here replaces any
        /// handler already assigned there.
        /// </summary>
        internal Action<string> ChatPresetButtonCallback
        {
            get { return m_ChatPanel.OnChatPresetButtonClickedCallback; }
            set { m_ChatPanel.OnChatPresetButtonClickedCallback = value; }
        }
        internal Action<string> ChatCustomSendButtonCallback
        {
            get { return m_ChatPanel.OnCustomChatSendButtonClickedCallback; }
            set { m_ChatPanel.OnCustomChatSendButtonClickedCallback = value; }
        }
        internal void AddChatEntry(string a_imageURL, string a_Text)
        {
            m_ChatPanel.AddChatEntry(a_imageURL, a_Text);
        }
        internal void AddGameActionEntry(string a_imageURL, string a_Text)
        {
            m_ChatPanel.AddGameActionEntry(a_imageURL, a_Text);
        }
        internal void ClearChatEntries()
        {
            m_ChatPanel.ClearEntries();
        }
        /// <summary>
        /// Each entry becomes one button, in the order passed, all sharing the same localize flag;
        /// passing no entries adds nothing.
        /// </summary>
        internal void AddChatButtons(bool a_bLocalize, params ChatEntry[] chatEntries)
        {
            foreach(ChatEntry entry in chatEntries)
            {
                m_ChatPanel.AddChatButton(entry.ID, entry.Text, a_bLocalize);
            }
        }
        /// <summary>
        /// Turning raising off also hides the raise value selector. Turning it on does not show the
        /// selector again.
        /// </summary>
        public bool RaiseButtonEnability
        {
            get { return RaiseButton.Activated; }
            set
            {
                RaiseButton.Activated = value;
                if (!value)
                {
                    m_raiseValueAssigner.SetVisible(false);
                }
            }
        }

        /// <summary>
        /// The listeners are attached before the lookup dictionary is filled. Each call adds
        /// another set of listeners, and until this runs the dictionary is empty, so
        /// HidePreselectButtons and ShowPreselectButtons do nothing. The check key is spelled
        /// PreSelctCheck, as the enum member is.
        /// </summary>
        protected override void OnInited()
        {
            base.OnInited();
            PreSelectFold.onValueChanged.AddListener((a_value) => { OnPreselectButtonValueChanged(EPreSelectUIActions.PreSelectFold, a_value); });
            PreSelectCheck.onValueChanged.AddListener((a_value) => { OnPreselectButtonValueChanged(EPreSelectUIActions.PreSelctCheck, a_value); });
            PreSelectCheckFold.onValueChanged.AddListener((a_value) => { OnPreselectButtonValueChanged(EPreSelectUIActions.PreSelectCheckFold, a_value); });
            PreSelectCall.onValueChanged.AddListener((a_value) => { OnPreselectButtonValueChanged(EPreSelectUIActions.PreSelectCall, a_value); });
            PreSelectCallAny.onValueChanged.AddListener((a_value) => { OnPreselectButtonValueChanged(EPreSelectUIActions.PreSelectCallAny, a_value); });
            PreSelectAllIn.onValueChanged.AddListener((a_value) => { OnPreselectButtonValueChanged(EPreSelectUIActions.PreSelectAllIn, a_value); });

            m_dictPreSelectionUI[EPreSelectUIActions.PreSelctCheck] = PreSelectCheck;
            m_dictPreSelectionUI[EPreSelectUIActions.PreSelectAllIn] = PreSelectAllIn;
            m_dictPreSelectionUI[EPreSelectUIActions.PreSelectCall] = PreSelectCall;
            m_dictPreSelectionUI[EPreSelectUIActions.PreSelectCallAny] = PreSelectCallAny;
            m_dictPreSelectionUI[EPreSelectUIActions.PreSelectCheckFold] = PreSelectCheckFold;
            m_dictPreSelectionUI[EPreSelectUIActions.PreSelectFold] = PreSelectFold;
        }
        [SerializeField] Toggle PreSelectFold;
        [SerializeField] Toggle PreSelectCheckFold;
        [SerializeField] Toggle PreSelectCheck;
        [SerializeField] Toggle PreSelectCallAny;
        [SerializeField] Toggle PreSelectCall;
        [SerializeField] Toggle PreSelectAllIn;
        /// <summary>
        /// Maps each of the six preselect actions to its toggle. PreSelectAll and PreSelectNone are
        /// never keys.
        /// </summary>
        Dictionary<EPreSelectUIActions, Toggle> m_dictPreSelectionUI = new Dictionary<EPreSelectUIActions, Toggle>();
        /// <summary>
        /// Linear scan of the argument array; an empty array gives false.
        /// </summary>
        bool Exists(EPreSelectUIActions[] a_buttons, EPreSelectUIActions a_target)
        {
            return Array.Exists(a_buttons, (a_action) => { return a_action == a_target; });
        }
        /// <summary>
        /// Passing PreSelectAll hides all six toggles; otherwise only the listed ones are hidden. A
        /// hidden toggle is also switched off, and if it held the current selection, PreselectedUI
        /// goes back to PreSelectNone. For example, hiding PreSelectCall while Call is selected
        /// clears the selection and leaves the other five toggles untouched.
        /// </summary>
        public void HidePreselectButtons(params EPreSelectUIActions[] a_buttons)
        {
            bool bHidePreSelectAll = Exists(a_buttons, EPreSelectUIActions.PreSelectAll);

            foreach (var item in m_dictPreSelectionUI)
            {
                bool bFlagForHide = bHidePreSelectAll || Exists(a_buttons, item.Key);
                if(bFlagForHide)
                {
                    if(PreselectedUI == item.Key)
                        PreselectedUI = EPreSelectUIActions.PreSelectNone;

                    item.Value.gameObject.SetActive(false);
                    item.Value.isOn = false;
                }
            }
        }
        /// <summary>
        /// Only activates the listed toggles; their isOn state and PreselectedUI are left as they
        /// are. PreSelectAll has no special meaning here and, not being a key, shows nothing.
        /// </summary>
        public void ShowPreselectButtons(params EPreSelectUIActions[] a_buttons)
        {
            foreach (var item in m_dictPreSelectionUI)
            {
                bool bFlagForShow = Exists(a_buttons, item.Key);
                if (bFlagForShow)
                {
                    item.Value.gameObject.SetActive(true);
                }
            }
        }
        public EPreSelectUIActions PreselectedUI { get; internal set; }
        public Action OnPreselectedCallActionCallback { get; set; }
        /// <summary>
        /// Switching a toggle on makes it the selection, and only PreSelectCall (not
        /// PreSelectCallAny) also fires OnPreselectedCallActionCallback. Switching a toggle off
        /// clears the selection only when that toggle is the current one, so an off event from any
        /// other toggle leaves the selection unchanged.
        /// </summary>
        void OnPreselectButtonValueChanged(EPreSelectUIActions a_buttonsType, bool a_bValue)
        {
            if (a_bValue)
            {
                PreselectedUI = a_buttonsType;

                if (a_buttonsType == EPreSelectUIActions.PreSelectCall && OnPreselectedCallActionCallback != null)
                    OnPreselectedCallActionCallback.Invoke();
            }
            else if(a_buttonsType == PreselectedUI)
            {
                PreselectedUI = EPreSelectUIActions.PreSelectNone;
            }
        }

        /// <summary>
        /// Unlike the press handlers, this does not check Target for null, so Target must be set
        /// before the slider asks for a text value.
        /// </summary>
        internal string GetSelectedTextValueForIndex(int a_iSliderIndex)
        {
            return Target.GetSelectedTextValueForIndex(a_iSliderIndex);
        }
    }
}
