using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.ToolBox.Utilities.UI
{
	[RequireComponent(typeof(Toggle))]
	public class ToggleButton : MonoBehaviour
	{
		/// <summary>
		/// GameObject to show in Active state of toggle
		/// </summary>
		[Tooltip("GameObject to show in Active state of toggle")]
		public GameObject m_Active;
		/// <summary>
		/// GameObject to show in Inactive state of toggle
		/// </summary>
		[Tooltip("GameObject to show in Inactive state of toggle")]
		public GameObject m_Inactive;
		public Toggle m_Toggle;

		
		private void Awake ()
		{
			m_Toggle = GetComponent<Toggle> ();
			// Both visuals follow every change of isOn, including those made by ToggleValue.
			m_Toggle.onValueChanged.AddListener (Toggle);
			// Syncs the visuals with the initial state, which raises no change event.
			UpdateValue ();
		}
		
		public void Toggle (bool a_bIsOn)
		{
			if (m_Toggle != null)
			{
				if (m_Active != null)
				{
					m_Active.SetActive (a_bIsOn);
				}
				
				if (m_Inactive != null)
				{
					m_Inactive.SetActive (!a_bIsOn);
				}
			}
		}

		/// <summary>
		/// Flipping isOn raises onValueChanged, which calls Toggle to swap the visuals.
		/// </summary>
		public void ToggleValue ()
		{	m_Toggle.isOn = !m_Toggle.isOn;		}

		public void UpdateValue ()
		{	Toggle (m_Toggle.isOn);	}
	}
}
