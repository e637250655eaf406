using UnityEngine;
using UnityEngine.UI;

namespace AsPerSpec
{
	/// <summary>
	/// Turns a carousel of m_stepCount positions one step at a time, wrapping around, and marks
	/// the first and last positions on its indicator toggles.
	/// </summary>
	public class CarouselRotator : MonoBehaviour
	{
		[SerializeField]
		private int m_stepCount = 10;
		[SerializeField]
		private Toggle m_first;
		[SerializeField]
		private Toggle m_last;

		private int m_iCurrent;

		private void Start()
		{
			UpdateIndicators();
		}

		public void Step(bool a_bForward)
		{
			if (m_stepCount <= 0)
			{
				return;
			}
			m_iCurrent = (m_iCurrent + (a_bForward ? 1 : -1) + m_stepCount) % m_stepCount;
			transform.localRotation = Quaternion.Euler(0f, 0f, -360f * m_iCurrent / m_stepCount);
			UpdateIndicators();
		}

		private void UpdateIndicators()
		{
			if (m_first != null)
			{
				m_first.isOn = (m_iCurrent == 0);
			}
			if (m_last != null)
			{
				m_last.isOn = (m_iCurrent == m_stepCount - 1);
			}
		}
	}
}
