/*
 * Shows queued reward messages one at a time in a sliding panel and credits bonus chips to the
 * local account. Show appends an entry and displays it only when the queue was empty. Each
 * GetNextQueuedMessageAndShow call runs the shown entry's callback, drops that entry, and then
 * either shows the next one or slides the panel out. ShowBonuses queues one message per positive
 * bonus in a login result and fills and opens the daily bonus dialog for a daily streak. It then
 * adds the bonus total to the local chips once and notifies the main menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GaltaRio.TexasHoldem.Localization;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Framework;


namespace GaltaRio.TexasHoldem.UI
{


//================================================================================================================================


	public class BonusScreen : GaltaRio.ToolBox.UI.UIElement
	{
		/// <summary>
		/// The static reward entry points return early without queuing or crediting anything while
		/// this is null.
		/// </summary>
		public static BonusScreen Instance{ get; set; }

		[SerializeField] private Text m_text1;
		[SerializeField] private Text m_text2;

		public string Text1 { get { return m_text1.text; } set { m_text1.text = value; } }
		public string Text2 { get { return m_text2.text; } set { m_text2.text = value; } }
		/// <summary>
		/// Holds the callback of the entry on screen; GetNextQueuedMessageAndShow invokes it once
		/// and then clears it.
		/// </summary>
		public Action OnOKCallback { get; set; }


		private class BonusMessageEntry
		{
			public string text1 = string.Empty;
			public string text2 = string.Empty;
			public System.Action callback = null;
		}
		/// <summary>
		/// First in, first out; index 0 is the entry currently displayed, so the list stays
		/// non-empty while the panel is in.
		/// </summary>
		private List<BonusMessageEntry> m_lstQueuedBonuses = new List<BonusMessageEntry>();
		public void Show(string a_text1, string a_text2, Action a_callback)
		{
			var entry = new BonusMessageEntry();
			entry.text1 = a_text1;
			entry.text2 = a_text2;
			entry.callback = a_callback;
			m_lstQueuedBonuses.Add(entry);

			// A count of 1 means nothing was showing, so later calls only wait in the queue; three
			// Show calls in a row display the first message, and the other two appear on the next
			// two GetNextQueuedMessageAndShow calls.
			if( m_lstQueuedBonuses.Count == 1 )
			{
				ShowImmediate(entry);
			}
		}
		private void ShowImmediate(BonusMessageEntry a_entry)
		{
			Text1 = a_entry.text1;
			Text2 = a_entry.text2;
			OnOKCallback = a_entry.callback;

			Transitioner.SlideIn();
		}
		public void GetNextQueuedMessageAndShow()
		{
			if( OnOKCallback != null )
			{
				OnOKCallback();
				OnOKCallback = null;
			}

			// The head is removed only after its callback has run, so a Show call made from inside
			// the callback finds a count of at least 2, waits, and is displayed right after this
			// removal.
			m_lstQueuedBonuses.RemoveAt(0);
			if( m_lstQueuedBonuses.Count == 0 )
			{
				Transitioner.SlideOut();
			}
			else
			{
				var entry = m_lstQueuedBonuses[0];
				ShowImmediate(entry);
			}
		}


		/// <summary>
		/// The chips are credited right away, not when the player dismisses the message.
		/// </summary>
		internal static void ShowV4VCReward(long a_Chips)
		{
			if( Instance == null )
				return;

			Instance.Show(
				LocalizationManager.Get("v4vc_reward_msg"),
				LocalizationManager.Get("$") + ToolBox.Misc.DigitGroup3(a_Chips.ToString()),
				null
				);

			AccountManager.Instance.OverrideLocalChips(AccountManager.Instance.PlayerChips + a_Chips);
			StateMainMenu.onPlayerDataRetriveComplete(true);
		}


		internal static void ShowBonuses(PandoraLoginRequest.PandoraResult a_Result)
        {
			if (Instance == null)
				return;

			bool bBonusGiven = false;
			// Bonus Rate Us
			if (a_Result.BonusRateUsAmount > 0)
			{
				bBonusGiven = true;
				string chips = LocalizationManager.Get("$") + ToolBox.Misc.DigitGroup3(a_Result.BonusRateUsAmount.ToString());

				Instance.Show(
					LocalizationManager.Get("bonus_msg_rating"),
					chips,
					null
					);
			}


			// Bonus Referred
			if (a_Result.BonusReferred > 0)
            {
				bBonusGiven = true;
				string chips = LocalizationManager.Get("$") + ToolBox.Misc.DigitGroup3(a_Result.BonusReferred.ToString());

				Instance.Show(
					LocalizationManager.Get("bonus_msg_referred"),
					chips,
					null
					);
			}


			// Bonus Referrer
			if (a_Result.BonusReferrer > 0)
			{
				bBonusGiven = true;
				string chips = LocalizationManager.Get("$") + ToolBox.Misc.DigitGroup3(a_Result.BonusReferrer.ToString());

				Instance.Show(
					LocalizationManager.Get("bonus_msg_referrer"),
					chips,
					null
					);
			}


			// Bonus FB Login
			if (a_Result.BonusFBLoginAmount > 0)
			{
				bBonusGiven = true;
				string chips = LocalizationManager.Get("$") + ToolBox.Misc.DigitGroup3(a_Result.BonusFBLoginAmount.ToString());

				Instance.Show(
					LocalizationManager.Get("bonus_msg_fblogin"),
					chips,
					null
					);
			}


			// Bonus Daily Streak
			if (a_Result.BonusDailyAmount > 0)
            {
				bBonusGiven = true;
				// The formatted amount is passed as the argument of the localized daily message
				// format.
				string chips = LocalizationManager.Get("$") + "" + ToolBox.Misc.DigitGroup3(a_Result.BonusDailyAmount.ToString());
				DailyBonusDialog.Instance.TextMessage = string.Format(LocalizationManager.Get("bonus_msg_daily"), chips);

				// On a streak of 1 there is no earlier day to show, so the previous item is
				// hidden.
				if (a_Result.BonusDailyStreak == 1)
				{
					DailyBonusDialog.Instance.ItemPrev.Hide();
				}
				else
				{
					// Days count from 1, so day n reads DailyBonuses[n - 1]; a streak of 3 gives
					// day 2 and DailyBonuses[1].
					int nextStreak = a_Result.BonusDailyStreak - 1;
					if (nextStreak >= THGame.Instance.GameConfig.DailyBonuses.Length)
					{
						// Past the table end, the previous item is pinned to the entry before the
						// last; example with 7 entries and streak 9 gives day 6 and DailyBonuses[5].
						nextStreak = THGame.Instance.GameConfig.DailyBonuses.Length - 1;
					}
					DailyBonusDialog.Instance.ItemPrev.Show();
					DailyBonusDialog.Instance.ItemPrev.UpperText = string.Format(LocalizationManager.Get("bonus_msg_daily_streak"), nextStreak);
					DailyBonusDialog.Instance.ItemPrev.LowerText = LocalizationManager.Get("$") + ToolBox.Misc.DigitGroup3(THGame.Instance.GameConfig.DailyBonuses[nextStreak - 1 ].ToString());
				}


				// A streak past the table end is capped and marked with "+"; with 7 entries and a
				// streak of 9, this shows day 7+ with DailyBonuses[6].
				int nextCurrent = a_Result.BonusDailyStreak;
				if( nextCurrent > THGame.Instance.GameConfig.DailyBonuses.Length )
                {
					nextCurrent = THGame.Instance.GameConfig.DailyBonuses.Length;
					DailyBonusDialog.Instance.ItemCurrent.UpperText = string.Format(LocalizationManager.Get("bonus_msg_daily_streak"), nextCurrent) + "+";
				}
				else
				{
					DailyBonusDialog.Instance.ItemCurrent.UpperText = string.Format(LocalizationManager.Get("bonus_msg_daily_streak"), nextCurrent);
				}
				DailyBonusDialog.Instance.ItemCurrent.LowerText = LocalizationManager.Get("$") + ToolBox.Misc.DigitGroup3(THGame.Instance.GameConfig.DailyBonuses[nextCurrent - 1].ToString());


				// The next item appears only while the table has a further day;
				// DailyBonuses[streak] is the next day's entry because indexes start at 0, so a
				// streak of 3 shows day 4 with DailyBonuses[3].
				if (a_Result.BonusDailyStreak < THGame.Instance.GameConfig.DailyBonuses.Length)
				{
					DailyBonusDialog.Instance.ItemNext.Show();
					DailyBonusDialog.Instance.ItemNext.UpperText = string.Format(LocalizationManager.Get("bonus_msg_daily_streak"), a_Result.BonusDailyStreak + 1);
					DailyBonusDialog.Instance.ItemNext.LowerText = LocalizationManager.Get("$") + ToolBox.Misc.DigitGroup3(THGame.Instance.GameConfig.DailyBonuses[a_Result.BonusDailyStreak].ToString());
				}
				else
				{
					DailyBonusDialog.Instance.ItemNext.Hide();
				}


				// The dialog's action flag is true when the IAP screen should open.
				DailyBonusDialog.Instance.Show((bool a_bAction)=>{
					if( a_bAction )
					{
						StateMainMenu.ShowIAPScreen();
					}
				});
			}


			if (bBonusGiven)
				{
				// All five amounts are added in a single chip update, however many messages were
				// queued.
				AccountManager.Instance.OverrideLocalChips(AccountManager.Instance.PlayerChips + a_Result.BonusDailyAmount + a_Result.BonusFBLoginAmount + a_Result.BonusReferrer + a_Result.BonusReferred + a_Result.BonusRateUsAmount);
				StateMainMenu.onPlayerDataRetriveComplete(true);
			}
		}




		#region Props
		[SerializeField] private EntryExitEffectExecuterAuto m_transitioner;
		/// <summary>
		/// Falls back to searching the children, inactive ones included, when nothing was assigned,
		/// and caches what it finds.
		/// </summary>
		public EntryExitEffectExecuterAuto Transitioner
		{
			get
			{
				if( m_transitioner == null )
				{
					m_transitioner = GetComponentInChildren<EntryExitEffectExecuterAuto>(true);
				}
				return m_transitioner;
			}
		}
		#endregion



		public void PlaySound(string a_soundKey)
		{
			SoundManager.Instance.Play(a_soundKey);
		}
	}



//================================================================================================================================


}
