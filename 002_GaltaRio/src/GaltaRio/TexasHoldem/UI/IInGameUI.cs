/*
 * Declares the contract for the in-game table screen. It exposes the table, table-info, invite and
 * profile sub-panels, and takes callbacks for slot, gift, button and action-button presses. The
 * controller pushes state in through setters and methods: button enablement and visibility, raise
 * choices, level progress, chat entries and preselect buttons. Input flows back out through the
 * registered Action delegates.
 */
using System;
using UnityEngine.UI;
using GaltaRio.ToolBox.Utilities;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - In-game UI
    /// </summary>
    public interface IInGameUI : IUIImplementor
    {
        IUITable Table { get; }
        IUITableInfo TableInfo { get; }

        IUIInvitePanel InvitePanel { get; }
        IUIProfilePanel ProfilePanel { get; }

        void SetCallback_OnSlotPressed(Action<IUISlot> a_callback);
        void SetCallback_OnSlotGiftPressed(Action<IUISlot> a_callback);
        void SetCallback_OnButtonPressed(Action<EInGameUIButtons> a_callback);
        void SetCallback_OnActionButtonPressed(Action<EInGameUIActionButtons> a_callback);
        
        void SetActionButtonEnability(EInGameUIActionButtons a_button, bool a_bEnabled);
        void SetActionButtonVisibility(EInGameUIActionButtons a_button, bool a_bVisible);
        void SetButtonEnability(EInGameUIButtons a_button, bool a_bEnabled);

        int SelectedRaiseIndex { get; }
        /// <summary>
        /// Takes a division count, display texts and the maximum raise as a long.
        /// SelectedRaiseIndex reads back the index that was picked.
        /// </summary>
        void SetRaiseIndexText(int a_iDivisions, string[] a_texts, long a_lMaxValue);

        void PlaySound(string a_strAudioClipName);
        /// <summary>
        /// When the caller omits the duration, the default of 3f applies. OnLevelUpdated has the
        /// same default.
        /// </summary>
        void OnDealerSpeaks(string a_strText, float a_fDuration = 3f);

        /// <summary>
        /// These are set-only, so the level text and slider value can be pushed but not read back
        /// through this contract.
        /// </summary>
        string PlayerLevelText { set; }
        float PlayerLevelSlider { set; }
        void OnLevelUpdated(string a_strUpperText, string a_strLowerText, float a_fDuration = 3f);

        //chat

        void ShowChatPresets();
        bool IsShowingChatPresets();
        void ShowChatScreen(bool a_bShowFalg);
        System.Action<string> ChatButtonCallback { get; set; }
        System.Action<string> ChatCustomSendButtonCallback { get; set; }
        EPreSelectUIActions PreselectedUI { get; }
        /// <summary>
        /// Because of params, callers can pass any number of ChatEntry values, including none,
        /// together with the a_bLocalize flag.
        /// </summary>
        void AddChatButtons(bool a_bLocalize, params ChatEntry[] chatEntries);
        void AddChatEntry(string a_imageURL, string a_Text);
        void AddGameActionEntry(string a_imageURL, string a_Text);
        void ClearChatEntries();

        string CallButtonText { get; set; }
        string AllInButtonText { get; set; }
        string RaiseAllInButtonText { get; set; }
        string RaiseAllInButtonTitle { get; set; }

        void ShowPreselectButtons(params EPreSelectUIActions[] a_buttons);
        void HidePreselectButtons(params EPreSelectUIActions[] a_buttons);
        Action OnPreselectedCallActionCallback { get; set; }
        Func<int, string> GetSelectionTextByIndex { get; set; }
        
    }
}
