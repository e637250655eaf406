using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// This class extends a unity toggle with separate events for being switched on and switched off
    /// </summary>
    public class ToggleEventExtender : MonoBehaviour
    {
        [SerializeField]
        private UnityEvent m_onToggleOn;
        [SerializeField]
        private UnityEvent m_onToggleOff;

        private Toggle m_Toggle;
        /// <summary>
        /// Subscribes to the sibling Toggle. Without one, neither event ever fires.
        /// </summary>
        void Awake()
        {
            m_Toggle = GetComponent<Toggle>();
            if (m_Toggle != null)
            {
                m_Toggle.onValueChanged.AddListener(OnToggleChanged);
            }
            else
            {
                //error
            }
        }
        /// <summary>
        /// Passes each value change on to the matching event. Public, so it can also be triggered
        /// by hand.
        /// </summary>
        public void OnToggleChanged(bool a_bToggleValue)
        {
            if (a_bToggleValue)
            {
                m_onToggleOn.Invoke();
            }
            else
            {
                m_onToggleOff.Invoke();
            }
        }
    }
}
