/*
 * Card view contract holding a value and suit from CardUtils, face-up and visibility flags, and
 * raise and darken animation toggles.
 */
using GaltaRio.ToolBox.CardUtils;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Card
    /// </summary>
    public interface IUICard
    {
        eCardValue CardValue { get; set; }
        eCardSuit CardSuit { get; set; }
        bool IsFacingUp { get; set; }
        bool IsVisible { get; set; }
        //Animation
        void RaiseUp(bool a_bRaiseUp);
        void Darken(bool a_bShow);
    }
}
