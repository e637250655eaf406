/*
 * Drop-down helper that copies one option's label into a set of Text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GaltaRio.ToolBox.Utilities.UI
{
    public class DropDownListHelper : MonoBehaviour
    {
        #region - Members -
        public List<Text> m_txtSelected;
        public GameObject m_goDropDownObjectPanel; 
        #endregion

        #region - Methods -
        /// <summary>
        /// Writes the same string into every listed Text; the list must be assigned.
        /// </summary>
        public void UpdateSelectedValue(string a_strValue)
        {
            for (int i = 0; i < m_txtSelected.Count; i++)
            {
                m_txtSelected[i].text = a_strValue;
            }
        }

        /// <summary>
        /// Reads the first Text under the child at a_iIndex, inactive ones included, and shows it.
        /// An out-of-range index, a missing panel or a child with no Text leaves the labels as they
        /// were.
        /// </summary>
        public void setSelected(int a_iIndex)
        {
            if (m_goDropDownObjectPanel != null)
            {
                Transform panelDropdown = m_goDropDownObjectPanel.transform;

                for (int i = 0; i < panelDropdown.childCount; i++)
                {
                    if (i == a_iIndex)
                    {
                        Text textField = panelDropdown.GetChild(i).GetComponentInChildren<Text>(true);

                        if (textField != null)
                        {
                            UpdateSelectedValue(textField.text);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
