/*
 * Copies an Inspector-set sorting layer ID and sorting order onto this object's Renderer once, in
 * Start, and only during play.
 */
using UnityEngine;

namespace GaltaRio.ToolBox.UI
{
	public class SetSortingLayerByID : MonoBehaviour
	{
		[SerializeField]
		private int m_LayerID;

		[SerializeField]
		private int m_SortingOrder;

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
			// Does nothing when the object has no Renderer.
			if (renderer != null)
			{
				renderer.sortingLayerID = m_LayerID;
				renderer.sortingOrder = m_SortingOrder;
			}
		}
	}
}
