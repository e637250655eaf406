/*
 * Internal contract a table exposes to round logic: seat and blind lookups, pot and last-raise
 * state, card dealing, and a notification for each kind of slot action, so round code can drive
 * play without touching players directly.
 */
using System.Collections.Generic;

namespace GaltaRio.TexasHoldem
{
	/// <summary>
	/// Receives the slot that acted, the amount it had to call and the amount it actually paid.
	/// </summary>
	internal delegate void PlayerActionCallback(Slot a_slotToAct, long a_lAmountToCall, long a_lAmountPaid);

	internal interface ITHTable
	{
		bool EnoughPlayersOntable { get; }
		List<Slot> OccupiedSlots { get; }
		float TurnTime { get; }
		int RemainingActivePlayerCount { get; }
		long PotValue { get; set; }
		long LastRaise { get; set; }
		int AllInPlayerCount{ get; }
		void DrawTableCards(int NumbmerOfTableCardsToDeal);
		long SmallBlindValue { get; }
		long BigBlindValue { get; }
		void OnWaitingStateEnded();
		/// <summary>
		/// The outcome is reported through the given callback rather than returned.
		/// </summary>
		void AskeSlotPlayerToAct(Slot a_slot, long a_lAmountToCall, PlayerActionCallback a_callback);

		Slot GetDealerSlot();
		Slot GetSmallBlindSlot();
		Slot GetBigBlindSlot();
		Slot GetUTGSlot();
		long GetBalanceAmountForSlot(Slot a_slot);

		void CollectBlinds();
		void DistributePocketCards();

		void OnSlotPlayerFolded(Slot a_slot);
		void OnSlotPlayerCalled(Slot a_slot, long a_lPlayedAmount);
		void OnSlotPlayerRaised(Slot a_slot, long a_lPlayedAmount);
		void OnSlotPlayerAllIn(Slot a_slot, long a_lPlayedAmount);
		void OnSlotPlayerChecked(Slot a_slot);
		void CalculatePots();
		bool AllPlayersActed();
		void OnLastManStanding(Slot nextSlot, long RoundPotValue);
		void OnRoundEnd(StateRound stateRound);
		void OnSlotPlayerTurnOutOfTime(Slot a_slot);
	}
}
