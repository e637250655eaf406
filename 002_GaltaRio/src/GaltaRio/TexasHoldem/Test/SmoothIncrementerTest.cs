using GaltaRio.TexasHoldem.UI;
using UnityEngine;

namespace GaltaRio.TexasHoldem.Test
{
    public class SmoothIncrementerTest : MonoBehaviour
    {
        [SerializeField]
        private long m_currentValue;

        [SerializeField]
        private long m_valueToBeAssigned;

        [SerializeField]
        private float m_fDuration = 1.0f;

        private void OnGUI()
        {
            GUILayout.Label("Current value: " + m_currentValue);
            GUILayout.Label("New value to set: " + m_valueToBeAssigned);

            if (GUILayout.Button("Assign"))
            {
                // Do reports values through AssignCurrentValue, so the label shows each value it passes.
                // A new press starts from whatever value is current.
                SmoothIncrementer.Do(AssignCurrentValue, m_currentValue, m_valueToBeAssigned, m_fDuration);
            }
        }

        private void AssignCurrentValue(long a_lValue)
        {
            m_currentValue = a_lValue;
        }


        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
