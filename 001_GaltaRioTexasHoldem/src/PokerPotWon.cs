/*
 * One pot's result: its winners, the amount won, and the winning hand type.
 */
using System;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.PokerUtils;

namespace GaltaRio.TexasHoldem
{
	public struct PokerPotWon<PLAYER>
	{
		public PLAYER[] Winners;
		public Int64 AmountWon;
		public GaltaRio.ToolBox.PokerUtils.Poker.ePokerHand HandType;
	}

}
