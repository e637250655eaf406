/*
 * Avatar picker contract: entries are added by URL and can optionally be marked selected, and the
 * chosen URL is reported through a callback.
 */
using System;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Avatar Select
    /// </summary>
    public interface IUIAvatarSelect
    {
        void ClearAvatarEntries();
        void AddAvatarEntry(string a_AvatarURL, bool a_bShowSelected = false);
        void SetEditedPlayerAvatarCallback(Action<string> a_callback);
    }
}
