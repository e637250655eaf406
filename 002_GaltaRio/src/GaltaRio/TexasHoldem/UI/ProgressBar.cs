/*
 * Progress bar whose Value reads and writes the value of the Unity Slider on the same object.
 */
using UnityEngine;
using UnityEngine.UI;


namespace GaltaRio.TexasHoldem.UI
{


//================================================================================================================================


	[RequireComponent(typeof(UnityEngine.UI.Slider))]
	public class ProgressBar : GaltaRio.ToolBox.UI.UISlider
	{
		[SerializeField, HideInInspector] private UnityEngine.UI.Slider m_slider = null;
		/// <summary>
		/// Lazily fetches and caches the required Slider component the first time it is read.
		/// </summary>
		public UnityEngine.UI.Slider UnitySlider
		{
			get
			{
				if( m_slider == null )
				{
					m_slider = GetComponent<UnityEngine.UI.Slider>();
				}
				return m_slider;
			}
		}


		protected override void Start()
		{
			base.Start();
		}


		#region Interface methods
		public float Value
		{
			get { return UnitySlider.value; }
			set { UnitySlider.value = value; }
		}
		#endregion
	}

//================================================================================================================================

}
