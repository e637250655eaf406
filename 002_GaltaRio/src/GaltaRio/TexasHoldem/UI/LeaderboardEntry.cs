/*
 * Displays one leaderboard row. Each explicitly implemented interface property reads or writes a
 * serialized label, slider or avatar. Read copies every field from another data object into this
 * row. Rank is stored only as the rank label's text and parsed back on read. The avatar label is
 * looked up among the children when it is not assigned.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using ToolBox.UI;
    using UnityEngine;
    using UnityEngine.UI;

    internal class LeaderboardEntry : UIElement, ILeaderboardEntryUIData
    {
        [SerializeField]
        private UILabel m_IDText = null;
        [SerializeField]
        private UILabel m_details = null;
        [SerializeField]
        private UILabel m_levelName = null;
        [SerializeField]
        private UILabel m_playerName = null;
        [SerializeField]
        private UILabel m_labelRank = null;
        [SerializeField]
        private Slider m_slider = null;
        [Tooltip("retrieves automatically at run time from children if not set.")]
        [SerializeField]
        private AvatarLabel m_avatarLabel = null;
        private string m_strID = string.Empty;

        string ILeaderboardEntryUIData.AvatarURL
        {
            get { return AvatarLabel.AvatarURL; }
            set { this.AvatarLabel.setAvatar(value); }
        }
        string ILeaderboardEntryUIData.DetailsText
        {
            get { return m_details.Text; }
            set
            {
                m_details.Text = value;
                // Alignment is recomputed on every write: null or empty details centre the player
                // name vertically, and any other text anchors it upper-left.
                m_playerName.TextComponent.alignment = string.IsNullOrEmpty(m_details.Text) ? TextAnchor.MiddleLeft : TextAnchor.UpperLeft;
            }
        }
        string ILeaderboardEntryUIData.LevelNameText
        {
            get { return this.m_levelName.Text; }
            set { this.m_levelName.Text = value; }
        }
        float ILeaderboardEntryUIData.LevelProgress
        {
            get { return this.m_slider.value; }
            set { this.m_slider.value = value; }
        }
        string ILeaderboardEntryUIData.PlayerNameText
        {
            get { return this.m_playerName.Text; }
            set { this.m_playerName.Text = value; }
        }
        int ILeaderboardEntryUIData.Rank
        {
            get
            {
                int iRes;
                // If parsing fails, for example on an empty label, TryParse leaves iRes at 0, and
                // 0 is returned.
                int.TryParse(m_labelRank.Text, out iRes);
                return iRes;
            }
            set { m_labelRank.Text = value.ToString(); }
        }
        string ILeaderboardEntryUIData.ID
        {
            get { return m_strID; }
            set
            {
                m_IDText.Text = value;
                // The ID is also kept in a field, so the getter returns the exact string that was
                // set instead of reading it back from the label.
                this.m_strID = value;
            }
        }
        private AvatarLabel AvatarLabel
        {
            get
            {
                if (m_avatarLabel == null)
                {
                    // The result is cached once found; if no child has an AvatarLabel it stays
                    // null and the search runs again on the next access.
                    m_avatarLabel = GetComponentInChildren<AvatarLabel>();
                }

                return m_avatarLabel;
            }
        }

        internal void Read(ILeaderboardEntryUIData a_data)
        {
            // The cast is needed because the properties are implemented explicitly and cannot be
            // reached through this.
            ILeaderboardEntryUIData self = this;
            self.ID = a_data.ID;
            self.AvatarURL = a_data.AvatarURL;
            self.DetailsText = a_data.DetailsText;
            self.LevelNameText = a_data.LevelNameText;
            self.LevelProgress = a_data.LevelProgress;
            self.PlayerNameText = a_data.PlayerNameText;
            self.Rank = a_data.Rank;
        }
    }
}
