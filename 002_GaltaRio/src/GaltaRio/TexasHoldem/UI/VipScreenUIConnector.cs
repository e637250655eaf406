/*
 * Links the VIP screen to its widgets. The typed code is spread one character per label box, and
 * Enter and Create are enabled only when the input length equals the number of boxes. Clicks are
 * forwarded to the target VipScreen. The entry and exit effect comes from an
 * EntryExitEffectExecuter that Awake finds among the children, inactive ones included.
 */
using GaltaRio.ToolBox.Services;
using GaltaRio.ToolBox.Framework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GaltaRio.ToolBox.UI;

namespace GaltaRio.TexasHoldem.UI
{
    class VipScreenUIConnector : UIConnectorBase<VipScreen>
    {
        [SerializeField]
        List<UILabel> m_CodeTextBoxes;

        [SerializeField]
        InputField m_CodeTextInputField;

        [SerializeField]
        Button m_buttonEnter;

        [SerializeField]
        Button m_buttonCreate;

        EntryExitEffectExecuter m_EntryExitEffectExecuter;

        private void Awake()
        {
            m_EntryExitEffectExecuter = GetComponentInChildren<EntryExitEffectExecuter>(true);
        }

        public string CodeText
        {
            get
            {
                string strCodeText = string.Empty;
                // Joins every box's text in list order.
                foreach(UILabel label in m_CodeTextBoxes)
                {
                    strCodeText += label.Text;
                }
                return strCodeText;
            }
            set
            {
                // Each box is cleared and then gets the character at its index if the value
                // reaches that far; extra characters are dropped. With four boxes, "AB" fills
                // boxes 0 and 1 and leaves 2 and 3 empty. A null value throws here.
                char[] arrCode = value.ToCharArray();
                for(int i = 0; i < m_CodeTextBoxes.Count; i++)
                {
                    m_CodeTextBoxes[i].Text = string.Empty;
                    if (i < arrCode.Length)
                    {
                        m_CodeTextBoxes[i].Text = arrCode[i].ToString();
                    }
                }
            }
        }

        public void OnEnterButtonClicked()
        {
            Target.OnClickEnterRequest();
        }

        public void OnCreateButtonClicked()
        {
            Target.OnClickCreateRequest();
        }

        public void OnCodeInputFieldEditComplete()
        {
            CodeText = m_CodeTextInputField.text;

            // Uses the raw input length, so input longer than the box count leaves both buttons
            // disabled even though every box is filled.
            bool bEnable = m_CodeTextInputField.text.Length == m_CodeTextBoxes.Count;

            m_buttonEnter.interactable = bEnable;

            m_buttonCreate.interactable = bEnable;
        }

        public void onCloseButtonPressed()
        {
            Target.Hide();
        }

        internal void StartFadingOut()
        {
            // The target's onFadingOutComplete performs the actual hide after the exit effect
            // finishes.
            m_EntryExitEffectExecuter.SetVisible(false, () =>
            {
                Target.onFadingOutComplete();
            });
        }

        internal void StartFadingIn()
        {
            m_EntryExitEffectExecuter.SetVisible(true, null);
        }
    }
}
