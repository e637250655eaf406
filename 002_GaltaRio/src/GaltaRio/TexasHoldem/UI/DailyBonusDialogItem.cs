/*
 * One panel of the daily bonus dialog with two lines of text, read and written straight through to
 * the assigned Text components.
 */
using GaltaRio.ToolBox.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
	public class DailyBonusDialogItem : UIElement
	{
		[SerializeField]
		private Text m_upperText;
		[SerializeField]
		private Text m_lowerText;

		public string UpperText
		{
			get { return m_upperText.text; }
			set { m_upperText.text = value; }
		}

		public string LowerText
		{
			get { return m_lowerText.text; }
			set { m_lowerText.text = value; }
		}
	}
}
