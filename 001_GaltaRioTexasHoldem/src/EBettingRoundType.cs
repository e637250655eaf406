namespace GaltaRio.TexasHoldem
{
	/// <summary>
	/// Round order follows the numeric values, with None meaning no betting round is in progress.
	/// </summary>
	public enum EBettingRoundType
	{
		None = 0,
		Preflop = 1, //Pre-flop (the two private cards are dealt, no community cards).
		Flop = 2, //Flop (the first three community cards are dealt, accompanied by one card burnt prior).
		Turn = 3, //Turn (the fourth community card, accompanied by one card burnt prior).
		River = 4, //River (the last community card, accompanied by one card burnt prior).

	}
}
