/*
 * A profile popup showing a player's name, avatar, level text and slider, best hand text and
 * cards, and a rotating list of stats. Callers fill the string properties and then call
 * OnDataRetrievalComplete, which builds the DataRotator entries from localized keys and those
 * values and shows the panel; values set later are not picked up until it runs again. Show and
 * Hide go through an EntryExitEffectExecuter found in Awake: Show activates through the base and
 * then fades in, while Hide only starts the fade-out, and the base hide runs when the fade
 * completes.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using GaltaRio.ToolBox;
    using GaltaRio.ToolBox.UI;
    using GaltaRio.ToolBox.Utilities;
    using GaltaRio.ToolBox.CardUtils;


    using GaltaRio.TexasHoldem.Localization;

    using UnityEngine;
    using UnityEngine.UI;

    public class UIProfilePanel : UIElement, IUIImplementor, IUIProfilePanel , IPlayerProfileUI
    {
        /// <summary>
        /// Localization keys for the stat labels in the rotator; each is looked up in
        /// OnDataRetrievalComplete, with an empty string as the second argument.
        /// </summary>
        [SerializeField]
        private string m_keyGamesPlayed = string.Empty;
        [SerializeField]
        private string m_keyGamesWon = string.Empty;
        [SerializeField]
        private string m_keyGamesbestHand = string.Empty;
        [SerializeField]
        private string m_keyBiggestLoss = string.Empty;
        [SerializeField]
        private string m_keyBiggestWin = string.Empty;
        [SerializeField]
        private string m_keyPlayerID = string.Empty;

        [SerializeField]
        private UILabel m_PlayerNameTextBox;

        [SerializeField]
        private AvatarLabel m_PlayerAvatar;

        [SerializeField]
        private UILabel m_PlayerLevelTextBox;

        [SerializeField]
        private Slider m_PlayerLevelSlider;

        [SerializeField]
        private UILabel m_PlayerBestHandTextBox;

        /// <summary>
        /// Card slots filled in order by PlayerBestHandCards.
        /// </summary>
        [SerializeField]
        private List<UICard> BestHandCards;

        [SerializeField]
        private DataRotator m_DataRotator;

        private EntryExitEffectExecuter m_EntryExitEffectExecuter;



        /// <summary>
        /// Toggles the GameObject directly, bypassing Show and Hide and their fades.
        /// </summary>
        void IUIProfilePanel.SetVisible(bool a_bShowFlag) { this.gameObject.SetActive(a_bShowFlag); }

        public string PlayerNameText
        {
            get { return m_PlayerNameTextBox.Text; }
            set { m_PlayerNameTextBox.Text = value; }
        }

        public string PlayerAvatarURL
        {
            get { return m_PlayerAvatar.AvatarURL; }
            // Passes true as a second argument to setAvatar, unlike UIPlayer, which passes only
            // the URL.
            set { m_PlayerAvatar.setAvatar(value, true); }
        }
        public string PlayerLevelText
        {
            get { return m_PlayerLevelTextBox.Text; }
            set { m_PlayerLevelTextBox.Text = value; }
        }

        public float PlayerLevelSlider
        {
            get { return m_PlayerLevelSlider.value; }
            set { m_PlayerLevelSlider.value = value; }
        }
        public string PlayerBestHandText
        {
            get { return m_PlayerBestHandTextBox.Text; }
            set { m_PlayerBestHandTextBox.Text = value; }
        }
        public Card[] PlayerBestHandCards
        {
            set
            {
                // Null or an empty array turns all slots face down without changing their suit or
                // value.
                if (value == null || value.Length == 0)
                {
                    for (int i = 0; i < BestHandCards.Count; i++)
                    {
                        BestHandCards[i].IsFacingUp = false;
                    }
                }
                else
                {
                    // Fills as many slots as there are both cards and slots; extra slots keep
                    // their previous state, e.g. 3 cards into 5 slots leaves the last two
                    // unchanged.
                    for (int i = 0; i < value.Length; i++)
                    {
                        if(i < value.Length && i < BestHandCards.Count)
                        {
                            BestHandCards[i].IsFacingUp = true;
                            BestHandCards[i].CardSuit = value[i].CardSuit;
                            BestHandCards[i].CardValue = value[i].CardValue;
                        }
                     
                    }
                }
            }
        }

        public bool PlayerNameTextEditable { get; set; }
        public void SetEditedPlayerNameCallback(Action<string> a_callback) { }

        public string PlayerCoinsTextP { get; set; }
        public string PlayerGamesPlayedText { get; set; }
        public string PlayerGamesWonText { get; set; }
        public string PlayerBiggestWinText { get; set; }
        public string PlayerBiggestLossText { get; set; }
        public string PlayerIDText { get; set; }

        public IUIAvatarSelect AvatarSelect { get; set; }

        public void AddAvatarSelectEntry(string a_strAvatarURL) { }
        public void ClearAvatarEntries() { }
        public void SetEditedPlayerAvatarCallback(Action<string> a_callback) { }
        public void CloseAvatarSelectScreen() { }

        public void ShowExclusive()
        {
            // Uses the exclusivity group "global".
            this.ShowExclusive("global");
        }

        public string PlayerCoinsText { get; set; }

        public void OnDataRetrievalComplete()
        {
            // The list order is the rotation order, and the values are read at this point, so set
            // them before calling.
            m_DataRotator.DataList = new List<DataRotator.DataEntry>()
            {
                new DataRotator.DataEntry(LocalizationBase<string, TextData>.Get(m_keyGamesPlayed, string.Empty), PlayerGamesPlayedText),
                new DataRotator.DataEntry(LocalizationBase<string, TextData>.Get(m_keyGamesWon, string.Empty), PlayerGamesWonText),
                new DataRotator.DataEntry(LocalizationBase<string, TextData>.Get(m_keyGamesbestHand, string.Empty), PlayerBestHandText),
                new DataRotator.DataEntry(LocalizationBase<string, TextData>.Get(m_keyBiggestLoss, string.Empty), PlayerBiggestLossText),
                new DataRotator.DataEntry(LocalizationBase<string, TextData>.Get(m_keyBiggestWin, string.Empty), PlayerBiggestWinText),
                new DataRotator.DataEntry(LocalizationBase<string, TextData>.Get(m_keyPlayerID, string.Empty), PlayerIDText)
            };

           Show();
        }

        private void Awake() {
            // The true argument includes inactive children, so an effect object that starts hidden
            // is still found.
            m_EntryExitEffectExecuter = GetComponentInChildren<EntryExitEffectExecuter>(true);
        }

        internal void StartFadingOut()
        {
            // The base hide runs only once the fade-out calls onFadingOutComplete.
            m_EntryExitEffectExecuter.SetVisible(false, onFadingOutComplete);
        }

        internal void StartFadingIn()
        {
            m_EntryExitEffectExecuter.SetVisible(true);
        }

        public override void Show()
        {
            // The base Show runs first so the object is active before the fade-in starts.
            base.Show();
            StartFadingIn();
        }
        public override void Hide()
        {
            // Does not call base.Hide here; onFadingOutComplete does that once the fade ends.
            StartFadingOut();
        }

        internal void onFadingOutComplete ()
        {
            base.Hide();
        }
    }
}
