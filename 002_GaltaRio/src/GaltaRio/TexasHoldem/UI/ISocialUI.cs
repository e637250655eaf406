namespace GaltaRio.TexasHoldem.UI
{
	/// <summary>
	/// Poker Game - Social screen
	/// </summary>
	public interface ISocialUI : IUIImplementor
	{
	}
}
