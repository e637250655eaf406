/*
 * One GUI button makes three Show calls in a row on a BonusScreen set in the Inspector, each with
 * two strings and an empty callback.
 */
using UnityEngine;
using GaltaRio.TexasHoldem.UI;

namespace GaltaRio.TexasHoldem.Test
{
    public class BonusScreenTester : MonoBehaviour
    {

        [SerializeField]
        private BonusScreen m_screen;

        void OnGUI()
        {

            if (GUILayout.Button("Show"))
            {

                m_screen.Show("1", "A", () => { });
                m_screen.Show("2", "B", () => { });
                m_screen.Show("3", "C", () => { });
            }
        }
    }
}
