/*
 * Holds one friend row of the invite panel: the name label, the avatar, the IDs and table
 * properties the panel reads back for invites and joins, and the state of the Invite and Join
 * buttons.
 */
using GaltaRio.TexasHoldem.Localization;
using GaltaRio.ToolBox.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    public class UIInvitePanelFriendEntry : UIElement
    {
        [SerializeField]
        private Text m_FriendName;

        [SerializeField]
        private AvatarLabel m_Avatar;

        /// <summary>
        /// Unlike the other IDs it starts null. The panel tests it with IsNullOrEmpty, so null and
        /// empty behave alike.
        /// </summary>
        private string m_NotificationID;

        [SerializeField]
        private Text m_InviteButtonText;
        
        [SerializeField]
        private GameObject m_InviteButtonDisableMask;

        [SerializeField]
        private Image m_InviteButtonImage;

        [SerializeField]
        private GameObject m_JoinButtonDisableMask;

        [SerializeField]
        private Image m_JoinButtonImage;

        [SerializeField]
        private GameObject m_Online;

        [SerializeField]
        private GameObject m_Offline;

        [SerializeField]
        private Text m_OnlineStatus;

        private string m_PlayFabID = string.Empty;

        private string m_TableID = string.Empty;

        private string m_TableProps = string.Empty;

        public string FriendName
        {
            get
            {
                // The name is stored only in the label, so reading it returns whatever the label
                // shows.
                return m_FriendName.text;
            }
            set
            {
                m_FriendName.text = value;
            }
        }

        public string Avatar
        {
            set
            {
                m_Avatar.setAvatar(value);
            }
        }

        public string NotificationID
        {
            get
            {
                return m_NotificationID;
            }
            set
            {
                m_NotificationID = value;
            }
        }

        public string PlayFabID
        {
            get
            {
                return m_PlayFabID;
            }
            set
            {
                m_PlayFabID = value;
            }
        }

        public string TableID
        {
            get
            {
                return m_TableID;
            }
            set
            {
                m_TableID = value;
            }
        }

        public string TableProps
        {
            get
            {
                return m_TableProps;
            }
            set
            {
                m_TableProps = value;
            }
        }

        public void DisableInvite(bool a_bFlag)
        {
            // Passing true shows the localized "invited" text, covers the button with its mask and
            // stops the image from catching raycasts, so it can't be clicked again. Passing false
            // restores all three.
            m_InviteButtonText.text = a_bFlag == true ? LocalizationBase<string, TextData>.Get("invited", string.Empty) : LocalizationBase<string, TextData>.Get("invite", string.Empty);
            m_InviteButtonDisableMask.SetActive(a_bFlag);
            m_InviteButtonImage.raycastTarget = !a_bFlag;
        }

        public bool Online
        {
            set
            {
                m_Online.SetActive(value);
                m_Offline.SetActive(!value);
                // Offline entries get the Join mask and an image that ignores raycasts, so Join
                // can't be pressed. Online entries get the reverse. Either way the status text is
                // set to the matching localized string.
                m_JoinButtonDisableMask.SetActive(!value);
                m_JoinButtonImage.raycastTarget = value;

                if (value == true)
                {
                    m_OnlineStatus.text = LocalizationBase<string, TextData>.Get("online", string.Empty);
                }
                else
                {
                    m_OnlineStatus.text = LocalizationBase<string, TextData>.Get("offline", string.Empty);
                }
            }
        }
    }
}
