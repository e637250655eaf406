/*
 * Cycles a label/value pair through a list of entries on a timer: assigning DataList restarts the
 * cycle and shows the first entry at once, and Update advances one entry each time the summed
 * frame time reaches m_fInterval.
 */
using System.Collections.Generic;
using GaltaRio.ToolBox.UI;
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI
{
	/// <summary>
	/// Shows the label and value of each entry in turn, a new one every interval.
	/// </summary>
	public class DataRotator : MonoBehaviour
	{
		public class DataEntry
		{
			public string Label { get; private set; }
			public string Value { get; private set; }

			public DataEntry(string a_label, string a_value)
			{
				Label = a_label;
				Value = a_value;
			}
		}

		[SerializeField] private UILabel m_label;
		[SerializeField] private UILabel m_value;
		[SerializeField] private float m_fInterval = 3.0f;

		private List<DataEntry> m_dataList = new List<DataEntry>();
		private int m_iIndex;
		private float m_fElapsed;

		public List<DataEntry> DataList
		{
			set
			{
				// A null list is stored as empty, so Update and ShowCurrent need no null check.
				m_dataList = value ?? new List<DataEntry>();
				m_iIndex = 0;
				m_fElapsed = 0;
				ShowCurrent();
			}
		}

		private void Update()
		{
			if (m_dataList.Count == 0)
			{
				return;
			}
			m_fElapsed += Time.deltaTime;
			if (m_fElapsed >= m_fInterval)
			{
				// Elapsed time goes back to zero rather than down by the interval, so any
				// overshoot is dropped; with 3 entries the index runs 0, 1, 2, 0.
				m_fElapsed = 0;
				m_iIndex = (m_iIndex + 1) % m_dataList.Count;
				ShowCurrent();
			}
		}

		private void ShowCurrent()
		{
			if (m_dataList.Count > 0)
			{
				m_label.Text = m_dataList[m_iIndex].Label;
				m_value.Text = m_dataList[m_iIndex].Value;
			}
		}
	}
}
