using System;
using System.Collections.Generic;
using System.Linq;

namespace GaltaRio.TexasHoldem
{
    internal class PotHandler
    {
        /// <summary>
        /// One player's contribution, captured so UpdatePots can sort and peel it away layer by
        /// layer without touching the Slot.
        /// </summary>
        private struct PotAmount
        {
            public long   Amount;
            public Slot   Slot;
            public bool   IsFolded;
        }


        /// <summary>
        /// A pot amount plus the non-folded players whose whole contribution ends exactly at this
        /// pot's level.
        /// </summary>
        public struct Pot
        {
            private long         m_lPotAmount;
            private List<Slot>   m_playersAllIn;

            //
            // Properties: Public
            //

            public long PotAmount { get { return m_lPotAmount; } set { m_lPotAmount = value; } }
            public List<Slot> PlayersAllInForThisPot { get { return m_playersAllIn; } set { m_playersAllIn = value; } }
        }

        //
        // Fields: Private
        //

        private List<Pot> CurrentPots = new List<Pot>();

        //
        //
        //

        internal void UpdatePotValues( Slot a_allInPlayer )
        {
            //
            // NOTE:
            // Assuming the first pot is always the biggest one, or
            // it should just be appended because of a new player entering with
            // lesser amount of money.
            //

            long lRemainingMoney = a_allInPlayer.AmountSpentOnGame;
            // Reset on every pot, so the new player always goes at index 0 of the new pot's fresh
            // list.
            int  iIndex = 0;
            int  iPotIndex = CurrentPots.Count;

            for( int i = 0; i < CurrentPots.Count; ++i )
            {
                iIndex = 0;
                // Walks pots in order, subtracting each from the player's total until the money
                // runs out.
                lRemainingMoney -= CurrentPots[i].PotAmount;

                if( lRemainingMoney <= 0L )
                {
                    // Exact fit: the player's money ends on this pot's boundary, so no new pot is
                    // needed.
                    if( lRemainingMoney == 0L ) //If this player's money happens to result in a change that is divisible by this pot
                    {
                        //
                        // NOTE:
                        // In this case, this player's money can not involve in the next pots, so directly insert this player to this pot
                        //

                        CurrentPots[i].PlayersAllInForThisPot.Add( a_allInPlayer );

                        return;
                    }
                    else
                    {
                        //
                        // NOTE:
                        // In this case, this player's money can not involve in the next pots, so this pot is split
                        // and the part covered by this player is appended as a new pot below.
                        //

                        lRemainingMoney += CurrentPots[i].PotAmount;
                        // Pot is a struct, so the copy must be changed and written back or the
                        // list keeps the old value.
                        var l_pot = CurrentPots[i];
                        // The pot keeps only the part this player did not cover; the covered part
                        // becomes the new pot below.
                        l_pot.PotAmount -= lRemainingMoney;
                        CurrentPots[i] = l_pot; //Since we can't change struct value within structs
                        iPotIndex = i;
                    }

                    break;
                }
            }

            //
            // NOTE:
            // This is a new pot, so add this player and insert the pot values into the list
            //

            var l_lastPot = new Pot();
            l_lastPot.PotAmount = lRemainingMoney;
            l_lastPot.PlayersAllInForThisPot = new List<Slot>();
            l_lastPot.PlayersAllInForThisPot.Insert( iIndex, a_allInPlayer );

            CurrentPots.Insert( iPotIndex, l_lastPot );
        }

        //
        //
        //

        public void UpdatePots( Slot[] a_slots )
        {
            // Copies each slot's spend so the sweep below can reduce amounts without changing the
            // slots.
            PotAmount[] aSortedPotAmounts = new PotAmount[a_slots.Length];

            for( int i = 0; i < a_slots.Length; ++i )
            {
                Slot slot = a_slots[i];

                aSortedPotAmounts[i] = new PotAmount
                {
                    Slot     = slot,
                    Amount   = slot.AmountSpentOnGame,
                    IsFolded = slot.IsFolded
                };
            }

            // Ascending by spend; comparing the sign avoids the overflow that casting a long
            // difference to int could cause.
            Array.Sort<PotAmount>( aSortedPotAmounts, delegate(PotAmount a_potAmountA, PotAmount a_potAmountB)
            {
                var lDifference = a_potAmountA.Amount - a_potAmountB.Amount;

                if( lDifference > 0L ) return 1;
                if( lDifference < 0L ) return -1;

                return 0;
            });

            // Pots are rebuilt from scratch on every call.
            CurrentPots.Clear();

            for( int i = 0; i < aSortedPotAmounts.Length; ++i )
            {
                // Folded or emptied players open no pot level, but their money is still swept into
                // pots by the inner loop.
                if( aSortedPotAmounts[i].IsFolded || aSortedPotAmounts[i].Amount <= 0L ) continue;

                var pot     = new Pot();
                var lAmount = aSortedPotAmounts[i].Amount;
                var lValue  = 0L;
                var players = new List<Slot>();

                // Takes up to lAmount from every player still holding money. Example: spends 10,
                // 30, 30 give pots of 30 (10 each) and 40 (20 from each of the other two).
                for( int j = 0; j < aSortedPotAmounts.Length; ++j )
                {
                    if( aSortedPotAmounts[j].Amount <= 0L ) continue;

                    var lDifference = aSortedPotAmounts[j].Amount - lAmount;

                    if( lDifference >= 0L )
                    {
                        lValue += lAmount;

                        // Only non-folded players whose money ends exactly at this level are
                        // recorded against the pot.
                        if( lDifference == 0L && aSortedPotAmounts[j].IsFolded == false )
                        {
                            players.Add( aSortedPotAmounts[j].Slot );
                        }
                    }
                    else lValue += aSortedPotAmounts[j].Amount;
                    
                    // Leaves each player with what is left above this level; folded players below
                    // it drop to zero.
                    aSortedPotAmounts[j].Amount = Math.Max( lDifference, 0L );
                }

                pot.PotAmount     = lValue;
                pot.PlayersAllInForThisPot = players;

                CurrentPots.Add( pot );
            }

            //
            // Debug
            //

            foreach( var l_pot in CurrentPots )
            {
                var sDbgMsg = "Pot Value: " + l_pot.PotAmount + ", Players: ";

                foreach( var l_slot in l_pot.PlayersAllInForThisPot )
                {
                    sDbgMsg += "(" + l_slot.ID + ": " + l_slot.Player + ")";
                }

                THDebug.Log( sDbgMsg );
            }
        }

        //
        // Properties: Internal
        //

        internal Pot[] Pots
        {
            // Returns a copy, so callers cannot change the handler's list through it.
            get { return CurrentPots.ToArray(); }
            set { CurrentPots = new List<Pot>( value ); }
        }

        //
        // Properties: Public
        //

        public long AmountToDistribute
        {
            get
            {
                // Total of all current pots, with no check for overflow.
                long lAmount = 0L;

                foreach( var pot in CurrentPots ) lAmount += pot.PotAmount;

                return lAmount;
            }
        }
    }    
}
