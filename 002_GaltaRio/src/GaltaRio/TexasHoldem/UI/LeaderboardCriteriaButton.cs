/*
 * A Toggle with a label: Text reads and writes the label, CriteriaText holds a string that only
 * the assembly can set, and Selected writes isOn.
 */
using UnityEngine;
using UnityEngine.UI;

using GaltaRio.ToolBox.UI;

namespace GaltaRio.TexasHoldem.UI
{
	internal class LeaderboardCriteriaButton : Toggle
	{
		#region Inspector Parameters

		[SerializeField] private UILabel m_label;

		#endregion

		#region Public Methods

		public string CriteriaText
		{
			get; internal set;
		}

		public string Text 
		{
			get
			{ 
				return m_label.Text;
			}
			internal set
			{
				m_label.Text = value;
			}
		}
		
		public bool Selected
		{
			set
			{ 
				isOn = value;
			}
		}
		#endregion
	}
}
