using GaltaRio.ToolBox.UI;
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI
{
	/// <summary>
	/// The player's bar at the top of a screen: name, avatar, level, coins and level progress.
	/// </summary>
	public class TopBarUIConnector : MonoBehaviour
	{
		[SerializeField] private UILabel m_name;
		[SerializeField] private AvatarLabel m_avatar;
		[SerializeField] private UILabel m_level;
		[SerializeField] private UILabel m_coins;
		[SerializeField] private ProgressBar m_progress;

		public string Name
		{
			set { m_name.Text = value; }
		}

		public string AvatarURL
		{
			set { m_avatar.setAvatar(value); }
		}

		public string LevelText
		{
			set { m_level.Text = value; }
		}

		public string CoinText
		{
			set { m_coins.Text = value; }
		}

		public float ProgressFraction
		{
			set { m_progress.Value = value; }
		}
	}
}
