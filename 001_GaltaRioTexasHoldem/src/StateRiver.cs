/*
 * River betting round: runs the shared StateRound flow, drawing one table card on entry and
 * reporting the River round type.
 */
namespace GaltaRio.TexasHoldem
{
    internal class StateRiver : StateRound
    {
        internal sealed override int NumbmerOfTableCardsToDeal
        {
            get
            {
                return 1;
            }
        }

        internal override EBettingRoundType BettingRoundType
        {
            get
            {
                return EBettingRoundType.River;
            }
        }
    }    
}
