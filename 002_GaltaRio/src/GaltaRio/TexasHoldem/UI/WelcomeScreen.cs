/*
 * Welcome screen where the player picks an avatar and enters a display name. setUpScreen fills the
 * avatar picker from the configured URL list, preselects the entry that matches the account's
 * current avatar, and prefills the name unless it is the localized default. OnInteractedInternal
 * requires both an avatar and a name and shows a localized message box when either is missing.
 * When both are present it hides the screen and passes the name and the avatar URL to
 * OnInteracted. Show and Hide fade through a FadingEffectExecuter.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using GaltaRio.TexasHoldem.Localization;
    using GaltaRio.ToolBox;
    using GaltaRio.ToolBox.Framework;
    using GaltaRio.ToolBox.UI;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class WelcomeScreen : UIElement
    {
        [SerializeField]
        UIAvatarSelect m_avatarSelect;
        internal UIAvatarSelect AvatarSelect
        {
            get
            {
                return m_avatarSelect;
            }
            set
            {
                m_avatarSelect = value;
            }
        }

        public bool ClearAvatarEntries
        {
            get;
            set;
        }

        [SerializeField]
        InputField m_inputFieldPlayerName;

        string m_strSelectedAvatarURL = string.Empty;

        /// <summary>
        /// Registered with the picker in setUpScreen; it stores the URL that OnInteractedInternal
        /// checks and passes on.
        /// </summary>
        private void onAvatarSelect(string a_strAvatar)
        {
            m_strSelectedAvatarURL = a_strAvatar;
        }

        public Action<string, string> OnInteracted
        {
            get;set;
        }

        public void OnInteractedInternal()
        {
            // An empty selection or an empty name stops here with a message box, and the screen
            // stays open.
            if (string.IsNullOrEmpty(m_strSelectedAvatarURL) || string.IsNullOrEmpty(m_inputFieldPlayerName.text))
            {
                MessageBox.ShowOK(string.Empty, global::GaltaRio.TexasHoldem.Localization.LocalizationBase<string, TextData>.Get("welcome_scr_msg_invalid_input", string.Empty));
                return;
            }

            // The fade-out starts first, then OnInteracted gets the name and then the URL.
            // OnInteracted is invoked without a null check, so it must be assigned before a valid
            // submit.
            Hide();

            OnInteracted(m_inputFieldPlayerName.text, m_strSelectedAvatarURL);
        }

        public void setUpScreen()
        {
            AvatarSelect.ClearAvatarEntries();
            // The selection is reset before rebuilding, so if the account avatar is not in the
            // list the player must pick one again.
            m_strSelectedAvatarURL = string.Empty;
            string[] arrAvatarUrls = GameConfigLoader.AvatarListConfig.AvatarURLList;

            foreach(string strAvatarUrl in arrAvatarUrls)
            {
                // A case-sensitive match with the account avatar marks that entry as selected and
                // adopts it as the current choice, so an unchanged avatar passes validation.
                if(string.Compare(strAvatarUrl, SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL) == 0)
                {
                    m_strSelectedAvatarURL = SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL;
                    AvatarSelect.AddAvatarEntry(strAvatarUrl, true);
                }
                else
                {
                    AvatarSelect.AddAvatarEntry(strAvatarUrl, false);
                }
            }

            AvatarSelect.SetEditedPlayerAvatarCallback(onAvatarSelect);

            // A name equal to the localized default is treated as unset and leaves the field
            // empty, so the player has to type a name before submitting.
            m_inputFieldPlayerName.text = SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName 
                == LocalizationBase<string, TextData>.Get("playernamedefault", string.Empty)? string.Empty : SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName;
        }

        [SerializeField]
        EntryExitEffectExecuterAuto m_transitioner;
        public EntryExitEffectExecuterAuto Transitioner
        {
            get
            {
                if (m_transitioner == null)
                {
                    m_transitioner = GetComponentInChildren<EntryExitEffectExecuterAuto>(true);
                }
                return m_transitioner;
            }
        }

        [SerializeField]
        FadingEffectExecuter m_fadingExecuter;
        public FadingEffectExecuter FadingExecuter
        {
            get
            {
                if (m_fadingExecuter == null)
                {
                    m_fadingExecuter = GetComponentInChildren<FadingEffectExecuter>(true);
                }
                return m_fadingExecuter;
            }
        }

        public override void Show()
        {
            base.Show();
            FadingExecuter.SetVisible(true, null);
        }

        public override void Hide()
        {
            // The base hide runs only in the fade-out callback, after the fade has finished.
            FadingExecuter.SetVisible(false, () => base.Hide());
        }

        public void PlaySound(string a_soundKey)
        {
            SoundManager.Instance.Play(a_soundKey);
        }
    }
}
