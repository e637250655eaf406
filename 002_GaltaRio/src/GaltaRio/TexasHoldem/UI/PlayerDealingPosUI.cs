/*
 * Shows at most one of a seat's dealer, small-blind and big-blind markers and reports which one is
 * active. SetButtonType turns the matching marker on and the others off, skips unassigned fields,
 * and hides all three for ButtonType.None.
 */
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI
{
    public class PlayerDealingPosUI : MonoBehaviour
    {
        [SerializeField] GameObject m_dealerButton;
        [SerializeField] GameObject m_smallBlindButton;
        [SerializeField] GameObject m_bigBlindButton;

        public void SetButtonType(ButtonType a_eButtonType)
        {
            if(m_dealerButton != null)
            {
                m_dealerButton.SetActive(a_eButtonType == ButtonType.Dealer);
            }
            if (m_smallBlindButton != null)
            {
                m_smallBlindButton.SetActive(a_eButtonType == ButtonType.SB);
            }
            if (m_bigBlindButton != null)
            {
                m_bigBlindButton.SetActive(a_eButtonType == ButtonType.BB);
            }
        }
        /// <summary>
        /// Checks dealer, then big blind, then small blind, and returns the first active one.
        /// Unlike SetButtonType, it needs all three fields assigned.
        /// </summary>
        public ButtonType GetButtonType()
        {
            if(m_dealerButton.activeSelf)
                return ButtonType.Dealer;

            if(m_bigBlindButton.activeSelf)
                return ButtonType.BB;

            if (m_smallBlindButton.activeSelf)
                return ButtonType.SB;
            return ButtonType.None;
        }
    }
}
