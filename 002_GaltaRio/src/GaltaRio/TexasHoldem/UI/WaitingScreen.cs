/*
 * Waiting overlay with one text line. Show and Hide slide it in and out through an
 * EntryExitEffectExecuterAuto instead of calling the base show and hide.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using GaltaRio.ToolBox.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class WaitingScreen : UIElement
    {
        [SerializeField]
        Text m_text;
        [SerializeField]
        EntryExitEffectExecuterAuto m_transitioner;

        public static WaitingScreen Instance
        {
            get; set;
        }

        public string Text
        {
            get
            {
                return m_text.text;
            }
            set
            {
                m_text.text = value;
            }
        }

        public override void Show()
        {
            Transitioner.SlideIn();
        }

        public override void Hide()
        {
            Transitioner.SlideOut();
        }

        /// <summary>
        /// Sets the text before sliding in, so the new message is already shown during the
        /// transition.
        /// </summary>
        public void Show(string a_text)
        {
            Text = a_text;
            Show();
        }

        public EntryExitEffectExecuterAuto Transitioner
        {
            get
            {
                // When no transitioner was assigned, the first matching component among the
                // children, inactive ones included, is looked up once and cached.
                if (m_transitioner == null)
                {
                    m_transitioner = GetComponentInChildren<EntryExitEffectExecuterAuto>(true);
                }
                return m_transitioner;
            }
        }
    }
}
