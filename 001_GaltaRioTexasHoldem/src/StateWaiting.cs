/*
 * Pause between hands: once enough players are seated it starts a timer, and after WaitTime has
 * passed it tells the table the wait is over. If too few players are seated when the timer runs
 * out, the state stays started and checks again on every update without advancing the timer.
 */
namespace GaltaRio.TexasHoldem
{
    internal class StateWaiting : THTableState
    {
        private float m_fWaitTime;
        private float m_fElapsedTime;
        private bool  m_bIsStarted;

        //
        // Properties: Internal
        //

        internal float WaitTime { get { return m_fWaitTime; } set { m_fWaitTime = value; } } //To be input while entering to the state
        private float ElapsedTime { get { return m_fElapsedTime; } set { m_fElapsedTime = value; } }
        private bool IsStarted { get { return m_bIsStarted; } set { m_bIsStarted = value; } }

        //
        // Methods: Overrides (Protected Internal)
        //

        protected internal override void OnEnter()
        {
            IsStarted   = false;
            ElapsedTime = 0f;

            if( Table.EnoughPlayersOntable ) //Start if we have enough players on table
            {
                IsStarted = true;
            }
        }

        //

        protected internal override void OnUpdate( float a_fDeltaTime )
        {
            if( IsStarted == false )
            {
                // ElapsedTime does not advance while not started, so after OnEnter it is still 0
                // and the wait begins as soon as enough players are seated.
                if( Table.EnoughPlayersOntable && ElapsedTime <= WaitTime )
                {
                    IsStarted = true;
                }
            }
            else
            {
                // With WaitTime 3 and steps of 1, ElapsedTime goes 0→1→2→3 over three updates, and
                // the fourth update ends the wait.
                if( ElapsedTime >= WaitTime )
                {
                    if( IsStarted )
                    {
                        if( Table.EnoughPlayersOntable )
                        {
                            IsStarted = false;
                            Table.OnWaitingStateEnded();
                        }
                    }
                }
                else
                {
                    // The timer advances only while the limit has not been reached, so it stops at
                    // the first value at or above WaitTime.
                    ElapsedTime += a_fDeltaTime;
                }
            }
        }

        //
        // Methods: Overrides (Public)
        //

        public override string ToString()
        {
            // Shows progress as ElapsedTime / WaitTime, e.g. 1.5 of 3 seconds gives "0.5".
            return base.ToString() + "=> " + ( IsStarted ? "A quick break: " + ( ElapsedTime / WaitTime ).ToString( "0.0" ) : ( Table.EnoughPlayersOntable ? "" : "waiting for players" ) );
        }
    }    
}
