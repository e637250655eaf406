/*
 * VIP screen contract with an editable code text and separate enter and create callbacks.
 */
using System;

namespace GaltaRio.TexasHoldem.UI
{

    /// <summary>
    /// Poker Game - VIP
    /// </summary>
    public interface IVipScreenUI : IUIImplementor
    {
        string CodeText { get; set; }
        void SetOnClickEnterCallback(Action a_callback);
        void SetOnClickCreateCallback(Action a_callback);
    }
}
