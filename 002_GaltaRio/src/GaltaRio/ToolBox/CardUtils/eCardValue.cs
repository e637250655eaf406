namespace GaltaRio.ToolBox.CardUtils
{
	/// <summary>
	/// Card ranks from two (0) to ace (12); -1 marks a card not chosen yet.
	/// </summary>
	public enum eCardValue
	{
		TWO = 0,
		THREE,
		FOUR,
		FIVE,
		SIX,
		SEVEN,
		EIGHT,
		NINE,
		TEN,
		JACK,
		QUEEN,
		KING,
		ACE
	}
}
