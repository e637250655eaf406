using System;
using System.Collections.Generic;
using GaltaRio.ToolBox;

namespace GaltaRio.TexasHoldem
{
    /// <summary>
    /// A betting round: it deals the table cards, waits for the deal delay, then cycles turns until
    /// bets are equal or one player remains.
    /// </summary>
    internal abstract class StateRound : THTableState
    {
        /// <summary>
        /// The player's callback passes -1 for fold; other negative values count as timeouts.
        /// </summary>
        private const long PLAYER_ACTION_FOLDED  = -1L;
        private const long PLAYER_ACTION_CHECKED = 0L;

        private float m_fCardDistributionTime;
        private float m_fElapsedCardDistributionTime;
        private long  m_lRoundPotValue;
        private long  m_lCallAmountToMatch;
        private Slot  m_currentTurnSlot;
        private bool  m_bIsWaitingForPlayerAction = false;
        private float m_fElapsedTime = 0f;


        //
        // Properties: Abstract
        //

        internal abstract int NumbmerOfTableCardsToDeal { get; }
        internal abstract EBettingRoundType BettingRoundType { get; }

        //
        // Properties: Private
        //

        internal float CardDistributionTime { get { return m_fCardDistributionTime; } set { m_fCardDistributionTime = value; } }
        private float ElapsedCardDistributionTime { get { return m_fElapsedCardDistributionTime; } set { m_fElapsedCardDistributionTime = value; } }
        /// <summary>
        /// True until the elapsed time passes the deal delay, so turns start only after the cards
        /// are shown.
        /// </summary>
        private bool IsDistributingCards { get { return ElapsedCardDistributionTime <= CardDistributionTime; } }
        /// <summary>
        /// Setting this to true restarts the turn timer.
        /// </summary>
        protected bool IsWaitingForPlayerAction { get { return m_bIsWaitingForPlayerAction; } private set { if( value ) m_fElapsedTime = 0; m_bIsWaitingForPlayerAction = value; } }

        //
        // Properties: Protected Internal
        //

        protected internal float WaitingTurntimeFraction { get { return m_fElapsedTime / Table.TurnTime; } }

        //
        //
        //

        protected internal override void OnEnter()
        {
            ElapsedCardDistributionTime = 0f;
            IsWaitingForPlayerAction    = false;

            foreach( var slot in Table.OccupiedSlots )
            {
                slot.HasActed           = false;
                slot.AmountSpentOnRound = 0L;
            }

            RoundPotValue   = 0L;

            // The minimum raise is reset to the big blind at the start of each round.
            Table.LastRaise = Table.BigBlindValue;

            Table.DrawTableCards( NumbmerOfTableCardsToDeal );

        }

        //

        protected internal override void OnExit()
        {
            base.OnExit();

            // The round's bets go into the table pot only when the round ends.
            Table.PotValue  += RoundPotValue;
            RoundPotValue   = 0L;
        }

        //

        protected internal override void OnUpdate( float a_fDeltaTime )
        {
            if( IsDistributingCards )
            {
                ElapsedCardDistributionTime += a_fDeltaTime;

                // Fires once, because IsDistributingCards becomes false on the next update.
                if( ElapsedCardDistributionTime >= CardDistributionTime )
                {
                    OnAnimDelayCompleted();
                }
            }

            if( IsWaitingForPlayerAction )
            {
                // Checked before the time is added, so a timeout is seen one update after the
                // limit is passed.
                if( m_fElapsedTime >= Table.TurnTime )
                {
                    ExecutePlayerTimeout( CurrentTurnSlot );
                    ProcessNextPlayer();
                }

                m_fElapsedTime += a_fDeltaTime;
            }
        }

        //
        // Methods: Private
        //

        private void ExecutePlayerTimeout( Slot a_slot )
        {
            Table.OnSlotPlayerTurnOutOfTime( a_slot );

            IsWaitingForPlayerAction = false;
        }

        //

        private void OnAnimDelayCompleted()
        {
            SetCurrentPlayer();
        }

        //
        // Methods: Protected Internal
        //

        protected internal virtual Slot GetFirstPersonToActInTheRound()
        {
            // Searches clockwise from the dealer for a seat that can still act, stopping after a
            // full circle.
            Slot nextSlot = Table.GetDealerSlot().NextSlot;

            //
            // Iterate until next valid player
            //
            while( nextSlot.IsActiveInGame == false || nextSlot.IsAllIn ) 
            {
                nextSlot = nextSlot.NextSlot;

                // Without this stop the loop would never end when nobody can act; the dealer's
                // seat is then returned.
                if( nextSlot == Table.GetDealerSlot() ) //Break if we are passing by dealer again
                {
                    break;
                }
            }

            return nextSlot;
        }

        //

        private void SetCurrentPlayer()
        {
            //
            // Get the next slot after dealer
            //
            CurrentTurnSlot = GetFirstPersonToActInTheRound();

            //
            // Discard following if there is only one player present in the game
            //
            if( Table.RemainingActivePlayerCount == 1 && Table.AllInPlayerCount == 0 )
            {
                //
                // Round ended, last man standing.
                //
                Table.OnLastManStanding( CurrentTurnSlot, RoundPotValue );

                return;
            }
            else
            {
                //
                // A player is left in the game (Allin/Folded), see if one player or none (all are
                // all in) is left to play in this round.
                //
                int nbDisabledSlots = OccupiedSlots.CountTrueFor( a_slot => a_slot.IsAllIn || a_slot.IsActiveInGame == false );

                if( Table.OccupiedSlots.Count - nbDisabledSlots <= 1 )
                {
                    Table.OnRoundEnd(this);

                    return;
                }
            }

            ProcessSlotTurn();
        }

        //
        // Properties: Protected Internal
        //

        protected internal List<Slot> OccupiedSlots { get { return Table.OccupiedSlots; } }
        protected internal long RoundPotValue { get { return m_lRoundPotValue; } set { m_lRoundPotValue = value; } }
        internal long CallAmountToMatch { get { return m_lCallAmountToMatch; } set { m_lCallAmountToMatch = value; } }

        //
        // Methods: Protected Internal
        //

        /// <summary>
        /// Step process to the next player, seek input
        /// </summary>
        protected internal void ProcessSlotTurn()
        {
            IsWaitingForPlayerAction = true;

            //
            // NOTE:
            // Subtracting so that they complete until the betting amount
            // A player can check without spending any amount, so we should pay attention to
            // actual call
            //
            long lCallAmount = CallAmountToMatch - CurrentTurnSlot.AmountSpentOnRound;

            Table.AskeSlotPlayerToAct( CurrentTurnSlot, lCallAmount, ProcessPlayerAction );
        }

        //

        internal Slot CurrentTurnSlot { get { return m_currentTurnSlot; } private set { m_currentTurnSlot = value; } }

        //

        private void ProcessPlayerAction( Slot a_slot, long a_lCallAmount, long a_lPlayedAmount ) //Played Amount: this player will play this amount of the balance
        {
            IsWaitingForPlayerAction = false;


            //
            // A negative amount means the player folded or timed out
            //
            if( a_lPlayedAmount < 0L )
            {
                if( a_lPlayedAmount == PLAYER_ACTION_FOLDED )
                {
                    Table.OnSlotPlayerFolded( a_slot );
                }
                else //Player timeout
                {
                    ExecutePlayerTimeout( a_slot );
                }
            }
            else //Apply Amount
            {
                // A bet larger than the balance is cut down to the balance and treated as all in.
                var lRemaining = Table.GetBalanceAmountForSlot( a_slot ) - a_lPlayedAmount;

                if( lRemaining < 0L )
                {
                    a_lPlayedAmount += lRemaining;
                    lRemaining       = 0L;
                }

                // Negative only when the balance itself is negative.
                if( a_lPlayedAmount < 0L )
                {
                    THDebug.LogWarning( "Unexpected branch, Player has negative balance!!!... folding this player" );

                    Table.OnSlotPlayerFolded( a_slot );
                    ProcessNextPlayer();
                    return;
                }
                else if( a_lPlayedAmount == PLAYER_ACTION_CHECKED ) //Player Checked (Meaning passing the action with no bets)
                {
                    // A zero bet is a check only when there is nothing to call; otherwise it is a
                    // fold.
                    if( a_lCallAmount == 0L )
                    {
                        Table.OnSlotPlayerChecked( a_slot );
                    }
                    else
                    {
                        THDebug.LogWarning( "Unexpected branch, Player checked instead of calling!!!... folding this player" );

                        Table.OnSlotPlayerFolded( a_slot );
                    }

                    ProcessNextPlayer();
                    return;
                }
                else if( lRemaining == 0L )
                {
                    Table.OnSlotPlayerAllIn( a_slot, a_lPlayedAmount );

                    RoundPotValue    += a_lPlayedAmount;
                    // An all-in raises the amount to match only if it goes above it; a short
                    // all-in leaves it unchanged.
                    CallAmountToMatch = Math.Max( CallAmountToMatch, a_slot.AmountSpentOnRound );
                }
                else
                {
                    //
                    // Call and raise scenarios
                    //
                    if( a_lPlayedAmount > a_lCallAmount )
                    {
                        //
                        // (Partial)Raise scenario (he was kind of able to match the call amount)
                        //

                        Table.OnSlotPlayerRaised( a_slot, a_lPlayedAmount );

                        RoundPotValue    += a_lPlayedAmount;
                        CallAmountToMatch = Math.Max( CallAmountToMatch, a_slot.AmountSpentOnRound );
                    }
                    else if( a_lPlayedAmount == a_lCallAmount )
                    {
                        //
                        // Called the bet
                        //

                        Table.OnSlotPlayerCalled( a_slot, a_lPlayedAmount );

                        RoundPotValue += a_lPlayedAmount;
                    }
                    else
                    {
                        //
                        // NOTE: This may cause problem, but putting as a measure
                        //
                        THDebug.LogWarning( "Unexpected branch, Player played less than a call!!!... folding this player" );
                        Table.OnSlotPlayerFolded( a_slot );
                    }
                }
            }

            ProcessNextPlayer();
        }

        //

        private Slot GetNextPlayingSlot()
        {
            Slot nextSlot = null;
            Slot thisSlot = CurrentTurnSlot;

            // Looks at most one full circle less the current seat; returns null if no other seat
            // can act.
            int  failLimit = OccupiedSlots.Count - 1;

            while( failLimit > 0 )
            {
                failLimit--;
                var slot = thisSlot.NextSlot;

                if( slot != null )
                {
                    if( slot.IsActiveInGame && slot.IsAllIn == false )
                    {
                        nextSlot = slot;
                        break;
                    }
                    else
                    {
                        thisSlot = slot;
                    }
                }
                else
                {
                    break;
                }
            }

            return nextSlot;
        }
        //

        private void ProcessNextPlayer()
        {
            var nextSlot = GetNextPlayingSlot();

            /*
             * This scenario is used when the last players make allins one after
             * the other and give chances to players when all remained players are in allin
             * situation
             */
            if( Table.RemainingActivePlayerCount == 1 )
            {
                if( Table.AllInPlayerCount == 0 )
                {
                    Table.OnLastManStanding( nextSlot, RoundPotValue );
                    return;
                }
                else if( CallAmountToMatch == 0 )
                {
                    Table.OnRoundEnd( this );
                    return;
                }
            }

            //
            // Scenario:
            // If all players have acted the circle, that means all raises of a previous loop is acknowledged by
            // the next player, end the round.
            //
            var bAllPlayersActed = Table.AllPlayersActed();

            // The round ends only when every seat has acted and every seat that can still bet has
            // put in the same amount.
            if( bAllPlayersActed )
            {
                bool bAllInvestedTheSameAmount = AllPlayersInvestedEqually();

                if( bAllInvestedTheSameAmount )
                {
                    //
                    // Round ended.
                    //
                    Table.OnRoundEnd( this );

                    return;
                }
            }

            CurrentTurnSlot = nextSlot;
            ProcessSlotTurn();
        }


        /// <summary>
        /// Folded, standing and all-in seats are skipped because they cannot add more money.
        /// </summary>
        private bool AllPlayersInvestedEqually()
        {
            foreach(var slot in OccupiedSlots )
            {
                    //
                    // For disconnections and folds it dont matter 
                    //
                    if (slot.IsActiveInGame && slot.IsAllIn == false)
                    { 
                        if (slot.AmountSpentOnRound != CallAmountToMatch)
                            return false;


                    }

            }

            return true;
        }

        //
        // Methods: Overrides (Public)
        //

        public override string ToString()
        {
            return base.ToString() + ", Round Pot(" + RoundPotValue + ")" +
                ( IsDistributingCards ? "->Distributing Cards" : IsWaitingForPlayerAction ? " Waiting action for: " + CurrentTurnSlot.Player + ": " + WaitingTurntimeFraction.ToString("0.0") : "" );
        }
    }    
}
