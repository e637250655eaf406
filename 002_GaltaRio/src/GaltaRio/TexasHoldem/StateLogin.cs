/*
 * Drives the login screen state. On entry it either retries the last saved login automatically,
 * with the loading bar shown, or shows the login UI; automatic retry is skipped on Windows player
 * builds. The guest and Facebook buttons (callbacks registered in Init) and the settings-screen
 * Facebook path all start a fresh login with progress reset to zero. Progress reports from the
 * account manager drive the loading bar. On success it waits briefly, notifies the game and may
 * open the welcome screen. On failure it shows an error and returns to the login UI. _Autologin
 * decides how progress is scaled and whether a guest sees the welcome screen.
 */
using UnityEngine;
using System;
using System.Collections;

using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Framework;

using GaltaRio.ToolBox.Services;

using GaltaRio.TexasHoldem.UI;
using GaltaRio.TexasHoldem.Localization;

namespace GaltaRio.TexasHoldem
{
    public class StateLogin : StateTHBase
    {
        ILoginUI _LoginUI;
        ILoadingUI _LoadingUI;

        bool _Autologin;
        /// <summary>
        /// Loading bar value when auto-login began, so the bar keeps moving forward from there
        /// instead of jumping back to zero.
        /// </summary>
        float _fDownloadProgerssFrom;

        [Tooltip("This delay time is uded to wait to update progress bar value before ending spash screen")]
        [SerializeField] float m_fSpashProgressEndDelay = 0.25f;

        protected override void Init()
        {
            base.Init();

            _LoginUI = UIManager.GetImplementor<ILoginUI>();
            _LoadingUI = UIManager.GetImplementor<ILoadingUI>();

            _LoginUI.SetLoginWithGuestCallback(OnClickGuestLogin);
            _LoginUI.SetLoginWithFacebookCallback(OnClickFacebookLogin);
        }

        protected override void OnEnter()
        {
            base.OnEnter();

            _Autologin = false;

            // Auto-login needs a saved account type other than UNKNOWN; otherwise the user must
            // pick a login method.
            if (Application.platform != RuntimePlatform.WindowsPlayer && AccountManager.Instance.LastSavedLogin != PlayFabManager.AccountType.UNKNOWN)
            {
                AccountManager.Instance.AtemptLastSavedLogin(OnLoginComplete, LoginProgressCallback);

                _Autologin = true;

                _fDownloadProgerssFrom = _LoadingUI.Progress;

                _LoadingUI.Show();
            }
            else
            {
                _LoadingUI.Hide();

                _LoginUI.Show();

                // Reset so a later manual login's progress starts from an empty bar.
                _LoadingUI.Progress = 0f;
            }
        }

        protected override void OnExit()
        {
            base.OnExit();

            _LoadingUI.Hide();
            _LoginUI.Hide();
        }

        void OnLoginComplete(bool a_bLoginSuccess, PlayFabManager.AccountType a_AccountType)
        {
            if (a_bLoginSuccess)
            {
                // Small delay for spash progress bar to reach 100%
                StartCoroutine(UpdateLoginProgressEndDelay(a_AccountType));
            }
            else
            {
                MessageBox.ShowOK("msg_heading_error", "msg_network_error", "msg_btn_ok", null, true);

                _LoadingUI.Hide();
                _LoginUI.Show();
            }
        }

        protected void LoginProgressCallback(float a_fProgress)
        {
            // Auto-login maps 0..1 onto the remaining span: starting at 0.4 with a_fProgress 0.5
            // gives 0.4 + 0.5 * 0.6 = 0.7, and 1 still reaches 1. Manual logins use the value
            // directly.
            _LoadingUI.Progress = (_Autologin) ? (_fDownloadProgerssFrom + a_fProgress * (1f - _fDownloadProgerssFrom)) : (a_fProgress);
        }

        protected IEnumerator UpdateLoginProgressEndDelay(PlayFabManager.AccountType a_AccountType)
        {
            yield return new WaitForSeconds(m_fSpashProgressEndDelay);

            THGame.Instance.OnLoginSuccess(a_AccountType);

            // First time login must give user name and avatar selection
            if ((a_AccountType == PlayFabManager.AccountType.GUEST) && (!_Autologin || ((string.Equals(AccountManager.Instance.PlayerDisplayName, LocalizationBase<string, TextData>.Get("playernamedefault", string.Empty))))))
            {
                MessageBoxPresets.ShowWelcomeScreen((string a_strName, string a_strAvatar) =>
                    {
                        AccountManager.Instance.PlayerDisplayName = a_strName;
                        AccountManager.Instance.PlayerAvatarURL = a_strAvatar;
                    });
            }
        }

        protected void PerformLogin(PlayFabManager.AccountType a_AccountType)
        {
            _LoginUI.Hide();
            _LoadingUI.Show();

            // Clearing this makes the progress callback use raw values and lets a guest see the
            // welcome screen.
            _Autologin = false;

            _LoadingUI.Progress = 0f;

            AccountManager.Instance.Login(a_AccountType, OnLoginComplete, LoginProgressCallback);
        }

        public void OnClickGuestLogin()
        {
            PerformLogin(PlayFabManager.AccountType.GUEST);
        }

        public void OnClickFacebookLogin()
        {
            PerformLogin(PlayFabManager.AccountType.FACEBOOK);
        }

        public void SettingScreenFacebookLogin()
        {
            // Unlike PerformLogin, this path does not hide the login UI.
            _LoadingUI.Show();

            _Autologin = false;

            _LoadingUI.Progress = 0f;

            AccountManager.Instance.Login(PlayFabManager.AccountType.FACEBOOK, OnLoginComplete, LoginProgressCallback);
        }
    }
}
