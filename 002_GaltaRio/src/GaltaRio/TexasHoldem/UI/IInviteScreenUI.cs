/*
 * Contracts for the friend invite screen. Each entry carries an ID plus display fields and
 * selected/invited flags. Entries are added in batches and then removed or selected by that ID,
 * and a single Action is registered for the invite button.
 */
using System;
using System.Collections.Generic;
namespace GaltaRio.TexasHoldem.UI
{
    public interface IInviteScreenEntryUIData
    {
        string ID { get; set; }
        string Avatar { get; set; }
        string DisplayName { get; set; }
        string TextOnRight { get; set; }
        bool SelectedCheck { get; set; }
        bool IsInvited { get; set; }
    }

    /// <summary>
    /// Poker Game - Invite Player
    /// </summary>
    public interface IInviteScreenUI : IUIImplementor
    {
        string TitleText { set; }

        void AddEntries(List<IInviteScreenEntryUIData> a_lstEntries);
        void RemoveEntry(string a_ID);
        List<IInviteScreenEntryUIData> GetSelectedFriends();
        void ClearEntries();
        void ShowLoading(bool a_bShowFlag);
        void SetInviteButtonPressedCallback(Action a_OnInviteButtonPressed);

        void SetSelected(string a_ID, bool a_bSelected);
    }
}
