/*
 * Profile screen contract that pushes player stats as display strings. Name editing can be
 * switched on, with the edited name reported through a callback. An avatar picker is filled by
 * URL, and the chosen URL comes back through another callback.
 */
using System;
using GaltaRio.ToolBox.CardUtils;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Player Profile
    /// </summary>
	public interface IPlayerProfileUI : IUIImplementor
	{
        string PlayerNameText { get; set; }
        bool PlayerNameTextEditable { get; set; }
        void SetEditedPlayerNameCallback(Action<string> a_callback);

        string PlayerAvatarURL { get; set; }
        string PlayerCoinsText { get; set; }
        string PlayerLevelText { get; set; }
        string PlayerGamesPlayedText { get; set; }
        string PlayerGamesWonText { get; set; }
        string PlayerBiggestWinText { get; set; }
        string PlayerBiggestLossText { get; set; }
        string PlayerBestHandText { get; set; }
        string PlayerIDText { get; set; }
        /// <summary>
        /// This is set-only: the best-hand cards are pushed as a Card array, and there is no
        /// getter.
        /// </summary>
        Card[] PlayerBestHandCards { set; }

        IUIAvatarSelect AvatarSelect { get; }
        void AddAvatarSelectEntry(string a_strAvatarURL);
        void ClearAvatarEntries();
        void SetEditedPlayerAvatarCallback(Action<string> a_callback);
        void CloseAvatarSelectScreen();

        void OnDataRetrievalComplete();
	}
}
