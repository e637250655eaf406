/*
 * Login screen contract that registers separate Facebook and guest login callbacks and exposes a
 * tip text.
 */
using System;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Login
    /// </summary>
    public interface ILoginUI : IUIImplementor
    {
        void SetLoginWithFacebookCallback(Action a_callback);
        void SetLoginWithGuestCallback(Action a_callback);
        string TipText { get; set; }
    }
}
