/*
 * Game-specific slider type that adds no behaviour of its own to the toolbox slider.
 */
using UnityEngine;
using UnityEngine.UI;


namespace GaltaRio.TexasHoldem.UI
{


//================================================================================================================================


	public class Slider : GaltaRio.ToolBox.UI.UISlider
	{
		protected override void Start()
		{
			base.Start();
		}
	}

//================================================================================================================================

}
