using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.ToolBox.UI
{
	/// <summary>
	/// A text box over the engine's InputField on the same object; its edits reach OnValueChange
	/// and OnEndEdit.
	/// </summary>
	[RequireComponent(typeof(InputField))]
	public class UITextBox : UIElement
	{
		private InputField UnityInputField
		{
			get { return GetComponent<InputField>(); }
		}

		public string Text
		{
			get { return UnityInputField.text; }
			set { UnityInputField.text = value; }
		}

		protected override void Start()
		{
			base.Start();
			UnityInputField.onValueChanged.AddListener(OnValueChange);
			UnityInputField.onEndEdit.AddListener(OnEndEdit);
		}

		protected virtual void OnValueChange(string a_text)
		{
		}

		protected virtual void OnEndEdit(string a_text)
		{
		}
	}
}
