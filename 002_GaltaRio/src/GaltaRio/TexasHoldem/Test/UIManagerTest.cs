/*
 * Shows and hides the login and loading UIs through UIManager on button presses, checking each
 * lookup for null before calling ShowExclusive or Hide.
 */
using GaltaRio.ToolBox.UI;
using GaltaRio.TexasHoldem.UI;
using UnityEngine;

namespace GaltaRio.TexasHoldem.Test
{
    public class UIManagerTest : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            UIManager.Init();
            
            // Looks up the login implementor once, right after Init, and does not keep the result.
            UIManager.GetImplementor<ILoginUI>();
        }

        void OnGUI()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Show Login"))
            {
                // Each press fetches the implementor again, and a null result skips the call
                // instead of throwing.
                ILoginUI ui = UIManager.GetImplementor<ILoginUI>();
                
                if(ui != null)
                    ui.ShowExclusive();
            }
            if (GUILayout.Button("Hide Login"))
            {
                ILoginUI ui = UIManager.GetImplementor<ILoginUI>();
                
                if(ui != null)
                    ui.Hide();
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            // The loading row works like the login row: ShowExclusive on show and Hide on hide,
            // with the same null guard.
            if (GUILayout.Button("Show Loading"))
            {
                ILoadingUI ui = UIManager.GetImplementor<ILoadingUI>();
                
                if(ui != null)
                    ui.ShowExclusive();
            }
            if (GUILayout.Button("Hide Loading"))
            {
                ILoadingUI ui = UIManager.GetImplementor<ILoadingUI>();
                
                if(ui != null)
                    ui.Hide();
            }
            GUILayout.EndHorizontal();
        }
    }
}
