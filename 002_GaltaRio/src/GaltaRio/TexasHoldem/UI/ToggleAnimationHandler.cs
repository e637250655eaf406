/*
 * Moves a handle to a toggle's on or off position when OnStateChanged is called, sliding over
 * m_fDuration seconds while active and jumping otherwise.
 */
using System.Collections;
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI
{
	/// <summary>
	/// Slides a toggle's handle to its on or off position when the toggle's state changes.
	/// </summary>
	public class ToggleAnimationHandler : MonoBehaviour
	{
		[SerializeField] private Transform m_handle;
		[SerializeField] private Vector3 m_onPosition;
		[SerializeField] private Vector3 m_offPosition;
		[SerializeField] private float m_fDuration = 0.2f;

		public void OnStateChanged(UnityEngine.UI.Toggle a_toggle)
		{
			// A new change cancels a slide in progress, and the next slide starts from where the
			// handle stopped.
			StopAllCoroutines();
			Vector3 l_target = a_toggle.isOn ? m_onPosition : m_offPosition;
			if (gameObject.activeInHierarchy && m_fDuration > 0)
			{
				StartCoroutine(Slide(l_target));
			}
			else
			{
				m_handle.localPosition = l_target;
			}
		}

		private IEnumerator Slide(Vector3 a_target)
		{
			Vector3 l_start = m_handle.localPosition;
			for (float l_fTime = 0; l_fTime < m_fDuration; l_fTime += Time.deltaTime)
			{
				m_handle.localPosition = Vector3.Lerp(l_start, a_target, l_fTime / m_fDuration);
				yield return null;
			}
			// The loop ends before the fraction reaches 1, e.g. 0.2 s at about 0.016 s per frame
			// stops near 0.19 s, so the handle is put exactly on the target.
			m_handle.localPosition = a_target;
		}
	}
}
