/*
 * Main menu contract used after login. The controller registers one parameterless Action per
 * screen or link button, plus an Action<string> for play and for opening table options. Player,
 * lobby and table-option values are pushed through properties. In the table-options section, each
 * toggle or slider callback is paired with a setter or property for its shown value, so the
 * controller can both hear changes and set the displayed state.
 */
using System;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Main Menu (after login)
    /// </summary>
    public interface IMainMenuUI : IUIImplementor
    {
        void SetPlayGameCallback(Action<string> a_callback);
        void SetShowProfileScreenCallback(Action a_callback);
        void SetShowSettingScreenCallback(Action a_callback);
        void SetShowSocialScreenCallback(Action a_callback);
        void SetShowLeaderboardScreenCallback(Action a_callback);
        void SetShowIAPScreenCallback(Action a_callback);
        void SetShowInviteScreenCallback(Action a_callback);

        void SetShowReferralScreenCallback(Action a_callback);

        void SetClickRateUsCallback(Action a_callback);
        void SetClickPlayVideoCallback(Action a_callback);
        void SetClickiOSStoreBadgeCallback(Action a_callback);
        void SetClickAndroidStoreBadgeCallback(Action a_callback);

        string PlayerNameText { get; set; }
        string PlayerCoinsText { get; set; }
        string PlayerAvatarURL { get; set; }
        string PlayerLevelText { get; set; }
        string PlayersOnlineText { get; set; }
        string GameStatTitleText { get; set; }
        bool HoldemUnlocked { get; set; }
        string HoldemUnlockAtLevelText { get; set; }
        float PlayerLevelSlider { get; set; }

        /// <summary>
        /// This flag is set-only, so the menu can be switched into its guest setup but the state
        /// cannot be read back here.
        /// </summary>
        bool SetupMenuForGuest { set; }

        string HoldemTableInfo { get; set; }
        string QuickPlayTableInfo { get; set; }
        string TournamentTableInfo { get; set; }
        /// <summary>
        /// Slider moves are reported as a float. TableOptionsTableSlider and
        /// TableOptionsTableSliderMaxValue below carry the slider's value and its maximum.
        /// </summary>
        void SetTableOptionsTableSliderChangeCallback(Action<float> a_callback);

        /// <summary>
        /// Game speed has both this setter method and the read/write TableOptionsGameSpeed
        /// property. Player count has the same pairing.
        /// </summary>
        void SetTableOptionsGameSpeed(THGame.GameSpeed a_GameSpeed);
        void SetTableOptionsPlayerCount(int a_iPlayerCount);
        void SetToggleTableOptionsMaxBuyInCallback(Action<bool> a_callback);
        void SetTableOptionsBuyInAtMax(bool a_bBuyInAtMax);
        void SetToggleTableOptionsAutoRebuyCallback(Action<bool> a_callback);
        void SetTableOptionsAutoRebuy(bool a_bAutoRebuy);
        void ShowIAPOnTableOptionsPlayButton(bool a_bFlag);
        void SetTableOptionsConfirmCallback(Action a_callback);
        void SetTableOptionsConfirmButtonEnable(bool a_bEnable);
        void SetShowTableOptionsScreenCallback(Action<string> a_callback);
        string TableOptionsStakeText { get; set; }
        string TableOptionsBuyInText { get; set; }
        string TableOptionsHeadingText { get; set; }
        float TableOptionsTableSlider { get; set; }
        float TableOptionsTableSliderMaxValue { get; set; }
        bool TableOptionsBuyInAtMaxToggle { get; set; }
        bool TableOptionsAutoRebuyToggle { get; set; }
        void HideTableOptionsScreen();
        THGame.GameSpeed TableOptionsGameSpeed { get; set; }
        int TableOptionsPlayerCount { get; set; }
    }
}
