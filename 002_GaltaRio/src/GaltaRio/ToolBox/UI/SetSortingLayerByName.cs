/*
 * Sets the sorting layer (by name) and the sorting order on this object's Renderer and
 * TrailRenderer, once in Start and only during play. The class also runs in edit mode, but Start
 * applies nothing there.
 */
using UnityEngine;

namespace GaltaRio.ToolBox.UI
{
	[ExecuteInEditMode]
	public class SetSortingLayerByName : MonoBehaviour
	{
		[SerializeField]
		private int m_SortingOrder;

		[SerializeField]
		private string m_LayerName = string.Empty;

		private void Start ()
		{
			if (Application.isPlaying)
				ApplySettings ();
		}

		/// <summary>
		/// Applies the settings.
		/// </summary>
		private void ApplySettings ()
		{
			Renderer renderer = GetComponent<Renderer> ();
			if (renderer != null && !string.IsNullOrEmpty (m_LayerName))
			{
				renderer.sortingLayerName = m_LayerName;
				renderer.sortingOrder = m_SortingOrder;
			}
			
			// This branch runs even when m_LayerName is empty, because only the null check guards
			// it.
			TrailRenderer trailRenderer = GetComponent<TrailRenderer> ();
			if (trailRenderer != null)
			{
				trailRenderer.sortingLayerName = m_LayerName;
				trailRenderer.sortingOrder = m_SortingOrder;
			}
		}
	}
}
