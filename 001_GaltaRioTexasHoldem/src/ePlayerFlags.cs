/*
 * Bit flags for a seat's role and state in a hand, combinable; All sets every defined bit.
 */
using System;

namespace GaltaRio.TexasHoldem
{
	[Flags]
	internal enum ePlayerFlags
	{
		None = 0,
		Standing = 1 << 0,
		Dealer = 1 << 1, // D
		SmallBlind = 1 << 2, // SM
		BigBlind = 1 << 3, // BG
		UTG = 1 << 4,
		Acted = 1 << 5, // TA
		AllIn = 1 << 6, // AIN
		Folded = 1 << 7, // F
		All = Standing | Folded | Dealer | SmallBlind | BigBlind | UTG | Acted | AllIn
	}
}
