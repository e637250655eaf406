namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Profile
    /// </summary>
    public interface IUIProfilePanel : IUIImplementor, IPlayerProfileUI
    {
        /// <summary>
        /// Adds a flag-based SetVisible alongside Show and Hide from IUIImplementor.
        /// </summary>
        void SetVisible(bool a_bShowFlag);
        float PlayerLevelSlider { get; set; }
    }
}
