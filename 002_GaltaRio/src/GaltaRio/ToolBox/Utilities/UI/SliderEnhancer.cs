/*
 * Keeps a Slider's label text matched to its value and, when the fill is a radial 360 filled
 * Image, rotates a handle area to follow it. Awake caches the Slider, subscribes
 * SliderValueChanged and calls it once for the starting value, then inspects the fill image. So
 * that first call runs before circular mode is detected and does not rotate the handle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.ToolBox.Utilities.UI
{
	[RequireComponent(typeof(Slider))]
	public class SliderEnhancer : MonoBehaviour
	{
		/// <summary>
		/// GameObject with Text component to show slider value
		/// </summary>
		[Tooltip("GameObject with Text component to show slider value")]
		public Text m_TextComponent;	
		private Slider m_Slider;

		private bool m_bCirculerFill;
		private int m_iFillClockwise;
		public GameObject m_goHandleSlideArea;
		public GameObject m_goMaskingObject;

		/// <summary>
		/// Label Formater String, This is to provide formating with value or maxvalue
		/// eg: "{0}%" OR both. eg: "{0} of {1}"
		/// </summary>
		[Tooltip("Label Formater String, This is to provide formating with value or "+
		         "maxvalue eg: '{0}%' OR both. eg: '{0} of {1}'")]
		[SerializeField]
		private string formaterString = string.Empty;

		
		private void Awake ()
		{
			m_Slider = GetComponent<Slider> ();
			m_Slider.onValueChanged.AddListener (SliderValueChanged);
			SliderValueChanged (m_Slider.value);


			Image fillImage = null;
			if (m_Slider.fillRect != null)
			{
				fillImage = m_Slider.fillRect.transform.gameObject.GetComponent<Image>();
			}
			if (fillImage != null && fillImage.type == Image.Type.Filled && fillImage.fillMethod == Image.FillMethod.Radial360)
			{
				m_bCirculerFill = true;
				// Set to -1 for clockwise fills and used as the sign of the handle's Z rotation.
				m_iFillClockwise = fillImage.fillClockwise ? -1 : 1;

				if (m_goHandleSlideArea == null)
				{
					// Falls back to a child named "Handle Slide Area" only when none was assigned
					// in the Inspector.
					Transform handleTransform = gameObject.transform.FindChild("Handle Slide Area");
					if (handleTransform != null)
					{
						m_goHandleSlideArea = handleTransform.gameObject;
					}
				}
			}
		}

		/// <summary>
		/// Progress Bar's Display Text Changing Method
		/// </summary>
		/// <param name="a_fValue">Setting Method Parameter</param>
		public void SliderValueChanged (float a_fValue)
		{
			if (m_Slider != null && m_TextComponent != null)
			{
				// An empty format shows the raw value, while a non-empty format that lacks {0}
				// leaves the text unchanged.
				if (string.IsNullOrEmpty (formaterString))
				{
					m_TextComponent.text = a_fValue.ToString ();
				} 
				else if (formaterString.Contains ("{0}"))
				{
					if (formaterString.Contains ("{1}"))
					{
						m_TextComponent.text = string.Format (formaterString, a_fValue, m_Slider.maxValue);
					}
					else
					{
						m_TextComponent.text = string.Format (formaterString, a_fValue);
					}
				}
			}

			if (m_bCirculerFill && m_goHandleSlideArea != null)
			{
				// With value 25 of max 100 this gives 25*360/100 = 90 degrees, negated for
				// clockwise fills.
				m_goHandleSlideArea.transform.rotation = Quaternion.Euler(0, 0, (a_fValue*360/m_Slider.maxValue)*m_iFillClockwise);
	
				if (m_goMaskingObject != null)
				{
					// The mask object's Image and Mask are both turned off above 0.4 and on at or
					// below it. The threshold applies to the raw value and is not scaled by
					// maxValue.
					if (a_fValue > 0.4)
					{
						m_goMaskingObject.GetComponent<Image>().enabled = false;
						m_goMaskingObject.GetComponent<Mask>().enabled = false;
					}
					else
					{
						m_goMaskingObject.GetComponent<Image>().enabled = true;
						m_goMaskingObject.GetComponent<Mask>().enabled = true;
					}
				}
			}
		}
	}
}
