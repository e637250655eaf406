using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.ToolBox.UI
{
	/// <summary>
	/// A label over the engine's Text or Image on the same object; setting a text or sprite adds
	/// the widget when the object has none.
	/// </summary>
	public class UILabel : UIElement
	{
		/// <summary>
		/// The object's graphic; an Image is added when it has none.
		/// </summary>
		public Graphic UnityGraphic
		{
			get
			{
				Graphic l_graphic = GetComponent<Graphic>();
				if (l_graphic == null)
				{
					l_graphic = gameObject.AddComponent<Image>();
				}
				return l_graphic;
			}
		}

		public Text TextComponent
		{
			get { return GetComponent<Text>() ?? gameObject.AddComponent<Text>(); }
		}

		public string Text
		{
			get
			{
				Text l_text = TextComponent;
				return l_text != null ? l_text.text : string.Empty;
			}
			set
			{
				Text l_text = TextComponent;
				if (l_text == null)
				{
					l_text = gameObject.AddComponent<Text>();
				}
				l_text.text = value;
			}
		}

		public Sprite Sprite
		{
			set
			{
				Image l_image = GetComponent<Image>();
				if (l_image == null)
				{
					l_image = gameObject.AddComponent<Image>();
				}
				l_image.sprite = value;
			}
		}

		/// <summary>
		/// Sets the color of this label's graphic and of every graphic below it.
		/// </summary>
		public void SetColorAndPropagate(Color a_color)
		{
			UnityGraphic.color = a_color;
			foreach (Graphic l_graphic in GetComponentsInChildren<Graphic>(true))
			{
				l_graphic.color = a_color;
			}
		}
	}
}
