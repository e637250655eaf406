namespace GaltaRio.TexasHoldem.UI
{
    using UnityEngine;

	/// <summary>
	/// Contains the Unity communication between a HoldemCitySelector and the <see cref="HoldemUIConnector">HoldemUIConnector</see>. <br/>
	/// </summary>
	public class HoldemCitySelector : MonoBehaviour
    {
        /// <summary>
        /// Stays null until setHoldemUIConnector is called; triggers before that are ignored.
        /// </summary>
        HoldemUIConnector _holdemUIConnector;

		/// <summary>
		/// When something 2d triggers this, it goes to the HoldemUIConnector if it's a HoldemCityButton
		/// </summary>
		private void OnTriggerEnter2D(Collider2D a_other)
        {
            if (_holdemUIConnector != null)
            {
                HoldemCityButton l_cityButton = a_other.GetComponent<HoldemCityButton>();

                if (l_cityButton != null)
                {
                    _holdemUIConnector.onCitySelectorCityChange(l_cityButton);
                }
            }
        }
        internal void setHoldemUIConnector(HoldemUIConnector a_holdemUIConnector)
        {
            _holdemUIConnector = a_holdemUIConnector;
        }
    }
}
