using UnityEngine;

namespace GaltaRio.ToolBox.UI
{
	/// <summary>
	/// A slider over the engine's Slider on the same object, with the same value members.
	/// </summary>
	[RequireComponent(typeof(UnityEngine.UI.Slider))]
	public class UISlider : UIElement
	{
		private UnityEngine.UI.Slider UnitySliderComponent
		{
			get { return GetComponent<UnityEngine.UI.Slider>(); }
		}

		public float value
		{
			get { return UnitySliderComponent.value; }
			set { UnitySliderComponent.value = value; }
		}

		public float minValue
		{
			get { return UnitySliderComponent.minValue; }
			set { UnitySliderComponent.minValue = value; }
		}

		public float maxValue
		{
			get { return UnitySliderComponent.maxValue; }
			set { UnitySliderComponent.maxValue = value; }
		}

		public bool wholeNumbers
		{
			get { return UnitySliderComponent.wholeNumbers; }
			set { UnitySliderComponent.wholeNumbers = value; }
		}
	}
}
