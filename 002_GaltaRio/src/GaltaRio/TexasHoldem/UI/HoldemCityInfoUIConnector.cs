/*
 * Fills one city card: background image, name, colour strip, the stakes and buy-in of a table, a
 * row of player avatar slots, and the play button with its lock shield. Read(city, retrieving)
 * sets the city visuals and, unless the game list is still being retrieved, the button state.
 * Read(table, city) fills the table panel and may also refresh the button. SetUpPlayButton,
 * SetNoTable and ShowLoadingButton each overwrite the button's icons, label and interactability,
 * so whichever runs last decides what the player sees.
 */
namespace GaltaRio.TexasHoldem.UI
{
	using GaltaRio.ToolBox;
	using GaltaRio.ToolBox.UI;
	using GaltaRio.TexasHoldem.Localization;
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections.Generic;

	internal class HoldemCityInfoUIConnector : UILabel
	{

		/// <summary>
		/// Passes straight through to the text of the m_tableCount label.
		/// </summary>
		public string IndexText { get { return m_tableCount.Text; } set { m_tableCount.Text = value; } }

		#region editor assigned
		[SerializeField]
		private HoldemCityBGLoader m_cityBG;
		[SerializeField]
		private GameObject m_tableInfoPanel;
		[SerializeField]
		private UILabel m_cityName;
		[SerializeField]
		private UILabel m_tableCount;
		[SerializeField]
		private UILabel m_tableStakesValue;
		[SerializeField]
		private UILabel m_tableBuyIn;
		[SerializeField]
		private THButton m_PlayButton;
		[SerializeField]
		private UILabel m_PlayButtonLabel;
		[SerializeField]
		private UILabel m_PlayButtonPlayIcon;
		[SerializeField]
		private UILabel m_PlayButtonLockIcon;

		[SerializeField]
		private GameObject m_LockShieldLevel;
		[SerializeField]
		private UILabel m_LockShieldLevelLabel;

		[SerializeField]
		private List<HoldemAvatarLabel> m_tablePlayers;

		[SerializeField]
		private UILabel m_colorStrip;

		[SerializeField]
		private GameObject m_Loading;


		public Color StripColor
		{
			set
			{
				// The strip is optional, so a colour set without it is simply dropped.
				if (m_colorStrip != null)
				{
					m_colorStrip.UnityGraphic.color = value;
				}
			}
		}

		#endregion

		/// <summary>
		/// A null table hides the whole info panel and leaves the play button untouched. With a
		/// table, a non-null CityInfo is passed to SetUpPlayButton; a null one leaves the button as is.
		/// </summary>
		public void Read(IHoldemTableInfo a_tableInfo, IHoldemCityInfo CityInfo = null)
		{

			if (a_tableInfo == null)
			{
				m_tableInfoPanel.SetActive(false);
				return;
			}
			else
			{
				m_tableInfoPanel.SetActive(true);
			}

			// Builds "<symbol>small / <symbol>big", looking up the localized "$" entry before each
			// amount; the buy-in line below follows the same pattern with the min and max buy-in.
			m_tableStakesValue.Text = LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(a_tableInfo.BlindSmall) + " / " + LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(a_tableInfo.BlindBig);
			m_tableBuyIn.Text = LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(a_tableInfo.BuyInMin) + " / " + LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(a_tableInfo.BuyInMax);


			// Visibility and occupancy are separate tests: with SlotSize 5 and 3 players, slots
			// 0-2 get avatars, slots 3-4 show as empty, and slots 5 and up have their parent
			// object deactivated.
			for (int i = 0; i < m_tablePlayers.Count; i++)
			{
				m_tablePlayers[i].transform.parent.gameObject.SetActive(i < a_tableInfo.SlotSize);

				if (i < a_tableInfo.Players.Length)
				{
					m_tablePlayers[i].SetEmpty(false);
					PlayfabAvatarCacher.GetAvatarForPlayfabID(a_tableInfo.Players[i].ID, m_tablePlayers[i]);
				}
				else
				{
					m_tablePlayers[i].SetEmpty(true);
				}
			}

			if (CityInfo != null)
			{
				SetUpPlayButton(CityInfo);
			}


		}

		private void SetUpPlayButton(IHoldemCityInfo CityInfo)
		{
			if (CityInfo.IsLocked)
			{
				m_PlayButtonPlayIcon.Hide();
				m_PlayButtonLockIcon.Show();
				// Both lock texts insert UnlockLevel into a localized format string.
				m_PlayButtonLabel.Text = string.Format(LocalizationBase<string, TextData>.Get("holdem_play_lock"), CityInfo.UnlockLevel);
				m_LockShieldLevel.SetActive(true);
				m_LockShieldLevelLabel.Text = string.Format(LocalizationBase<string, TextData>.Get("main_scr_holdem_unlock_level"), CityInfo.UnlockLevel);
			}
			else
			{
				m_PlayButtonPlayIcon.Show();
				m_PlayButtonLockIcon.Hide();

				// The affordability check uses the table currently chosen in HoldemUIConnector,
				// not a table passed to this method. With BuyInMin 1000 and 800 chips the label
				// reads "Buy Chips" and the play icon is hidden; with exactly 1000 chips the test
				// is false and the play label is used.
				IHoldemTableInfo l_currentTable = HoldemUIConnector.getCurrentTable();
				bool flag_buy_chips = false;

				// With no current table the flag stays false, so the label falls back to the
				// localized play-now text.
				if(l_currentTable != null)
				{
					flag_buy_chips = l_currentTable.BuyInMin > ToolBox.Framework.SingletonBehaviour<AccountManager>.Instance.PlayerChips;
					if(flag_buy_chips)
					{
						m_PlayButtonPlayIcon.Hide();
					}
				}
				m_PlayButtonLabel.Text = (flag_buy_chips) ? "Buy Chips" : LocalizationBase<string, TextData>.Get("holdem_playnow");
				m_LockShieldLevel.SetActive(false);
			}
		}


		internal void Read(IHoldemCityInfo CityInfo, bool a_bIsRetrivingGameList)
		{
			m_cityBG.setCityBG(CityInfo.ImageURL);
			StripColor = CityInfo.Color;
			m_cityName.Text = CityInfo.Name;

			// While the list is loading, only the city identity changes, and the button keeps
			// whatever state ShowLoadingButton or SetNoTable gave it.
			if (a_bIsRetrivingGameList)
			{
				return;
			}

			// Locked cities get a non-interactable button, and unlocked ones get an interactable
			// one again.
			IsPlayButtonDisabled = CityInfo.IsLocked;
			SetUpPlayButton(CityInfo);
		}

		public void SetNoTable()
		{
			IsPlayButtonDisabled = true;
			m_PlayButtonPlayIcon.Hide();
			m_PlayButtonLockIcon.Show();
            // Also hides the loading indicator, because the search has ended with no result.
            LoadingCity = false;
			m_PlayButtonLabel.Text = LocalizationBase<string, TextData>.Get("holdem_notables_found");
		}


		public void ShowLoadingButton()
		{
			m_PlayButtonPlayIcon.Hide();
			m_PlayButtonLockIcon.Show();
			m_LockShieldLevel.SetActive(false);
			// The table panel is hidden as well; Read with a non-null table turns it back on.
			m_tableInfoPanel.SetActive(false);
			m_PlayButtonLabel.Text = LocalizationBase<string, TextData>.Get("holdem_searching");
			IsPlayButtonDisabled = true;

		}

		/// <summary>
		/// An inverted view of the Unity Button's interactable flag.
		/// </summary>
		public bool IsPlayButtonDisabled
		{
			get { return !m_PlayButton.UnityButton.interactable; }
			set { m_PlayButton.UnityButton.interactable = !value; }
		}

		/// <summary>
		/// Mirrors the m_Loading object's own active flag.
		/// </summary>
		public bool LoadingCity
		{
			get { return m_Loading.activeSelf; }
			set { m_Loading.SetActive(value); }
		}
	}
}
