/*
 * Flop betting round: runs the shared StateRound flow, drawing three table cards on entry and
 * reporting the Flop round type.
 */
namespace GaltaRio.TexasHoldem
{
    internal class StateFlop : StateRound
    {
        internal sealed override int NumbmerOfTableCardsToDeal
        {
            get
            {
                return 3;
            }
        }

        internal override EBettingRoundType BettingRoundType
        {
            get
            {
                return EBettingRoundType.Flop;
            }
        }
    }    
}
