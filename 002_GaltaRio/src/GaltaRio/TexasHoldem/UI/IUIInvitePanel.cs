/*
 * Friend invite panel contract that can clear its entries, show an empty state and add friends
 * with their identifiers, table ID and table properties. It returns the selected invite entries.
 */
using System.Collections.Generic;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Invite Friend
    /// </summary>
    public interface IUIInvitePanel
    {
        void clearAvatarEntries();
        void showNoFriends();
        void addFriend(string a_strPlayFabIdID, string a_strNotificationID, string a_strName, string a_strAvatar, string a_strTableID, string a_strTableProps);
        List<PushNotificationManager.InviteList> getSelectedFriend();

        void SetVisible(bool a_bShowFlag);
    }
}
