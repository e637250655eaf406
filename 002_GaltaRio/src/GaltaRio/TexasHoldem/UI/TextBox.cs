using UnityEngine;

namespace GaltaRio.TexasHoldem.UI
{

	/// <summary>
	///  Event handler for text input fields
	/// </summary>
	internal class TextBox : GaltaRio.ToolBox.UI.UITextBox
	{
		protected override void Start()
		{
			base.Start();
		}
			
		#region Event Handlers 
		/// <summary>
		/// Input changes are ignored; the handlers are intentionally empty overrides.
		/// </summary>
		protected override void OnValueChange(string a_text)
		{
		}

		protected override void OnEndEdit(string a_text)
		{
		}
		#endregion
	}
}
