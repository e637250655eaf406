namespace GaltaRio.ToolBox.CardUtils
{
	/// <summary>
	/// The four suits of a standard deck.
	/// </summary>
	public enum eCardSuit
	{
		SPADE,
		HEART,
		DIAMOND,
		CLUB
	}
}
