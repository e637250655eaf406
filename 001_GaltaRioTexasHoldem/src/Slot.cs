/*
 * Holds one seat's state: who sits there, chips spent this round and this game, the buy-in, the
 * hand, and one bit-flag field that marks dealer, blinds, UTG, acted, folded, all-in and standing.
 * Seats are chained both ways through NextSlot and PrevSlot, which SetNextSlot and SetPrevSlot
 * keep symmetric. Each boolean status property reads or writes one bit of the flag field. Reset
 * clears the flags, the game spend, both links and the occupant.
 */
using System.Collections.Generic;
using static GaltaRio.ToolBox.PokerUtils.Poker;

namespace GaltaRio.TexasHoldem
{
    public class Slot
    {
        private int          m_iID;
        private Slot         m_nextSlot;
        private Slot         m_prevSlot;
        private ITHPlayer    m_player;
        private long         m_lAmountSpentOnRound;
        private long         m_lAmountSpentOnGame;
        private long         m_lInitialBuyInAmount;
        private PokerHand    m_hand;
        private ePlayerFlags m_iPlayerFlags = ePlayerFlags.None;

        //
        // Properties: Public
        //

        public int ID { get { return m_iID; } internal set { m_iID = value; } }
        public Slot NextSlot { get { return m_nextSlot; } private set { m_nextSlot = value; } }
        public Slot PrevSlot { get { return m_prevSlot; } private set { m_prevSlot = value; } }

        /// <summary>
        /// Sets the forward link and also points the target's back link here, so after
        /// a.SetNextSlot(b) both a.NextSlot == b and b.PrevSlot == a; passing null clears only this
        /// seat's forward link.
        /// </summary>
        internal void SetNextSlot( Slot a_nextSlot )
        {
            NextSlot = a_nextSlot;

            if( a_nextSlot != null ) a_nextSlot.PrevSlot = this;
        }

        //

        internal void SetPrevSlot( Slot a_prevSlot )
        {
            PrevSlot = a_prevSlot;

            if( a_prevSlot != null ) a_prevSlot.NextSlot = this;
        }

        //

        public bool IsDealer { get { return GetFlag( ePlayerFlags.Dealer ); } internal set { SetFlag( ePlayerFlags.Dealer, value ); } }
        public bool IsSmallBlind { get { return GetFlag( ePlayerFlags.SmallBlind ); } internal set { SetFlag( ePlayerFlags.SmallBlind, value ); } }
        public bool IsBigBlind { get { return GetFlag( ePlayerFlags.BigBlind ); } internal set { SetFlag( ePlayerFlags.BigBlind, value ); } }
        /// <summary>
        /// All-in seats still count as active here, so callers that need seats able to act also
        /// test IsAllIn.
        /// </summary>
        public bool IsActiveInGame { get { return IsFolded == false && IsStanding == false; } }

        /// <summary>
        /// IsStanding and IsAllIn have no setter, so their bits change only through SetFlag.
        /// </summary>
        public bool IsStanding { get { return GetFlag( ePlayerFlags.Standing ); } }
        public bool IsAllIn { get { return GetFlag( ePlayerFlags.AllIn ); } }
        public bool IsUTG { get { return GetFlag( ePlayerFlags.UTG ); } internal set { SetFlag( ePlayerFlags.UTG, value ); } }
        public bool HasActed { get { return GetFlag( ePlayerFlags.Acted ); } internal set { SetFlag( ePlayerFlags.Acted, value ); } }
        public bool IsFolded { get { return GetFlag( ePlayerFlags.Folded ); } internal set { SetFlag( ePlayerFlags.Folded, value ); } }

        //

        internal void SetFlag( ePlayerFlags a_flag, bool a_bApply )
        {
            if( a_bApply ) m_iPlayerFlags |= a_flag;
            else m_iPlayerFlags &= ~a_flag;
        }

        //

        private void SetFlag( bool a_bApply, params ePlayerFlags[] a_flags )
        {
            foreach( ePlayerFlags flag in a_flags )
                SetFlag( flag, a_bApply );
        }

        //

        private void SetFlag( params KeyValuePair<ePlayerFlags, bool>[] a_values )
        {
            foreach( var kvPair in a_values )
                SetFlag( kvPair.Key, kvPair.Value );
        }

        //

        internal bool GetFlag( ePlayerFlags a_flag )
        {
            // True only when every bit in a_flag is set, so a combined mask needs all of its
            // flags.
            return ( m_iPlayerFlags & a_flag ) == a_flag;
        }

        //

        internal ITHPlayer Player { get { return m_player; } set { m_player = value; } }

        //

        public bool IsVacant { get { return Player == null; } }

        //

        public long AmountSpentOnRound { get { return m_lAmountSpentOnRound; } internal set { m_lAmountSpentOnRound = value; } }
        public long AmountSpentOnGame { get { return m_lAmountSpentOnGame; } internal set { m_lAmountSpentOnGame = value; } }
        public long InitialBuyInAmount { get { return m_lInitialBuyInAmount; } internal set { m_lInitialBuyInAmount = value; } }

        //
        // Methods: Internal
        //

        internal void Reset()
        {
            m_iPlayerFlags = ePlayerFlags.None;
            m_lAmountSpentOnGame = 0L;
            SetNextSlot( null );
            SetPrevSlot( null );
            Player = null;
        }

        //

        internal PokerHand Hand { get { return m_hand; } set { m_hand = value; } }

        //
        // Methods: Overrides (Public)
        //

        public override string ToString()
        {
            // Prints "VACANT" in place of the player when the seat is empty, e.g. "Slot:
            // 3<VACANT>".
            return "Slot: " + ID + "<" + ( Player != null ? Player.ToString() : "VACANT" ) + ">";
        }
    }    
}
