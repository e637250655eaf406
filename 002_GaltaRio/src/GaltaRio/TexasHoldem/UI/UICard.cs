/*
 * Presents one playing card: its rank text, a suit sprite taken from a shared table, a text color
 * chosen by suit, and a face-up or face-down state. Setting CardValue or CardSuit recomputes the
 * suit sprite from both fields, so Read sets the value before the suit to end on the matching
 * pair. Flipping uses the Animator's "faceup"/"facedown" triggers when an Animator is usable;
 * otherwise it swaps the back and face objects directly. RaiseUp and Darken drive the first and
 * second CardRaiser components and switch the Animator off while they do.
 */
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.CardUtils;
using CardUtils = GaltaRio.ToolBox.CardUtils;
using GaltaRio.ToolBox.UI;
using GaltaRio.ToolBox.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    internal class UICard : UIElement, IUICard
    {
        [SerializeField, DisableField] private CardUtils.eCardSuit m_cardSuit;
        [SerializeField] private UILabel m_cardBack;
        [SerializeField] private UILabel m_cardFace;
        [SerializeField] private UILabel m_cardSuitLabel;
        [SerializeField] private UILabel m_cardValueText;
        [Tooltip("Add transition with the names 'faceup', 'facedown'")]
        private Animator Animator;
        [SerializeField]
        private CardRaiser m_cardRaiser;
        [SerializeField]
        private CardRaiser m_cardDropper;
        /// <summary>
        /// Static, so every card reads one table keyed by suit, then value. Lookups only read it,
        /// and a missing suit or value gives a null sprite.
        /// </summary>
        public static Dictionary<eCardSuit, Dictionary<CardUtils.eCardValue, Sprite>> CardSprites = new Dictionary<eCardSuit, Dictionary<CardUtils.eCardValue, Sprite>>();
        [DisableField]
        [SerializeField]
        private CardUtils.eCardValue m_cardValue = (CardUtils.eCardValue)(-1);

        eCardValue IUICard.CardValue { get { return CardValue; } set { CardValue = value; } }
        eCardSuit IUICard.CardSuit { get { return this.CardSuit; } set { CardSuit = value; } }
        bool IUICard.IsVisible
        {
            get
            {
                return IsShown;
            }

            set
            {
                // Showing re-enables the Animator even when the card is already shown, which
                // undoes RaiseUp or Darken. Show or Hide run only when the state actually changes.
                if (value == true && UnityAnimator != null)
                {
                    UnityAnimator.enabled = true;
                }
                if (value != IsShown)
                {
                    if (value == true)
                    {
                        Show();
                    }
                    else
                    {
                        Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the Animator from this GameObject on first use and caches it. It stays null when
        /// the object has none, so callers check for null.
        /// </summary>
        private Animator UnityAnimator
        {
            get
            {
                if (Animator == null)
                {
                    Animator = GetComponent<Animator>();
                }

                return Animator;
            }
        }

        /// <summary>
        /// The suit sprite is refreshed here as well, because GetCardSuitSprite picks its entry by
        /// the current CardValue.
        /// </summary>
        internal eCardValue CardValue { get { return m_cardValue; } set { m_cardValue = value; m_cardValueText.Text = GetCardValueString(value); m_cardSuitLabel.Sprite = GetCardSuitSprite(this.CardSuit); } }

        private string GetCardValueString(eCardValue a_value)
        {
            switch (a_value)
            {
                case eCardValue.ACE:
                    return "A";

                case eCardValue.JACK:
                    return "J";

                case eCardValue.KING:
                    return "K";

                case eCardValue.QUEEN:
                    return "Q";

                case eCardValue.TEN:
                    return "10";

                case eCardValue.TWO:
                    return "2";

                case eCardValue.THREE:
                    return "3";

                case eCardValue.FOUR:
                    return "4";

                case eCardValue.FIVE:
                    return "5";

                case eCardValue.SIX:
                    return "6";

                case eCardValue.SEVEN:
                    return "7";

                case eCardValue.EIGHT:
                    return "8";

                case eCardValue.NINE:
                    return "9";

                default:
                    break;
            }

            return string.Empty;
        }

        public Sprite GetCardSuitSprite(eCardSuit a_suit)
        {
            // Outside play mode no lookup happens and the label gets a null sprite.
            if (Application.isPlaying == false)
            {
                return null;
            }

            Sprite spriteToReturn;
            Dictionary<CardUtils.eCardValue, Sprite> cardSprites;
            if (CardSprites.TryGetValue(a_suit, out cardSprites))
            {
                // Only values whose integer is 9, 10 or 11 use their own entry; every other value
                // reads the ACE entry. For example, a value of 3 gets the suit's ACE sprite.
                CardUtils.eCardValue cardValue = ((int)CardValue >= 9 && (int)CardValue <= 11) ? CardValue : CardUtils.eCardValue.ACE;

                if (cardSprites.TryGetValue(cardValue, out spriteToReturn))
                {
                    return spriteToReturn;
                }
            }

            return null;
        }

        /// <summary>
        /// Clubs and spades color the value text black; every other suit colors it red.
        /// </summary>
        internal eCardSuit CardSuit { get { return this.m_cardSuit; } set { this.m_cardSuit = value; m_cardSuitLabel.Sprite = GetCardSuitSprite(value); m_cardValueText.GetComponent<Text>().color = ((value == eCardSuit.CLUB) || (value == eCardSuit.SPADE)) ? Color.black : Color.red; } }

        /// <summary>
        /// With no Animator, an inactive object or outside play mode, the back and face objects are
        /// swapped at once. Otherwise the Animator is enabled and the matching trigger is set. The
        /// getter always reads the face object's active state.
        /// </summary>
        public bool IsFacingUp { get { return m_cardFace.gameObject.activeSelf; } set { var animator = UnityAnimator; if ((animator == null) || this.gameObject.activeSelf == false || Application.isPlaying == false) { m_cardBack.gameObject.SetActive(!value); m_cardFace.gameObject.SetActive(value); return; } animator.enabled = true; animator.SetTrigger(value ? "faceup" : "facedown"); } }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        /// <summary>
        /// Copies another card's state through the interface setters, setting the value before the
        /// suit so the sprite fits both, and setting visibility last.
        /// </summary>
        internal void Read(IUICard iUICard)
        {
            ((IUICard)this).CardValue = iUICard.CardValue;
            ((IUICard)this).CardSuit = iUICard.CardSuit;
            ((IUICard)this).IsFacingUp = iUICard.IsFacingUp;
            ((IUICard)this).IsVisible = iUICard.IsVisible;
        }

        internal void Distribute(Transform a_startPosition, Transform a_endPosition, float a_fTime, float a_fDelay, Action a_OnComplete)
        {
            // Reads the two transforms' world positions once, at call time, and passes them on
            // with the duration, delay and completion callback.
            CardDistributer.DistributeCard(a_startPosition.position, a_endPosition.position, a_fTime, a_fDelay, a_OnComplete);
        }

        public CardRaiser CardRaiser
        {
            get{
                if (m_cardRaiser == null)
                {
                    // GetComponent returns the first CardRaiser on the object, so the raiser is
                    // the first such component and the dropper is the second.
                    m_cardRaiser = GetComponent<CardRaiser>();
                }
                return m_cardRaiser;
            }
        }

        public CardRaiser CardDropper
        {
            get
            {
                if (m_cardDropper == null)
                {
                    var components = GetComponents<CardRaiser>();
                    // With fewer than two CardRaiser components the dropper stays null and Darken
                    // does nothing. The lookup is retried on every access until it succeeds.
                    if (components.Length > 1)
                    {
                        m_cardDropper = components[1];
                    }
                }
                return m_cardDropper;
            }
        }

        public void RaiseUp(bool a_bShow)
        {
            if (CardRaiser == null)
            {
                return;
            }
            // The Animator is switched off so it stops driving the card while the raiser moves it.
            // Only the IsVisible(true) and IsFacingUp setters turn it back on.
            if (UnityAnimator != null)
            {
                UnityAnimator.enabled = false;
            }
            if (a_bShow)
            {
                CardRaiser.RiseUp();
            }
            else
            {
                CardRaiser.SetDown();
            }
        }

        public void Darken(bool a_bShow)
        {
            // Follows the same sequence as RaiseUp, but on the second CardRaiser.
            if (CardDropper == null)
            {
                return;
            }
            if (UnityAnimator != null)
            {
                UnityAnimator.enabled = false;
            }
            if (a_bShow)
            {
                CardDropper.RiseUp();
            }
            else
            {
                CardDropper.SetDown();
            }
        }
    }
}
