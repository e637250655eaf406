/*
 * Host-side hooks a table calls with its player type: balance reads and deductions, action
 * prompts, card delivery, per-action events and pot results.
 */
using GaltaRio.ToolBox.CardUtils;

namespace GaltaRio.TexasHoldem
{
	public interface ITHTableListener<PLAYER>
	{
		void OnPlayerKicked(PLAYER a_player);
		void DeductAmount(PLAYER a_player, long a_amount);
		long GetBalanceAmount(PLAYER a_player);

		/// <summary>
		/// Prompts a player to act, given the bet to match, the raise cap and a_fDuration; the
		/// callback reports the player and the chosen amount.
		/// </summary>
		void PerformAction(PLAYER a_player,
							System.Action<PLAYER, long> a_callback,
							long a_lbetAmount, long a_lMaxRaise, float a_fDuration);

		void SetPocketCardsForPlayer(PLAYER a_player, params Card[] a_cards);

		void OnPlayerFolded(PLAYER player);
		void OnPocketCardsDealt(PLAYER a_player, Card[] cards);
		void OnPlayerCalled(PLAYER a_player, long a_lAmount);
		void OnPlayerRaised(PLAYER a_player, long a_lAmount);
		void OnPlayerAllIn(PLAYER a_player, long a_lAmount);
		void OnPlayerChecked(PLAYER a_player, long a_lAmount);
		void OnAllButOneFolded(PLAYER a_player, long a_lAmount);
		void OnTableCardsDrawn(EBettingRoundType a_roundType, Card[] a_dealtCards);
		bool ShouldThisPlayerContinuePlaying(PLAYER a_player);

		void OnAbountToStartNewGame();

		void OnTHPotResult(PokerPotWon<PLAYER>[] a_winners);
	}
}
