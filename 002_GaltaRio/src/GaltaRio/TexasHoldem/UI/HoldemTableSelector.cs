namespace GaltaRio.TexasHoldem.UI
{
    using UnityEngine;

	/// <summary>
	/// Contains the Unity communication between a HoldemTableSelector and the <see cref="HoldemUIConnector">HoldemUIConnector</see>. <br/>
	/// </summary>
	public class HoldemTableSelector : MonoBehaviour
    {
        
        HoldemUIConnector _holdemUIConnector;

		/// <summary>
		/// When a trigger triggers on this, it goes to the <see cref="HoldemUIConnector">HoldemUIConnector</see> if it's a <see cref="HoldemTableLabel">HoldemTableLabel</see>
		/// </summary>
		private void OnTriggerEnter2D(Collider2D a_other)
        {
            if (_holdemUIConnector != null)
            {
                HoldemTableLabel l_tableLabel = a_other.GetComponent<HoldemTableLabel>();
                if (l_tableLabel != null)
                {
                    HoldemTableLabel.SelectedTable = l_tableLabel;
                    _holdemUIConnector.onTableSelectorTableChange(l_tableLabel);
                }
            }
        }
        /// <summary>
        /// Until this is called, trigger events on the selector are ignored.
        /// </summary>
        internal void setHoldemUIConnector(HoldemUIConnector a_holdemUIConnector)
        {
            _holdemUIConnector = a_holdemUIConnector;
        }
    }
}
