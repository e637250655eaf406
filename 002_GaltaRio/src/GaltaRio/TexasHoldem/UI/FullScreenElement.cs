using UnityEngine;
using GaltaRio.ToolBox.UI;

namespace GaltaRio.TexasHoldem.UI
{
    class FullScreenElement : UIElement
    {
        EntryExitEffectExecuter m_effect;
        private string FULLSCREENCONTEXT = "_fullscreen_";

        public override void Show()
        {
            // The overridden Show uses the full-screen context, while SlideIn calls
            // the base Show.
            ShowExclusive(FULLSCREENCONTEXT);
        }

        /// <summary>
        /// This is looked up once among the children and then cached. If none is found, the slides
        /// throw.
        /// </summary>
        EntryExitEffectExecuter Effect
        {
            get
            {
                if (m_effect == null)
                {
                    m_effect = GetComponentInChildren<EntryExitEffectExecuter>();
                }
                return m_effect;
            }
        }

        public void SlideIn()
        {
            base.Show();
            Effect.SetVisible(true, delegate { });
        }

        public void SlideOut()
        {
            Effect.SetVisible(false, delegate
            {
                // The base Hide runs only once the exit effect has finished.
                base.Hide();
            });
        }
    }
}
