using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.ToolBox.UI
{
	/// <summary>
	/// A button over the engine's Button on the same object; Activated is its interactable flag.
	/// </summary>
	[RequireComponent(typeof(Button))]
	public class UIButton : UIElement
	{
		public Button UnityButton
		{
			get { return GetComponent<Button>(); }
		}

		public bool Activated
		{
			get { return UnityButton.interactable; }
			set { UnityButton.interactable = value; }
		}
	}
}
