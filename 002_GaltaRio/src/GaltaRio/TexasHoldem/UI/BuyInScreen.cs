/*
 * Drives a buy-in dialog with two modes chosen by ShowTournamentOptions. In cash mode the slider
 * counts big-blind steps above the table minimum, and the chosen amount is min + step × big blind,
 * capped at the maximum. In tournament mode the slider indexes the entries of the TableOptionData
 * passed to SetTournamentSlabs. Show calls UpdateData, which sizes the slider and preselects the
 * highest step or entry the player's chip balance covers, so the mode and the slabs have to be set
 * before Show. Slider moves then recompute the shown amount, and in cash mode the buy-in-at-max
 * toggle follows whether the slider sits at its top.
 */
using DG.Tweening;
using GaltaRio.TexasHoldem.UI;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.UI;
using GaltaRio.ToolBox.Utilities;
using System;
using System.Linq;
using static GaltaRio.TexasHoldem.THGame;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    public class BuyInScreen : UIElement
    {
         [SerializeField]
        private UILabel m_HeadingTextBox;

        [SerializeField]
        private UILabel m_PlayerCoinsTextBox;

        [SerializeField]
        private UILabel m_BuyInMinTextBox;
        /// <summary>
        /// Stored as given; the slider math treats a value of zero or below as missing and falls
        /// back to the maximum.
        /// </summary>
        long m_lBuyInMin;

        [SerializeField]
        private UILabel m_BuyInMaxTextBox;
        long m_lBuyInMax;

        /// <summary>
        /// One slider step is worth this amount, and UpdateData divides the min-to-max spread by it
        /// to size the slider.
        /// </summary>
        long m_lBigBlind;

        [SerializeField]
        private UILabel m_BuyInSelectedValueTextBox;
        /// <summary>
        /// Amount shown to the player; in tournament mode it is the selected entry's MaxBuyIn.
        /// </summary>
        long m_BuyInSelectedValue;

        [SerializeField]
        private Slider m_BuyInSlider;

        [SerializeField]
        private Toggle m_TableOptionsBuyInAtMaxToggle;

        [SerializeField]
        private Toggle m_TableOptionsAutoRebuyToggle;

        /// <summary>
        /// Picks the branch that UpdateData and OnBuyInSliderChangeRequest take; only
        /// ShowTournamentOptions sets it.
        /// </summary>
        bool m_bTournamentMode;
        [SerializeField]
        private GameObject m_BuyInPanel;
        [SerializeField]
        private GameObject m_TournamentPanel;


        [SerializeField]
        private UILabel m_TournamentTextBoxReward1st;
        [SerializeField]
        private UILabel m_TournamentTextBoxReward2nd;
        [SerializeField]
        private UILabel m_TournamentTextBoxReward3rd;

        [SerializeField]
        private Toggle m_TableOptionsGameSpeed;
        [SerializeField]
        private ToggleAnimationHandler m_TAHTableOptionsGameSpeed;
        [SerializeField]
        private Toggle m_TableOptionsPlayerCount;
        [SerializeField]
        private ToggleAnimationHandler m_TAHTableOptionsPlayerCount;

        /// <summary>
        /// Both callbacks are multicast and only ever added to, so each registered delegate runs
        /// once per event for as long as this object lives.
        /// </summary>
        Action m_onConfirmRequest;
        private Action m_onSliderChangeRequest;
        public string HeadingText
        {
            get { return m_HeadingTextBox.Text; }
            set { m_HeadingTextBox.Text = value; }
        }
        public string PlayerCoinsText
        {
            get { return m_PlayerCoinsTextBox.Text; }
            // The getter returns the label text with the localized prefix included, so it does not
            // give back the value that was set.
            set { m_PlayerCoinsTextBox.Text = Localization.LocalizationBase<string, Localization.TextData>.Get("profile_account_balance_label") + value; }
        }

        public long BuyInMin
        {
            private get { return m_lBuyInMin; }
            set
            {
                m_lBuyInMin = value;
                m_BuyInMinTextBox.Text = Localization.LocalizationBase< string, Localization.TextData>.Get("$") +  Misc.ConvertToCurrencyString(value);
            }
        }
        public long BuyInMax
        {
            get { return m_lBuyInMax; }
            set
            {
                m_lBuyInMax = value;
                m_BuyInMaxTextBox.Text = Localization.LocalizationBase< string, Localization.TextData>.Get("$") +  Misc.ConvertToCurrencyString(value);
            }
        }

        public long BigBlind
        {
            get { return m_lBigBlind; }
            set
            { 
                m_lBigBlind = value;
            }
        }

        public long BuyInSelectedValue
        {
            get { return m_BuyInSelectedValue; }
            set
            {
                m_BuyInSelectedValue = value;
                m_BuyInSelectedValueTextBox.Text = Localization.LocalizationBase< string, Localization.TextData>.Get("$") + Misc.ConvertToCurrencyString(value);
            }
        }

        /// <summary>
        /// Recomputes the amount and, in cash mode, ties the buy-in-at-max toggle to whether the
        /// slider is at its top, then notifies the registered slider callback.
        /// </summary>
        public void OnBuyInSliderChanged(Slider a_Slider)
        {
            OnBuyInSliderChangeRequest(a_Slider.value);
            // Setting table options buy in max to true should happen only when they choose full buyin
            if (!m_bTournamentMode)
            {
                TableOptionsBuyInAtMaxToggle = a_Slider.value == a_Slider.maxValue;
            }
            if (m_onSliderChangeRequest != null)
            {
                m_onSliderChangeRequest();
            }
        }

        public void OnBuyInSliderPlusMinusClicked(float a_fStepValue)
        {
            // Unity's Slider clamps to its range, so a step past either end stops at min or max,
            // and the amount is computed from the clamped value.
            m_BuyInSlider.value += a_fStepValue;
            OnBuyInSliderChangeRequest(m_BuyInSlider.value);
        }
        /// <summary>
        /// Turns a slider position into BuyInSelectedValue and plays the change sound. Cash example
        /// with min 1000, max 5000 and big blind 300: step 0 gives 1000, step 13 gives 4900, and
        /// step 14 gives 5200, which is capped to 5000.
        /// </summary>
        public void OnBuyInSliderChangeRequest(float a_fValue)
        {
            if (m_bTournamentMode)
            {
				// The slider value is truncated to an index; in this mode UpdateData sets the
				// range to 0 .. Tables.Count - 1.
				TableEntry buyIn = TournamentSlabs.Tables[(int)a_fValue];
                UpdateValueForTournament (buyIn);
            }
            else
            {
                // 1. get the int value, from that to calculate the value
                int iNewValue = (int)a_fValue;

                // 2. Max and min
                long lMin = BuyInMin;
                long lMax = BuyInMax;

                // 3. Building block
                long lUnit = BigBlind;

                // 4. Fall back
                if (lMin <= 0)
                {
                    // With no usable minimum, every step yields the maximum, because max + step ×
                    // unit is then capped back to max.
                    lMin = lMax;
                }

                // 5. Calculating the amount
                long calculatedAmount = iNewValue * lUnit + lMin;

                // 6. Assigning with a guard true for preventing more than allowed
                BuyInSelectedValue = Math.Min(lMax, calculatedAmount);
            }
            
            // PlaySound
            SoundManager.Instance.Play("raisechange");
        }
		/// <summary>
		/// Same calculation as the cash branch of OnBuyInSliderChangeRequest, but it returns the
		/// amount without touching the display; UpdateData's search and the buy-in-at-max check use
		/// it.
		/// </summary>
		long GetSelectedValue(float a_fValue)
		{
			// 1. get the int value, from that to calculate the value
			int iNewValue = (int)a_fValue;

			// 2. Max and min
			long lMin = BuyInMin;
			long lMax = BuyInMax;

			// 3. Building block
			long lUnit = BigBlind;

			// 4. Fall back
			if (lMin <= 0)
			{
				lMin = lMax;
			}

			// 5. Calculating the amount
			long calculatedAmount = iNewValue * lUnit + lMin;

			// 6. Assigning with a guard true for preventing more than allowed
			return Math.Min(lMax, calculatedAmount);
		}
        /// <summary>
        /// Sizes the slider and preselects a position from the player's current chip balance; Show
        /// calls it every time the screen opens.
        /// </summary>
        void UpdateData()
        {
            long currentAcctChipAmmount = SingletonBehaviour<AccountManager>.Instance.PlayerChips;
            if (m_bTournamentMode)
            {
                // 1. Setting the slider range
                int count = TournamentSlabs.Tables.Count;
                m_BuyInSlider.maxValue = count - 1;

                int bestIndex = count - 1;
                // Scans from the last entry down and takes the first whose MaxBuyIn fits the
                // balance. With MaxBuyIn values 100, 500 and 2000 and a balance of 600, index 1 is
                // chosen. If no entry fits, bestIndex stays at the last entry.
                for (int i = count - 1; i >= 0; i--)
                {
                    if (TournamentSlabs.Tables[i].MaxBuyIn <= currentAcctChipAmmount)
                    {
                        bestIndex = i;
                        break;
                    }
                }
                m_BuyInSlider.value = bestIndex;

                UpdateValueForTournament(TournamentSlabs.Tables[bestIndex]);

            }
			else
			{
				// 1. Max and min
				long lMin = BuyInMin;
				long lMax = BuyInMax;

				// 2. Building block
				long lUnit = BigBlind;

				// 4. Fall back
				if (lMin <= 0)
				{
					lMin = lMax;
				}

				// 5. Setting the slider range
				long lDelta = (lMax - lMin);

				// The range is the ceiling of the spread in big blinds, so the top step reaches
				// the maximum even when the spread is not a whole multiple. With min 1000, max
				// 5000 and big blind 300, the spread gives 13 full steps plus 1 for the 100 left
				// over, so maxValue is 14.
				long lCoeff = lDelta / lUnit;
				long lResidual = lDelta % lUnit;

				// Whole numbers keep the slider value an integer step count, which the (int) casts
				// elsewhere rely on.
				m_BuyInSlider.wholeNumbers = true;
				m_BuyInSlider.minValue = 0;
				m_BuyInSlider.maxValue = lCoeff + (lResidual > 0 ? 1 : 0);

				// 5. Setting the slider value
				// we want to get the multiple of the block which is nearest to the on hand amount
				// Doing it in using binary search which will min(log(n)) time

				// binary search

				int lowerBound = 0;
				int upperBound = (int)m_BuyInSlider.maxValue;
				int bestMatch = upperBound;
				// Searches for the highest step whose amount is at or below the balance, relying
				// on amounts rising with the step. The loop is skipped when the balance covers the
				// top step, and each pass either narrows the bounds or breaks.
				while (currentAcctChipAmmount < GetSelectedValue(upperBound))
				{
					int middle = lowerBound + (upperBound - lowerBound) / 2;
					long middleValue = GetSelectedValue(middle);

					// Once the bounds are adjacent, middle equals lowerBound and bisection can
					// make no progress, so the candidates are checked from highest to lowest. With
					// the amounts above and a balance of 2600, the bounds close on steps 5 and 6
					// (2500 and 2800), and step 5 is chosen.
					if (middle == lowerBound || middle == upperBound)
					{
						// These checks accept an exact match; if nothing is at or below the chips
						// the top step stays selected.
						if (currentAcctChipAmmount >= GetSelectedValue(upperBound))
						{
							bestMatch = upperBound;
							break;
						}

						if (currentAcctChipAmmount >= GetSelectedValue(middle))
						{
							bestMatch = middle;
							break;
						}

						if (currentAcctChipAmmount >= GetSelectedValue(lowerBound))
						{
							bestMatch = lowerBound;
							break;
						}

						break;
					}
					else if (currentAcctChipAmmount < middleValue)
					{
						upperBound = middle;
					}
					else if (currentAcctChipAmmount > middleValue)
					{
						lowerBound = middle;
					}
					else
					{
						// Exact hit: with the amounts above, a balance of 2500 lands here at step
						// 5 on the third pass.
						bestMatch = middle;
						break;
					}
				}

				m_BuyInSlider.value = bestMatch;

				BuyInSelectedValue = GetSelectedValue(bestMatch);

				// d. Setting the table option buy in max applied toggle on
				TableOptionsBuyInAtMaxToggle = m_BuyInSlider.value == m_BuyInSlider.maxValue;
			}


        }

        public void HideTableOptions(bool a_bHideFlag)
        {
            m_TableOptionsBuyInAtMaxToggle.transform.gameObject.SetActive(!a_bHideFlag);
            m_TableOptionsAutoRebuyToggle.transform.gameObject.SetActive(!a_bHideFlag);
        }

        public bool TableOptionsBuyInAtMaxToggle
        {
            get { return m_TableOptionsBuyInAtMaxToggle.isOn; }
            set { m_TableOptionsBuyInAtMaxToggle.isOn = value; }
        }

        /// <summary>
        /// Runs when the buy-in-at-max toggle changes. Turning it on moves the slider to the top
        /// step if the balance covers that amount. Otherwise the toggle is switched back off and
        /// UpdateData reselects the highest affordable step. Turning it off changes nothing.
        /// </summary>
        public void OnTableOptionsBuyInAtMaxToggle()
        {
            if (TableOptionsBuyInAtMaxToggle)
            {
                long currentAcctChipAmmount = SingletonBehaviour<AccountManager>.Instance.PlayerChips;

                // b. Defaulting the value
                int selectedValue = (int)m_BuyInSlider.maxValue;

                // c. Validating the max value with your chips
                if (currentAcctChipAmmount < GetSelectedValue(selectedValue))
                {
                    TableOptionsBuyInAtMaxToggle = false;

                    UpdateData();
                }
                else
                {
                    m_BuyInSlider.value = selectedValue;
                }
            }
        }

        public bool TableOptionsAutoRebuyToggle
        {
            get { return m_TableOptionsAutoRebuyToggle.isOn; }
            set { m_TableOptionsAutoRebuyToggle.isOn = value; }
        }

        /// <summary>
        /// Callbacks accumulate, so registering the same delegate twice makes it run twice per
        /// confirm.
        /// </summary>
        public void SetConfirmButtonCallback(Action a_callback)
        {
            m_onConfirmRequest += a_callback;
        }

        public void OnBuyInConfirmRequest()
        {
            if (m_onConfirmRequest != null)
            {
                m_onConfirmRequest();
            }
        }

        public void SetTableSliderChangeCallback(Action a_callback)
        {
            m_onSliderChangeRequest += a_callback;
        }
        public void ShowIAPOnPlayButton(bool a_bFlag)
        {
            var buttons = GetComponentsInChildren<THButton>(true);
            if (buttons[0] != null)
            {
                // The first THButton found among the children, inactive ones included, gets the
                // label: buy chips when the flag is set, buy in otherwise.
                buttons[0].Text =  a_bFlag? "Buy Chips": "Buy Into Game";
            }
           
        }

        [SerializeField]
        EntryExitEffectExecuterAuto m_transitioner;
        /// <summary>
        /// Looked up lazily among the children, inactive ones included, and cached after the first
        /// hit.
        /// </summary>
        public EntryExitEffectExecuterAuto Transitioner
        {
            get
            {
                if(m_transitioner == null)
                {
                    m_transitioner = GetComponentInChildren<EntryExitEffectExecuterAuto>(true);
                }
                return m_transitioner;
            }
        }

        /// <summary>
        /// Refreshes the values before sliding in, so the preselection reflects the balance at the
        /// moment of showing; base.Show is not called here.
        /// </summary>
        public override void Show()
        {
            UpdateData();
            Transitioner.SlideIn();
        }

        public void PlaySound(string a_soundKey)
        {
            // PlaySound
            SoundManager.Instance.Play(a_soundKey);
        }


        /// <summary>
        /// Switches panels and heading for the mode. In tournament mode the player-count toggle is
        /// forced to 5 and made non-interactive. UpdateData branches on this flag, so call this
        /// before Show.
        /// </summary>
        public void ShowTournamentOptions(bool a_bShowFlag)
        {
            m_bTournamentMode = a_bShowFlag;

            m_BuyInPanel.SetActive(!m_bTournamentMode);
            m_TournamentPanel.SetActive(m_bTournamentMode);

            // make the playercount toggle always on in tournaments
            m_TableOptionsPlayerCount.interactable = !m_bTournamentMode;


            if (m_bTournamentMode)
            {
                TableOptionsPlayerCount = 5;
                HeadingText = Localization.LocalizationBase<string, Localization.TextData>.Get("buyin_tournament");
            }
            else
            {
                HeadingText = Localization.LocalizationBase<string, Localization.TextData>.Get("buyin_common");
            }



        }

        /// <summary>
        /// Must be set before a tournament-mode Show, since UpdateData and
        /// GetSelectedTableForTournament index its Tables.
        /// </summary>
        public void SetTournamentSlabs(TableOptionData a_TournamentSlabs)
        {
            TournamentSlabs = a_TournamentSlabs;
            }

        public TableEntry GetSelectedTableForTournament()
        {
            // Only meaningful in tournament mode, where the slider range is 0 .. Tables.Count - 1.
            return TournamentSlabs.Tables[(int)m_BuyInSlider.value];
        }

        private TableOptionData TournamentSlabs { get; set; }
        /// <summary>
        /// The selected value becomes the entry's MaxBuyIn, and the three reward labels show its
        /// rewards with the localized currency prefix.
        /// </summary>
        void UpdateValueForTournament(TableEntry a_Table)
        {

            BuyInSelectedValue = a_Table.MaxBuyIn;

            m_TournamentTextBoxReward1st.Text = Localization.LocalizationBase<string, Localization.TextData>.Get("$") + Misc.ConvertToCurrencyString(a_Table.Reward1st);
            m_TournamentTextBoxReward2nd.Text = Localization.LocalizationBase<string, Localization.TextData>.Get("$") + Misc.ConvertToCurrencyString(a_Table.Reward2nd);
            m_TournamentTextBoxReward3rd.Text = Localization.LocalizationBase<string, Localization.TextData>.Get("$") + Misc.ConvertToCurrencyString(a_Table.Reward3rd);
        }

        public THGame.GameSpeed TableOptionsGameSpeed
        {
            // Only two states are read back: toggle on means eFast, off means eNormal.
            get { return m_TableOptionsGameSpeed.isOn ? THGame.GameSpeed.eFast : THGame.GameSpeed.eNormal; }
            set 
            {
                switch(value)
                {
                    // eSlow leaves the toggle as it is, but the animation handler is still told
                    // the current state.
                    case THGame.GameSpeed.eSlow:
                        break;
                    case THGame.GameSpeed.eNormal:
                        m_TableOptionsGameSpeed.isOn = false;
                        break;
                    case THGame.GameSpeed.eFast:
                        m_TableOptionsGameSpeed.isOn = true;
                        break;
                }
                
                m_TAHTableOptionsGameSpeed.OnStateChanged(m_TableOptionsGameSpeed);     
            }
        }

        public void OnTableOptionsGameSpeedToggle()
        {
            m_TAHTableOptionsGameSpeed.OnStateChanged(m_TableOptionsGameSpeed);
        }

        public int TableOptionsPlayerCount
        {
            get {                      
                // On means 5 seats, off means 9.
                return m_TableOptionsPlayerCount.isOn ? 5 : 9; 

            }
            set 
            { 
                // Only 9 turns the toggle off; any other value turns it on and so reads back as 5.
                if( value ==  9 )
                    m_TableOptionsPlayerCount.isOn = false;
                else
                    m_TableOptionsPlayerCount.isOn = true;


                m_TAHTableOptionsPlayerCount.OnStateChanged(m_TableOptionsPlayerCount); 
            }
        }

        public void OnTableOptionsPlayerCountToggle()
        {
            m_TAHTableOptionsPlayerCount.OnStateChanged(m_TableOptionsPlayerCount);
        }        
    }
}
