using System;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Table's player slot
    /// </summary>
    public interface IUISlot
    {
        int Index { get; }
        IUIPlayer Player { get; }
        /// <summary>
        /// ShowingPlayer is settable, while Player and Index are read-only.
        /// </summary>
        bool ShowingPlayer { get; set; }
    }
}
