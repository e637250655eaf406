namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Loading overlay
    /// </summary>
    public interface ILoadingUI : IUIImplementor
    {
        /// <summary>
        /// Both values are readable as well as settable, so the current state can be queried.
        /// </summary>
        float Progress { get; set; }
        string TipText { get; set; }
    }
}
