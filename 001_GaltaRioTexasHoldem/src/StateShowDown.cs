/*
 * Showdown state: after the base entry hook it asks the table to calculate the pots, with no
 * update or exit logic of its own.
 */
namespace GaltaRio.TexasHoldem
{
    internal class StateShowDown : THTableState
    {
        //
        // Methods: Overrides (Protected Internal)
        //

        protected internal override void OnEnter()
        {
            base.OnEnter();

            //
            // DO SHOWDOWN
            //

            Table.CalculatePots();
        }
    }    
}
