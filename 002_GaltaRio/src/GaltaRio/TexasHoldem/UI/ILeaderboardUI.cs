/*
 * Leaderboard screen contract in which criteria buttons and entry lists are both keyed by a
 * criteria ID string. Buttons are added, removed and marked selected by that ID, and presses
 * report the ID back through a registered Action<string>. Each criterion's entry list is set and
 * read by the same ID.
 */
using System;
using System.Collections.Generic;

namespace GaltaRio.TexasHoldem.UI
{
    public interface ILeaderboardEntryUIData
    {
        string ID { get; set; }
        string PlayerNameText { get; set; }
        /// <summary>
        /// Rank is a plain int, and nothing in the contract orders entries by it.
        /// </summary>
        int Rank { get; set; }
        string AvatarURL { get; set; }
        float LevelProgress { get; set; }
        string LevelNameText { get; set; }
        string DetailsText { get; set; }
    }

    /// <summary>
    /// Poker Game - Leaderboard
    /// </summary>
	public interface ILeaderboardUI : IUIImplementor
	{
        void AddCriteriaButton(string a_strCriteriaID, string a_textToBeDisplayed);
        void RemoveCriteriaButton(string a_strCriteriaID);
        void SetCriteriaButtonSelected(string a_strCriteriaID, bool a_bIsSelected);
        void SetCriteriaButtonPressedCallback(Action<string> a_onCriteriaButtonPressedCallback);
        List<ILeaderboardEntryUIData> GetEntriesForCriteria(string a_strCriteriaID);
        void SetEntriesForCriteria(string a_strCriteriaID, List<ILeaderboardEntryUIData> a_lstEntries);

        void ClearEntries();
        void ShowLoading(bool a_bShowFlag);

        string PlayerCurrencyText { get; set; }
        void SetBuyChipsButtonCallback(Action a_OnBuyChipsButtonPressed);
	}
}
