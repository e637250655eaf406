/*
 * Button that exposes its label through Text, which writes directly to the serialized Text
 * component.
 */
using UnityEngine;
using UnityEngine.UI;


namespace GaltaRio.TexasHoldem.UI
{


//================================================================================================================================


	public class THButton : GaltaRio.ToolBox.UI.UIButton
	{
		[SerializeField] private Text m_Text;
		public string Text
		{
			get{ return m_Text.text; }
			set{ m_Text.text = value; }
		}


		protected override void Start()
		{
			base.Start();
		}
	}

//================================================================================================================================

}
