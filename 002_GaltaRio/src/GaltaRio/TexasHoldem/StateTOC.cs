/*
 * Shows the terms and conditions. On entry it downloads the text from the configured URL. An empty
 * or missing result shows a network error and then reports the terms as not accepted. Otherwise
 * the terms screen is shown with its localized title and the downloaded text, and the user's
 * choice is passed to Game.OnTOCCompleted. Exit hides the screen.
 */
using System;
using GaltaRio.ToolBox.Services;
using UnityEngine;
using GaltaRio.TexasHoldem.UI;

namespace GaltaRio.TexasHoldem
{
    internal class StateTOC : StateTHBase
    {
        [SerializeField]
        private TNCUI m_TNCUI;

        protected override void OnEnter()
        {
            base.OnEnter();
            DownloadManager.DownloadText(new Uri(THGame.TermAndConditionsURL), (a_strData) =>
            {
                UpdateTOCText(a_strData);
            });
        }

        protected override void OnExit()
        {
            base.OnExit();
            m_TNCUI.Hide();
        }
       
        private void UpdateTOCText(string a_strData)
        {
            // A null or empty download counts as a network failure.
            if (string.IsNullOrEmpty(a_strData))
            {
                MessageBoxPresets.ShowNetworkError(() =>
                {
                    Game.OnTOCCompleted(false);
                });
            }
            else
            {
                // The answer callback is set before Show so that a click is never missed.
                m_TNCUI.OnButtonClickCallback = (bool a_response) =>
                {
                    Game.OnTOCCompleted(a_response);
                };
                m_TNCUI.Show();
                m_TNCUI.TitleText = Localization.LocalizationBase<string, Localization.TextData>.Get("tnc_title", string.Empty);
                m_TNCUI.Maintext = a_strData;
            }
        }
    }
}
