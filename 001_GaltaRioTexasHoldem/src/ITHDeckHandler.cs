/*
 * Supplies cards to the table: community cards per betting round, pocket cards per player slot.
 */
using GaltaRio.ToolBox.CardUtils;

namespace GaltaRio.TexasHoldem
{
	public interface ITHDeckHandler<PLAYER>
	{
		void OnNewGameStarted();
		Card[] DrawTableCards(int a_iNumberOfCards, EBettingRoundType a_eBettingRound);
		Card[] DrawPocketCards(int a_iNumberOfCards, PLAYER a_player, int a_iSlotID);
	}
}
