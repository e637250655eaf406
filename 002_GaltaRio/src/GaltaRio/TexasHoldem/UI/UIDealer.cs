/*
 * Shows a line of dealer speech and hides it again after the given number of seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GaltaRio.TexasHoldem;
using GaltaRio.TexasHoldem.UI;
using GaltaRio.ToolBox.UI;

namespace GaltaRio.TexasHoldem.UI
{
    internal class UIDealer : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_text;

        [SerializeField]
        private GameObject m_textObject;

        private Coroutine m_disableCoroutine;

        internal void Speak(string a_strText, float a_fDuration)
        {
            m_textObject.gameObject.SetActive(true);
            m_text.Text = a_strText;
            if (gameObject.activeSelf)
            {
                // The hide timer runs on the game's shared behaviour, and it must be stopped
                // through that same behaviour. Any pending timer is stopped first, so a new line
                // gets its full duration. When this object is inactive no timer starts and the
                // text stays shown.
                MonoBehaviour behaviour = THGame.Instance.THBehaviour;
                if (m_disableCoroutine != null)
                {
                    behaviour.StopCoroutine(m_disableCoroutine);
                }
                m_disableCoroutine = behaviour.StartCoroutine(DisableAfterTime(a_fDuration));
            }
        }

        IEnumerator DisableAfterTime(float a_fTime)
        {
            yield return new WaitForSeconds(a_fTime);
            m_textObject.gameObject.SetActive(false);
        }
    }
}
