/*
 * Avatar label for a poker seat that always loads with a Plain mask and can show an empty-seat
 * indicator instead of an avatar.
 */
using UnityEngine;
using UnityEngine.UI;


using static GaltaRio.ToolBox.Graphics;
using GaltaRio.ToolBox.Services;
using GaltaRio.ToolBox.UI;

using BestHTTP;

namespace GaltaRio.TexasHoldem.UI
{
	public class HoldemAvatarLabel : AvatarLabel
	{
		#region Properties
		public GameObject m_goEmptySeatIndicator;
		#endregion

		public override void setAvatar (string a_strAvatarName)
		{
			// Resets the label and hides the indicator first; because that clears AvatarURL, the
			// base setAvatar always reloads, even when the URL matches the previous one.
			SetEmpty(false);
			base.setAvatar(a_strAvatarName, true, MaskType.Plain);
		}
			
		public void SetEmpty(bool a_bShowEmptyLabel)
		{
			if(m_goEmptySeatIndicator!= null)
			{
				m_goEmptySeatIndicator.SetActive(a_bShowEmptyLabel);
			}

			AbortLoadingAndRest(false);
			m_loadingObject.SetActive(false);
		}
	}
}
