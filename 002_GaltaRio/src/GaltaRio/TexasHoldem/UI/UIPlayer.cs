/*
 * Drives one seat's on-screen player: level, name, ID and balance labels, the hole cards and card
 * backs, the action timer, speech bubble, win and all-in panels, the scale and transparency
 * effects, and the chip and action animations. Most IUIPlayer members are explicit interface
 * implementations that forward to serialized child components such as RingTimer, UIPlayerScaler,
 * LerpAnimator, PlayerChipsTranslocator and PlayerDealingPosUI. Dealing goes through
 * DistributeCard, whose callback either turns the local player's face cards up or shows card backs
 * for a remote player. Actions and chip collection go up through the owning UISlot to its UITable,
 * so UISlot must be set before PerformAction, CollectMoneyToPot or dealing to the local player.
 * The account balance keeps the real value in AccountBalanceCurrent while SmoothIncrementer counts
 * the label toward it.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using GaltaRio.ToolBox;
    using GaltaRio.ToolBox.UI;
    using GaltaRio.ToolBox.CardUtils;
    using GaltaRio.ToolBox.Utilities;

    using GaltaRio.TexasHoldem.Localization;

    using UnityEngine;
    using UnityEngine.UI;


    /// <summary>
    /// The UI representation of a player seated at the card table.
    /// </summary>
    [ExecuteInEditMode]
    class UIPlayer : UIElement, IUIPlayer
    {
        /// <summary>
        /// Holds the level number and its progress in one float: the integer part is the level and
        /// the fraction is the progress, e.g. 7.25 is level 7 at 25%.
        /// </summary>
        [SerializeField]
        [DisableField]
        private float m_level;

        private UILabel m_levelLabel;

        [SerializeField]
        [DisableField]
        private int m_UISlotIndex;

        [SerializeField]
        private UISlot m_UISlot;

        [SerializeField]
        private UILabel m_currencyTextLabel;

        [SerializeField]
        private AvatarLabel m_profilePictureLabel;

        [SerializeField]
        private THButton m_giftButton;

        [SerializeField]
        private UICard m_card1;

        [SerializeField]
        private UICard m_card2;

        /// <summary>
        /// The face cards are the ones dealt, shown, filled by SetCards and returned by Cards;
        /// m_card1 and m_card2 are only exposed through Card1 and Card2.
        /// </summary>
        [SerializeField]
        private UICard m_FaceCard1;

        [SerializeField]
        private UICard m_FaceCard2;

        /// <summary>
        /// Parent of the card backs, and the target transform the cards move to in DistributeCard.
        /// </summary>
        [SerializeField]
        private Transform m_cardBase;

        /// <summary>
        /// Back images shown for a remote player in place of its hidden cards, one per dealt card.
        /// </summary>
        [SerializeField]
        private RectTransform m_cardback1;

        [SerializeField]
        private RectTransform m_cardback2;

        /// <summary>
        /// Container that StatusString switches off when the status text is empty.
        /// </summary>
        [SerializeField]
        private Transform m_StatusBase;

        [SerializeField]
        private UILabel m_Status;

        [SerializeField]
        private global::RingTimer RingTimer;

        [SerializeField]
        private UILabel m_text;

        [SerializeField]
        private GameObject m_textSpeakBubbleObject;

        [SerializeField]
        private UIPlayerScaler _PlayerScaler;

        [SerializeField]
        private UILabel m_nameLabel;

        [SerializeField]
        private Text m_IDText;

        [SerializeField]
        private GameObject m_WinnerPanel;

        [SerializeField]
        private GameObject m_AllInPanel;

        [SerializeField]
        private Animator m_XPAnimation;

        [SerializeField]
        private UILabel m_XPText;

        /// <summary>
        /// Drives the tip display; PlayTipAnimation waits for its duration before moving the tip
        /// chips.
        /// </summary>
        [SerializeField]
        private LerpAnimator m_tipAnimator;

        /// <summary>
        /// Main action animator: PlayAction plays on it, and GetPerformActionDuration reports its
        /// duration.
        /// </summary>
        [SerializeField]
        private LerpAnimator m_animator;

        /// <summary>
        /// Resolved lazily by UIPos when null, including inactive children.
        /// </summary>
        [Tooltip("If set un assigned, will be looked in chrildren while using")]
        [SerializeField]
        private PlayerDealingPosUI m_UIPos;

        /// <summary>
        /// Chip mover used for tips; PlayTipAnimation sets its action type to Tip before the chips
        /// move.
        /// </summary>
        [SerializeField]
        [Tooltip("Will be automatically assigned if null")]
        private PlayerChipsTranslocator m_tipTranslocator;

        /// <summary>
        /// Looked up by Translocator on first use when null; that lookup passes no includeInactive
        /// flag, so it finds only active children.
        /// </summary>
        [Tooltip("Will be automatically assigned if null")]
        [SerializeField]
        private PlayerChipsTranslocator m_chipsTranslocator;

        [SerializeField]
        [DisableField]
        private string m_levelName = string.Empty;

        /// <summary>
        /// Handle of the running bubble-hiding coroutine, kept so a new speech can stop the old
        /// timer first.
        /// </summary>
        private Coroutine m_speakBubbleRoutine;

        /// <summary>
        /// Sets or gets the player's level (int part counts, progress as fraction (if fraction &lt; 0 or value &gt;=1f it is ignored))
        /// </summary>
        int IUIPlayer.LevelNo
        {
            // Floors the combined value, so 7.25 reads as level 7.
            get { return Mathf.FloorToInt(m_level); }
            set 
            {
                // Keeps the current progress across the change: a value of 4.6 set to level 7
                // becomes 7.6.
                float fFraction = m_level - Mathf.FloorToInt(m_level);
                m_level = value + fFraction;

                m_levelLabel.Text = value.ToString();
            }
        }

        /// <summary>
        /// Sets or gets the player level's progress (0f - 1f)
        /// </summary>
        float IUIPlayer.LevelProgress
        {
            get { return m_level - Mathf.FloorToInt(m_level); }
            set 
            {

                // Values outside 0 to just under 1 are ignored rather than clamped, so setting 1f
                // cannot roll over into the next level.
                if (value < 0f || value >= 1f) return;

                // Replaces only the fraction: 7.25 given 0.5 becomes 7.5.
                m_level = Mathf.FloorToInt(m_level) + value; 
            }
        }

        /// <summary>
        /// Sets or gets the profile picture's URL
        /// </summary>
        string IUIPlayer.ProfilePictureURL 
        {
            get { return m_profilePictureLabel != null ? m_profilePictureLabel.AvatarURL : null; }
            // Acts only in play mode, because the class also runs in edit mode, and skips null or
            // empty URLs, leaving the current avatar in place.
            set { if (Application.isPlaying && !String.IsNullOrEmpty(value)) m_profilePictureLabel.setAvatar(value); }
        }

        /// <summary>
        /// Sets or gets the player an optional level-name (display string)
        /// </summary>
        string IUIPlayer.LevelName
        {
            get { return m_levelName; }
            set { m_levelName = value; }
        }

        /// <summary>
        /// Gets or sets the user face-up cards.
        /// </summary>
        IUICard[] IUIPlayer.Cards
        {
            // Builds a new array on each call, holding the two face cards.
            get { return new IUICard[] { this.m_FaceCard1, this.m_FaceCard2 }; }
            set 
            {
                // Arrays with fewer than two entries are ignored; entries past the first two are
                // not read.
                if (value != null && value.Length >= 2)
                {
                    m_FaceCard1.Read(value[0]);
                    m_FaceCard2.Read(value[1]);
                }
            }
        }

        /// <summary>
        /// Starts the action timer.
        /// </summary>
        /// <param name="a_fDuration">The duration in seconds.</param>
        void IUIPlayer.StartTimer(float a_fDuration)
        {
            RingTimer.StartTimer(a_fDuration);
        }

        /// <summary>
        /// Hides the action timer.
        /// </summary>
        void IUIPlayer.HideTimer()
        {
            RingTimer.HideTimer();
        }

        void IUIPlayer.HideActions()
        {
            // Clears the shown action by playing None on the main animator, as OnHide also does.
            PlayAction(EInGameUIActionButtons.None, string.Empty);
        }

        /// <summary>
        /// Indicates that this player sais something.
        /// </summary>
        /// <param name="a_strText">The text shown in the speech bubble.</param>
        /// <param name="a_fDuration">The duration of the speech.</param>
        void IUIPlayer.OnPlayerSpeaks(string a_strText, float a_fDuration)
        {
            // Without a bubble object the call does nothing, and the text is not stored.
            if (m_textSpeakBubbleObject != null)
            {
                m_textSpeakBubbleObject.gameObject.SetActive(true);

                m_text.Text = a_strText;

                // The timer coroutine runs on THGame's shared behaviour, not on this component; if
                // this object is inactive no timer starts and the bubble stays until
                // HideSpeakBubble.
                if (gameObject.activeSelf)
                {
                    // Stopping the previous timer keeps an older, shorter one from hiding the new
                    // text early.
                    if (m_speakBubbleRoutine != null)
                        THGame.Instance.THBehaviour.StopCoroutine(m_speakBubbleRoutine);
                    m_speakBubbleRoutine = THGame.Instance.THBehaviour.StartCoroutine(DisableAfterTime(a_fDuration));
                }
            }
        }

        void IUIPlayer.HideSpeakBubble()
        {
            m_textSpeakBubbleObject.gameObject.SetActive(false);
        }

        IUISlot IUIPlayer.Slot
        {
            get { return UISlot; }
        }

        void IUIPlayer.ShowDistributedCards()
        {

            // The local player sees its face cards instead of backs, so it is skipped here.
            if(IsLocal) return ;

            // Turns on the base and both backs, touching only those not already active.
            if (!CardBase.gameObject.activeSelf)
            {
                CardBase.gameObject.SetActive(true);
            }

            if (!m_cardback1.gameObject.activeSelf)
            {
                m_cardback1.gameObject.SetActive(true);
            }


            if (!m_cardback2.gameObject.activeSelf)
            {
                m_cardback2.gameObject.SetActive(true);
            }


        }

        /// <summary>
        /// Sets this players ID.
        /// </summary>
        string IUIPlayer.ID
        {
            get
            {
                return m_IDText.text;
            }
            set
            {
                m_IDText.text = value;
            }
        }


        /// <summary>
        /// Performs the given action at the table.
        /// </summary>
        /// <param name="a_eActionType"></param>
        /// <param name="a_displayText"></param>
        void IUIPlayer.PerformAction(EInGameUIActionButtons a_eActionType, string a_displayText)
        {
            // Recorded before forwarding so SetAccountBalance can show the all-in text once the
            // balance reaches zero.
            LastActionPerformed = a_eActionType;

            // The table plays the action for this player; requires UISlot and its UITable.
            UISlot.UITable.PerformAction(this, a_eActionType, a_displayText);
        }

        /// <summary>
        /// Shows the win animation.
        /// </summary>
        /// <param name="a_strString">The display string</param>
        /// <param name="a_fTime">Time in seconds for which the animation should be shown.</param>
        void IUIPlayer.ShowWinAnimation(string a_strString, float a_fTime)
        {
            // The coroutine runs on this component, so nothing is shown while it is inactive; the
            // panel hides itself after a_fTime seconds.
            if (m_WinnerPanel != null && gameObject.activeSelf == true)
            {
                StartCoroutine(ShowWinAnimationAndHide(a_fTime));
            }
        }

        /// <summary>
        /// Hides win animation
        /// </summary>
        void IUIPlayer.HideWinAnimation()
        {
            m_WinnerPanel.SetActive(false);
        }

        /// <summary>
        /// Shows the all-in animation
        /// </summary>
        void IUIPlayer.ShowAllInAnimation()
        {
            // Shown only while this object is active; it stays up until HideAllInAnimation or
            // OnShow.
            if (m_AllInPanel != null && gameObject.activeSelf == true)
            {
                m_AllInPanel.SetActive(true);
            }
        }

        /// <summary>
        /// Hides all-in animation
        /// </summary>
        void IUIPlayer.HideAllInAnimation()
        {
            m_AllInPanel.SetActive(false);
        }

        // sets the player semi transparent
        void IUIPlayer.SetSemiTransparent()
        {
            _PlayerScaler.SetSemiTransparent();
        }


        // restores the original colors of the player images
        void IUIPlayer.SetNonSemiTransparent()
        {
            _PlayerScaler.SetNonSemiTransparent();
        }

        // scales the player bigger
        void IUIPlayer.setScaleBig()
        {

            _PlayerScaler.setScaleBig();
           
        }

        void IUIPlayer.setScaleSmall()
        {
            _PlayerScaler.setScaleSmall();
        }

        void IUIPlayer.setScaleNormal()
        {
            _PlayerScaler.setScaleNormal();
        }

        void IUIPlayer.showXP(string a_Text)
        {
            if (m_XPText != null && m_XPAnimation != null)
            {
                m_XPText.Text = a_Text;
                // Needs both the label and the Animator; the "play" trigger starts the XP
                // animation after the text is set.
                m_XPAnimation.SetTrigger("play");
            }
        }

        ButtonType IUIPlayer.ButtonType
        {
            get
            {
                // With no PlayerDealingPosUI found, reading returns None and writing does nothing.
                PlayerDealingPosUI temp = UIPos;
                if (temp != null)
                    return temp.GetButtonType();
                else
                    return ButtonType.None;
            }
            set
            {
                PlayerDealingPosUI temp = UIPos;
                
                if(temp !=null)
                    temp.SetButtonType(value);
            }
        }

        void IUIPlayer.PlayTipAnimation(string a_displayText)
        {
            // Sets the tip action type, plays Tip on the tip animator, then schedules PlayTip
            // after that animator's duration, which moves the tip chips to the pot over 2 seconds.
            m_tipTranslocator.ActionType = EInGameUIActionButtons.Tip;
            
            LerpAnimatorHandler.Instance.PlayAction(EInGameUIActionButtons.Tip, m_tipAnimator, a_displayText);
            
            // Invoke finds PlayTip by its name string, so renaming that method breaks this without
            // a compile error.
            Invoke("PlayTip", m_tipAnimator.GetDuration());
 
        }

        float IUIPlayer.GetPerformActionDuration()
        {
            return m_animator.GetDuration();
        }

        private int UISlotIndex
        {
            get { return m_UISlotIndex; }
            set { m_UISlotIndex = value; }
        }

        /// <summary>
        /// Gets the slot this player is shown in.
        /// </summary>
        internal UISlot UISlot
        {
            get { return m_UISlot; }
            private set { m_UISlot = value; }
        }

        /// <summary>
        /// Gets or sets the displayed account balance.
        /// </summary>
        public string AccountBalanceText
        {
            // The getter tolerates a missing label and returns an empty string; the setter needs
            // the label.
            get { return m_currencyTextLabel != null ? m_currencyTextLabel.Text : string.Empty; }
            set { m_currencyTextLabel.Text = value; }
        }

        /// <summary>
        /// Gets or sets the status text; the status is hidden while the text is empty.
        /// </summary>
        public string StatusString
        {
            get { return m_Status.Text; }
            set
            {
                // Null or empty hides the whole container; the label text is still written.
                m_StatusBase.gameObject.SetActive(!String.IsNullOrEmpty(value));
                m_Status.Text = value;
            }
        }

        public virtual void ShowCards(Card a_Card01, Card a_Card02)
        {
            // Hides the backs first, then shows the face cards, fills them and turns them up.
            HideBaseCard();
            m_FaceCard1.Show();
            m_FaceCard2.Show();
            SetCards(a_Card01, a_Card02);
            m_FaceCard1.IsFacingUp = true;
            m_FaceCard2.IsFacingUp = true;
        }

        public void SetCards(Card a_Card01, Card a_Card02)
        {
            // Copies only suit and value; visibility and facing are left unchanged.
            m_FaceCard1.CardSuit = a_Card01.CardSuit;
            m_FaceCard1.CardValue = a_Card01.CardValue;
            m_FaceCard2.CardSuit = a_Card02.CardSuit;
            m_FaceCard2.CardValue = a_Card02.CardValue;
        }

        public virtual void HideCards()
        {
            // Hides both face cards and then the backs and their base.
            HideCard(m_FaceCard1);
            HideCard(m_FaceCard2);
            HideBaseCard();
        }

        internal void HideBaseCard()
        {
            m_cardback1.gameObject.SetActive(false);
            m_cardback2.gameObject.SetActive(false);
            CardBase.gameObject.SetActive(false);
        }

        private void HideCard(UICard a_card)
        {
            a_card.Hide();
        }

        protected override void OnShow()
        {
            // Resets per-hand state each time the player is shown: timer, both panels, the last
            // action (so the all-in label rule starts fresh), speech bubble and dealer button.
            base.OnShow();
            RingTimer.HideTimer();
            m_WinnerPanel.SetActive(false);
            m_AllInPanel.SetActive(false);
            LastActionPerformed = EInGameUIActionButtons.None;
            ((IUIPlayer)this).HideSpeakBubble();
            ((IUIPlayer)this).ButtonType = ButtonType.None;
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Clears any shown action when the player is hidden.
            PlayAction(EInGameUIActionButtons.None, string.Empty);
        }

        private IEnumerator DisableAfterTime(float a_fTime)
        {
            yield return new WaitForSeconds(a_fTime);
            m_textSpeakBubbleObject.gameObject.SetActive(false);
        }

        /// <summary>
        /// Gets whether this is the local player.
        /// </summary>
        public bool IsLocal
        {
            // Decided by runtime type: true for UIPlayerLocal and any class derived from it.
            get { return this is UIPlayerLocal; }
        }

        private void Awake()
        {
            // ExecuteInEditMode makes Awake run in the editor too; returning early leaves the
            // scene's panel states untouched outside play mode.
            if (!Application.isPlaying) return;

            if (m_WinnerPanel != null)
            {
                m_WinnerPanel.SetActive(false);
            }

            if (m_AllInPanel != null)
            {
                m_AllInPanel.SetActive(false);
            }

            RingTimer.HideTimer();
        }

        internal THButton GiftBox
        {
            get { return m_giftButton; }
            private set { m_giftButton = value; }
        }

        internal UICard Card1
        {
            get { return m_card1; }
            private set { m_card1 = value; }
        }

        internal UICard Card2
        {
            get { return m_card2; }
            private set { m_card2 = value; }
        }

        internal Transform CardBase
        {
            get { return m_cardBase; }
            private set { m_cardBase = value; }
        }

        /// <summary>
        /// Gets or sets the player's display name.
        /// </summary>
        public string DisplayName
        {
            get { return m_nameLabel.Text; }
            set { m_nameLabel.Text = value; }
        }

        private IEnumerator ShowWinAnimationAndHide(float a_fTime)
        {
            m_WinnerPanel.SetActive(true);
            yield return new WaitForSeconds(a_fTime);
            m_WinnerPanel.SetActive(false);
        }

        internal void DistributeCard1(Transform a_startPosition, float a_fTime, float a_fDelay)
        {
            // DistributeCard1 deals m_FaceCard2 and DistributeCard2 deals m_FaceCard1, so for the
            // local player the reveal, which checks for m_FaceCard1, happens on the second card.
            DistributeCard(m_FaceCard2, a_startPosition, a_fTime, a_fDelay);
        }

        internal void DistributeCard2(Transform a_startPosition, float a_fTime, float a_fDelay)
        {
            DistributeCard(m_FaceCard1, a_startPosition, a_fTime, a_fDelay);
        }

        private void DistributeCard(UICard a_card, Transform a_startPosition, float a_fTime, float a_fDelay)
        {
            // Hands UICard.Distribute the start point, CardBase as target, the time and the delay,
            // plus an Action that decides what becomes visible for this card.
            a_card.Distribute(a_startPosition, CardBase.transform, a_fTime, a_fDelay, new Action(() =>
            {
                // Local: when the action for m_FaceCard1 runs, both face cards are shown and
                // turned up together and the table's hand-strength display turns on.
                if (IsLocal)
                {
                    if (a_card == m_FaceCard1)
                    {
                        m_FaceCard1.Show();
                        m_FaceCard1.IsFacingUp = true;
                        m_FaceCard2.Show();
                        m_FaceCard2.IsFacingUp = true;
                        UISlot.UITable.ShowLocalPlayeHandStrength(true);
                    }
                }
                else
                {
                    // Remote: turns on the base and the back matching the dealt card, one back per
                    // card.
                    CardBase.gameObject.SetActive(true);

                    if (a_card == m_FaceCard1)
                    {
                        m_cardback1.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_cardback2.gameObject.SetActive(true);
                    }
                }
            }));
        }

        public EInGameUIActionButtons LastActionPerformed { get; set; }

        private PlayerDealingPosUI UIPos
        {
            get
            {
                if (m_UIPos == null)
                {
                    // The true argument includes inactive children; the result is cached in
                    // m_UIPos for later reads.
                    m_UIPos = GetComponentInChildren<PlayerDealingPosUI>(true);
                }
                return m_UIPos;
            }
        }

        private void PlayTip()
        {
            // Moves the tip chips to the pot over 2 seconds; called by name from PlayTipAnimation.
            CollectMoneyToPot(m_tipAnimator, m_tipTranslocator, 2f);
        }

        internal void PlayAction(EInGameUIActionButtons a_eActionType, string a_displayText = "")
        {
            // Sets the translocator's action type before playing, so the chips match the action
            // shown.
            Translocator.ActionType = a_eActionType;
            LerpAnimatorHandler.Instance.PlayAction(a_eActionType, m_animator, a_displayText);
        }

        public void HideAction()
        {
            // Cuts both animators off at once, with no exit animation.
            m_animator.HideImmediate();
            m_tipAnimator.HideImmediate();
        }

        private PlayerChipsTranslocator Translocator
        {
            get
            {
                if (m_chipsTranslocator == null)
                {
                    m_chipsTranslocator = GetComponentInChildren<PlayerChipsTranslocator>();
                }
                return m_chipsTranslocator;
            }
        }

        public void CollectMoneyToPot(LerpAnimator a_animator, PlayerChipsTranslocator a_Translocator, float a_fDuration)
        {
            // Runs on this component, so this object must be active.
            StartCoroutine(WaitAndCallCollectMoneyToPot(a_animator, a_Translocator, a_fDuration));
        }

        public void CollectMoneyToPot(float a_fDuration)
        {
            // Uses the main animator and the lazily found chips translocator.
            CollectMoneyToPot(m_animator, Translocator, a_fDuration);
        }

        private IEnumerator WaitAndCallCollectMoneyToPot(LerpAnimator a_animator, PlayerChipsTranslocator a_Translocator, float a_fDuration)
        {
            // Waits for the end of one frame only if still animating; it does not loop until the
            // animation finishes.
            if (a_animator.IsAnimating)
            {
                yield return new WaitForEndOfFrame();
            }

            if (a_Translocator != null)
            {
                // Sliding out to the left is switched off only for the table's collect call and
                // then restored, so the setting outlives the call unchanged.
                bool bMirrorValue = a_animator.IsSlidingOutToLeft;
                a_animator.IsSlidingOutToLeft = false;
                UISlot.CollectMoneyToPot(a_Translocator, a_fDuration);
                a_animator.IsSlidingOutToLeft = bMirrorValue;
                // Then clears the animator by playing None on it.
                LerpAnimatorHandler.Instance.PlayAction(EInGameUIActionButtons.None, a_animator, string.Empty);
            }
        }

        /// <summary>
        /// The real balance; the label can lag behind it while counting.
        /// </summary>
        private long AccountBalanceCurrent { get; set; }

        /// <summary>
        /// Gets or sets the account balance; the display counts smoothly to the new value.
        /// </summary>
        public long AccountBalance
        {
            get { return AccountBalanceCurrent; }
            set
            {
                // Setting the same value starts no count.
                if (value != AccountBalanceCurrent)
                {
                    long lPreviousValue = AccountBalanceCurrent;
                    AccountBalanceCurrent = value;
                    // Captures this call's target so the condition turns false once a later set
                    // replaces it, e.g. counting 100 to 500, then setting 200 before it ends,
                    // makes the first condition false.
                    long lTargetValue = value;

                    SmoothIncrementer.Do(new Action<long>(SetAccountBalance), lPreviousValue, AccountBalanceCurrent, new Func<bool>(() => lTargetValue == AccountBalanceCurrent));
                }
            }
        }

        private void SetAccountBalance(long a_value)
        {
            // A zero balance after an all-in shows the localized all-in text instead of an amount.
            if (a_value == 0L && LastActionPerformed == EInGameUIActionButtons.AllIn)
            {
                AccountBalanceText = LocalizationBase<string, TextData>.Get("allin", string.Empty);
                return;
            }

            // Otherwise shows the localized "$" key followed by the digits formatted by
            // Misc.DigitGroup3.
            AccountBalanceText = LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.DigitGroup3(a_value.ToString());
        }

    }
}
