/*
 * Lists friends for table invitations using pooled entries built around a hidden template, and
 * confirms each Invite or Join through a dialog. The expected flow is clearAvatarEntries, then
 * addFriend for each friend or showNoFriends, then getSelectedFriend to collect the toggled
 * entries. Invite sends a push invite. Join checks the player's chips against the table's maximum
 * buy-in, then either disconnects from quick play with the target stored on the game or joins
 * directly. Hiding fades out first and hides the element only when the fade completes.
 */
using System.Collections.Generic;
using System.Linq;
using GaltaRio.TexasHoldem.Localization;
using GaltaRio.ToolBox.UI;
using GaltaRio.ToolBox.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    public class UIInvitePanel : UIElement, IUIInvitePanel
    {
        private const int INDEX_NAME = 0;
        private const int INDEX_NOTIFICATION_ID = 1;
        private const int INDEX_PLAYFAB_ID = 2;
        private const int INDEX_TABLEID = 3;
        private const int INDEX_TABLE_PROPS = 4;
        private const int INDEX_ONLINE_STATUS = 5;

        [SerializeField]
        private UIInvitePanelFriendEntry m_Friend;

        [SerializeField]
        private GameObject m_Loading;

        [SerializeField]
        private GameObject m_NoFriends;

        [SerializeField]
        private EntryExitEffectExecuter m_EntryExitEffectExecuter;

        private List<UIInvitePanelFriendEntry> m_lstFriends = new List<UIInvitePanelFriendEntry>();

        void IUIInvitePanel.clearAvatarEntries()
        {
            // Makes sure the pool has its base object before entries are returned to it.
            AssignPoolerBase();

            m_Loading.SetActive(true);
            m_NoFriends.SetActive(false);

            foreach (UIInvitePanelFriendEntry friend in m_lstFriends)
            {
                // Each entry goes back to the pool and is detached from the list container; the
                // template is hidden again on every pass.
                UnityObjectPooler<UIInvitePanelFriendEntry>.ReturnToPool(friend);
                friend.transform.SetParent(null);
                m_Friend.Hide();
            }

            m_lstFriends.Clear();
        }

        void IUIInvitePanel.showNoFriends()
        {
            m_Loading.SetActive(false);
            m_NoFriends.SetActive(true);
        }

        void IUIInvitePanel.SetVisible(bool a_bShowFlag)
        {
            if (a_bShowFlag) Show(); else Hide();
        }

        void IUIInvitePanel.addFriend(string a_strPlayFabID, string a_strNotificationID, string a_strName, string a_strAvatar, string a_strTableID, string a_strTableProps)
        {
            // Registering the template must happen before RetrieveFromPool, so the pool has its
            // base object.
            AssignPoolerBase();

            m_Loading.SetActive(false);

            UIInvitePanelFriendEntry friend = UnityObjectPooler<UIInvitePanelFriendEntry>.RetrieveFromPool();
            // SetParent keeps the world transform by default, so scale and local position are
            // reset afterwards to sit cleanly in the container.
            friend.transform.SetParent(m_Friend.transform.parent);
            friend.transform.localScale = Vector3.one;
            friend.transform.localPosition = Vector3.zero;

            friend.DisableInvite(false);
            friend.Show();
            
            friend.Avatar = a_strAvatar;
            friend.FriendName = a_strName;
            friend.NotificationID = a_strNotificationID;
            friend.PlayFabID = a_strPlayFabID;
            friend.TableID = a_strTableID;
            friend.TableProps = a_strTableProps;

            // A friend counts as online exactly when a table ID was given; a null or empty ID
            // marks the entry offline and blocks Join.
            friend.Online = !string.IsNullOrEmpty(a_strTableID);

            // Pooled entries can keep an earlier selection, so the toggle is cleared. Passing true
            // finds it even on an inactive child.
            Toggle toggle = friend.GetComponentInChildren<Toggle>(true);
            if (toggle != null)
            {
                toggle.isOn = false;
            }

            m_lstFriends.Add(friend);

            if (m_lstFriends.Count == 0)
            {
                m_NoFriends.SetActive(true);
            }
            else
            {
                m_NoFriends.SetActive(false);
            }
        }

        /// <summary>
        /// Gathers the toggled entries with the IDs each entry holds.
        /// </summary>
        List<PushNotificationManager.InviteList> IUIInvitePanel.getSelectedFriend()
        {
            List<PushNotificationManager.InviteList> la_lstInviteFriend = new List<PushNotificationManager.InviteList>();
            
            foreach (UIInvitePanelFriendEntry friend in m_lstFriends)
            {
                // Entries with no Toggle are never selected.
                Toggle toggle = friend.GetComponentInChildren<Toggle>(true);
                if (toggle != null && toggle.isOn)
                {
                    PushNotificationManager.InviteList invite = new PushNotificationManager.InviteList(friend.PlayFabID, friend.NotificationID);
                    la_lstInviteFriend.Add(invite);
                }
            }

            return la_lstInviteFriend;
        }

        private void AssignPoolerBase()
        {
            // The pool's base object is set only while none is set, using this panel's template,
            // which is then hidden.
            if (UnityObjectPooler<UIInvitePanelFriendEntry>.BaseObject == null)
            {
                UnityObjectPooler<UIInvitePanelFriendEntry>.BaseObject = m_Friend;
                m_Friend.Hide();
            }
        }

        public void Invite(UIInvitePanelFriendEntry a_FriendEntry)
        {
            // On Yes, the push invite goes out only when the entry has a notification ID. The
            // entry is marked invited either way, so its button is disabled even when nothing was
            // sent.
            MessageBox.ShowOKCancel(string.Empty, string.Format(LocalizationBase<string, TextData>.Get("notif_join_fr_tabl_ofline_inv_confrm", string.Empty), a_FriendEntry.FriendName), null,
                LocalizationBase<string, TextData>.Get("msg_btn_yes", string.Empty), LocalizationBase<string, TextData>.Get("msg_btn_no", string.Empty), (bool a_bAction) =>
                {
                    if (a_bAction)
                    {
                        if (!string.IsNullOrEmpty(a_FriendEntry.NotificationID))
                        {
                            List<PushNotificationManager.InviteList> la_lstInviteFriend = new List<PushNotificationManager.InviteList>();
                            PushNotificationManager.InviteList invite = new PushNotificationManager.InviteList(a_FriendEntry.PlayFabID, a_FriendEntry.NotificationID);
                            la_lstInviteFriend.Add(invite);
                            PushNotificationManager.Instance.SendJoinTableInvite(la_lstInviteFriend.ToArray());
                        }

                        a_FriendEntry.DisableInvite(true);
                    }
                },
                false);
        }

        public void Join(UIInvitePanelFriendEntry a_FriendEntry)
        {
            MessageBox.ShowOKCancel(string.Empty, string.Format(LocalizationBase<string, TextData>.Get("notif_join_fr_tabl_confrm_msg", string.Empty), a_FriendEntry.FriendName), null,
                LocalizationBase<string, TextData>.Get("msg_btn_yes", string.Empty), LocalizationBase<string, TextData>.Get("msg_btn_no", string.Empty), (bool a_bAction) =>
                {
                    // Declining, or an entry without table properties, does nothing and leaves the
                    // panel open.
                    if (a_bAction == true && string.IsNullOrEmpty(a_FriendEntry.TableProps) == false)
                    {
                        var tableInfo = new SocialDataHandler.TableInfo();
                        SocialDataHandler.TableInfo.UpdateFromCSV(a_FriendEntry.TableProps, ref tableInfo);
                        // Joining needs at least the table's maximum buy-in in chips. For example,
                        // 400 chips against a 500 maximum shows the funds message and returns
                        // before Hide.
                        if (AccountManager.Instance.PlayerChips < tableInfo.MaxBuyIn)
                        {
                            MessageBoxPresets.ShowInsufficientFundsToJoinTableMessage();
                            return;
                        }
                        // The exact-type check sends any subclass of StateQuickPlay down the
                        // direct-join path. In quick play, the table ID, buy-in and game mode are
                        // stored on THGame with the after-disconnect flag set, and then the game
                        // disconnects.
                        if(THGame.Instance.CurrentState.GetType() == typeof(StateQuickPlay))
                        {
                            THGame.Instance.JoinInvitedTableAfterDisconnect = true;
                            THGame.Instance.InvitedTableGameMode = tableInfo.GameType;
                            THGame.Instance.TableIDToJoin = a_FriendEntry.TableID;
                            THGame.Instance.TableMaxBuyIn = tableInfo.MaxBuyIn;
                            ((StateQuickPlay)THGame.Instance.CurrentState).DisconnectFromGame();
                        }
                        else
                        {
                            THGame.Instance.OnJoinVipTable(a_FriendEntry.TableID, tableInfo.MaxBuyIn, tableInfo.GameType);
                        }

                        // Starts the fade-out; the element is hidden when the fade finishes.
                        Hide();
                    }
                },
                false);
        }

        void Awake()
        {
            // Replaces any serialized reference with the first executer among the children,
            // inactive ones included.
            m_EntryExitEffectExecuter = GetComponentInChildren<EntryExitEffectExecuter>(true);
        }

        internal void StartFadingOut()
        {
            m_EntryExitEffectExecuter.SetVisible(false, onFadingOutComplete);
        }

        internal void StartFadingIn ()
        {
            m_EntryExitEffectExecuter.SetVisible(true, null);
        }

        public override void Show ()
        {
            base.Show();
            StartFadingIn();
        }

        /// <summary>
        /// Does not call base.Hide right away, so the panel stays up during the fade;
        /// onFadingOutComplete hides it afterwards.
        /// </summary>
        public override void Hide ()
        {
            StartFadingOut();
        }

        internal void onFadingOutComplete()
        {
            base.Hide();
        }
    }
}
