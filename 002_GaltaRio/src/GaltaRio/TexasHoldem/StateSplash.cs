/*
 * Drives the splash screen. On entry it resets the timer and the progress bar, shows the loading
 * UI, decides whether an auto-login will follow, and starts loading the game config with a
 * progress callback. The callback fills the bar; when the download reaches 1, a short delayed
 * coroutine marks it complete. Each update advances the timer and ends the splash only once both
 * the minimum delay has passed and the download is complete. A failed load shows a retry or quit
 * box, and retry runs the entry steps again.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;


namespace GaltaRio.TexasHoldem
{
    public class StateSplash : StateTHBase
    {
        [SerializeField]
        float m_fSpashScreenDelay = 3;

        /// <summary>
        /// When an auto-login is expected, the download fills only the range 0 to this split of the
        /// bar; for example, with a split of 0.6, a download progress of 0.5 shows 0.3.
        /// </summary>
        [Tooltip("This value is used to split 'dowloading game data' and 'auto login' progress in entre progress bar (Range 0 to 1)")]
        [SerializeField]
        private float m_fDownloadProgressSplit;

        [Tooltip("This delay time is uded to wait to update progress bar value before ending spash screen")]
        [SerializeField]
        float m_fSpashProgressEndDelay = 0.25f;

        float m_fCurrentTime = 0;
        bool _DownloadCompleted;
        bool _Autologin;

        //!< Interface
        GaltaRio.TexasHoldem.UI.ILoadingUI _LoadingUI;

        protected override void Init()
        {

            base.Init();

            //!< Register interfaces
            _LoadingUI = GaltaRio.TexasHoldem.UI.UIManager.GetImplementor<GaltaRio.TexasHoldem.UI.ILoadingUI>();
        }

        protected override void OnEnter()
        {
            m_fCurrentTime = 0;
            _DownloadCompleted = false;
            _LoadingUI.Progress = 0;
            _LoadingUI.Show();

            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                _Autologin = false;
            }
            else
            {
                // Auto-login is expected when a previous login type was saved, that is, any value
                // but UNKNOWN; the Windows player never expects it.
                _Autologin = !(GaltaRio.ToolBox.Framework.SingletonBehaviour<AccountManager>.Instance.LastSavedLogin == ToolBox.Services.PlayFabManager.AccountType.UNKNOWN);
            }

            GameConfigLoader.Load(DownloadProgressCallback);
        }

        protected override void OnExit()
        {
        }

        protected override void OnUpdate(float a_fDeltaTime)
        {
            m_fCurrentTime += a_fDeltaTime;
            // Both conditions must hold: if the download completes at 1.2 s with a 3 s delay, the
            // splash waits until 3 s, and if the delay passes first, it waits for the download.
            if(IsSplashScreenTimerOver() && _DownloadCompleted)
            {
                Game.OnSplashScreenTimeout();
            }
        }

        protected bool IsSplashScreenTimerOver()
        {   
            return m_fCurrentTime >= m_fSpashScreenDelay;
        }

        protected void DownloadProgressCallback(float a_fProgress, bool a_bSuccess)
        {
            if (a_bSuccess)
            {
                _LoadingUI.Progress = _Autologin ? (a_fProgress * m_fDownloadProgressSplit) : a_fProgress;

                if (a_fProgress >= 1)
                {
                    // The short wait lets the bar show its final value before the download is
                    // marked complete.
                    StartCoroutine(UpdateDownloadProgressEndDelay());
                }
            }
            else
            {
                UI.MessageBox.ShowOKCancel("msg_heading_error", "msg_network_error", "msg_btn_retry", "msg_btn_quit", (bool a_Flag) => 
                {
                    if (a_Flag)
                    {
                        // Retry re-runs OnEnter, which resets the timer, the completion flag and
                        // the bar, and starts the load again.
                        OnEnter();
                    }
                    else
                    {
                        Game.QuitAppication();
                    }
                });
            }
        }

        protected IEnumerator UpdateDownloadProgressEndDelay()
        {
            yield return new WaitForSeconds(m_fSpashProgressEndDelay);
            _DownloadCompleted = true;
        }
    }
}
