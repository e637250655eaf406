/*
 * Initialises UIManager, then shows two rows of buttons that show the login or loading UI
 * exclusively, or hide it, with each UI looked up by its interface.
 */
using GaltaRio.ToolBox.UI;
using GaltaRio.TexasHoldem.UI;
using UnityEngine;

namespace GaltaRio.TexasHoldem.Test
{
    public class UIExclusivenessTest : MonoBehaviour
    {
        void Awake()
        {
            // Awake runs before OnGUI, so the manager is ready before any GetImplementor lookup.
            UIManager.Init();
        }

        void OnGUI()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Show Login"))
            {
                // The implementor is looked up again on each press rather than cached, and it is
                // used directly.
                UIManager.GetImplementor<ILoginUI>().ShowExclusive();
            }
            if (GUILayout.Button("Hide Login"))
            {
                UIManager.GetImplementor<ILoginUI>().Hide();
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Show Loading"))
            {
                UIManager.GetImplementor<ILoadingUI>().ShowExclusive();
            }
            if (GUILayout.Button("Hide Loading"))
            {
                UIManager.GetImplementor<ILoadingUI>().Hide();
            }
            GUILayout.EndHorizontal();

        }
    }
}
