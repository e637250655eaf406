/*
 * Contract for a seated player's view. It covers identity, level, balance (as both text and a
 * long), two hole cards, a turn timer, speech bubbles, action display, win and all-in animations,
 * and transparency and scale states. It also links back to its IUISlot and reports whether it is
 * the local player.
 */
using System;
using GaltaRio.ToolBox.CardUtils;
namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Player's UI
    /// </summary>
    public interface IUIPlayer
    {
        string ID { get; set; }
        string DisplayName { get; set; }
        int LevelNo { get; set; }
        float LevelProgress { get; set; }
        string LevelName { get; set; }

        string AccountBalanceText { get; set; }
        long AccountBalance { get; set; }

        IUICard[] Cards { get; set; }
        /// <summary>
        /// Both card methods take exactly two Card values, one per hole card, while Cards exposes
        /// the card views as an IUICard array.
        /// </summary>
        void SetCards(Card a_Card01, Card a_Card02);
        void ShowCards(Card a_Card01, Card a_Card02);
        void HideCards();
        void ShowDistributedCards();

        string StatusString { get; set; }
        void StartTimer(float a_fDuration);
        void HideTimer();
        void HideActions();
        void OnPlayerSpeaks(string a_strText, float a_fDuration = 3f);
        void HideSpeakBubble();

        bool IsLocal { get; }
        IUISlot Slot { get; }
        string ProfilePictureURL { get; set; }

        // Action methods
        void PerformAction(EInGameUIActionButtons a_eActionType, string a_displayText);
        void HideAction();
        void PlayTipAnimation(string a_displayText);
        /// <summary>
        /// Returns a float duration for PerformAction's display, which callers can use to time the
        /// next step.
        /// </summary>
        float GetPerformActionDuration();

        EInGameUIActionButtons LastActionPerformed { get; set; }
        void ShowWinAnimation(string a_strString, float a_fTime);
        void HideWinAnimation();

        void ShowAllInAnimation();
        void HideAllInAnimation();

        void SetSemiTransparent();
        void SetNonSemiTransparent();

        //UIPlayerPanelPositon Scale
        void setScaleBig();
        void setScaleSmall();
        void setScaleNormal();

        void showXP(string a_Text);
        ButtonType ButtonType { get; set; }
        void CollectMoneyToPot(float a_fDuration);

    }
}
