/*
 * Shows a dialog with a title, body text and agree and disagree buttons; OnClick receives the
 * pressed button, reports true or false through OnButtonClickCallback and then hides the element.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using GaltaRio.ToolBox.UI;
    using TMPro;
    using UnityEngine.UI;
    using System;

    public class TNCUI : UIElement
    {
        [UnityEngine.SerializeField]
        TextMeshProUGUI m_titleText;

        [UnityEngine.SerializeField]
        Text m_text;

        [UnityEngine.SerializeField]
        Button m_agreeButton;

        [UnityEngine.SerializeField]
        Button m_disagreeButton;

        public string TitleText
        {
            get
            {
                return m_titleText.text;
            }
            set
            {
                m_titleText.text = value;
            }
        }

        public string Maintext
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

        public Action<bool> OnButtonClickCallback
        {
            set;get;
        }

        /// <summary>
        /// Buttons are matched by reference: the agree button passes true, the disagree button
        /// passes false, and any other button calls nothing. Hide runs on every click, even when no
        /// callback is set.
        /// </summary>
        public void OnClick(Button a_button)
        {
            if (OnButtonClickCallback != null)
            {
                if(a_button == m_agreeButton)
                {
                    OnButtonClickCallback(true);
                }
                if(a_button == m_disagreeButton)
                {
                    OnButtonClickCallback(false);
                }
            }
            Hide();
        }
    }
}
