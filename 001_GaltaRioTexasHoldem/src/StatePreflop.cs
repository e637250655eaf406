/*
 * Preflop betting round: draws no table cards, and on entry collects the blinds, counts them into
 * the round pot, sets the amount to call to the big blind and deals pocket cards. The table's UTG
 * seat acts first.
 */
namespace GaltaRio.TexasHoldem
{
    internal class StatePreflop : StateRound
    {
        internal sealed override int NumbmerOfTableCardsToDeal
        {
            get
            {
                return 0;
            }
        }

        internal override EBettingRoundType BettingRoundType 
        {
            get
            {
                return EBettingRoundType.Preflop;
            }
        }

        //
        // Methods: Overrides (Protected Internal)
        //

        protected internal override void OnEnter()
        {
            // Must run first: the base entry zeroes RoundPotValue, so running it afterwards would
            // erase the blinds added below.
            base.OnEnter();

            CollectBlindsAndDealCards();
        }

        //
        // Methods: Internal
        //

        internal void CollectBlindsAndDealCards()
        {
            Table.CollectBlinds();

            //
            // Add blinds to current pot amount and properly reflect to the clients
            //
            RoundPotValue += Table.SmallBlindValue;
            RoundPotValue += Table.BigBlindValue;
            CallAmountToMatch = Table.BigBlindValue;

            Table.DistributePocketCards();
        }

        //
        // Methods: Overrides (Protected Internal)
        //

        protected internal override Slot GetFirstPersonToActInTheRound()
        {
            return Table.GetUTGSlot();       
        }
    }    
}
