/*
 * Runs a Texas Hold'em table as an event-driven state machine that moves from waiting through
 * preflop, flop, turn and river to showdown, with one state object per phase held in a dictionary
 * keyed by type. Init must run first: it initializes every state with this table, clamps the seat
 * count, builds slots numbered from 1, and stores blinds and delays. Players join a dictionary
 * keyed by the caller's player object; when the waiting state ends they are seated, the occupied
 * slots are linked into a ring, and dealer, blinds and UTG are marked. Round states call back
 * through the ITHTable members to collect bets, draw cards and advance, while a listener carries
 * balances, actions and results outward. At showdown the unfolded hands are ranked, the pots from
 * PotHandler are split, and the next game starts.
 */
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.CardUtils;
using GaltaRio.ToolBox.PokerUtils;
using System;
using System.Collections.Generic;

namespace GaltaRio.TexasHoldem
{
    /// <summary>
    /// Texas Hold'em poker table implementation. Manages game flow, player positions, betting rounds,
    /// card distribution, and winner determination according to standard Texas Hold'em rules.
    /// </summary>
    /// <typeparam name="PLAYER">Player type that must implement ITHPlayer</typeparam>
    public class THTable<PLAYER> : FSMEventbased<THTableState>, ITHTable, ITHDeckHandler<PLAYER>
    {


#region Constants
        /// <summary>Minimum players required to start a game</summary>
        public const int MIN_PLAYERS_ON_TABLE = 2;
        /// <summary>Maximum players allowed at a table.</summary>
        public const int MAX_PLAYERS_ON_TABLE = 23;
        /// <summary>Number of pocket cards dealt per player.</summary>
        internal const int POCKET_CARDS_COUNT = 2;
        /// <summary>Total community cards in standard Texas Hold'em</summary>
        internal const int TH_HAND_CARDS_COUNT = 5;
#endregion

#region State
        /// <summary>
        /// One instance per state type, created with the table and reused for every game; GetState
        /// and WaitingState look entries up by type, so each state class appears here exactly once.
        /// </summary>
        Dictionary<Type,THTableState> m_dictStates = new Dictionary<Type, THTableState>
                                                         {
                                                             {typeof (StateWaiting),new StateWaiting()},
                                                             {typeof (StatePreflop),new StatePreflop()},
                                                             {typeof (StateFlop),new StateFlop()},
                                                             {typeof (StateTurn),new StateTurn()},
                                                             {typeof (StateRiver),new StateRiver()},
                                                             {typeof (StateShowDown),new StateShowDown()},
                                                         };
        
        internal bool EnoughPlayersOntable
        {
            // Counts registered players, not seated ones, so a player still waiting for a slot
            // already counts toward the minimum of two.
            get{return PlayerCount >= MIN_PLAYERS_ON_TABLE;}
        }        
        Dictionary<Type, THTableState> States
        {
            get { return m_dictStates; }
        }
        T GetState<T>() where T:THTableState
        {
            // The cast is safe because each key is the type of the instance stored under it; a
            // type missing from the dictionary throws on lookup.
            return( T )States [typeof (T)];
        }
        /// <summary>Reference to the state responsible for distributing players amongst slots, if any vacant</summary>
        private StateWaiting WaitingState
        {
            get { return ( StateWaiting )m_dictStates [typeof (StateWaiting)]; }
        }
#endregion

#region Internal Properties
        /// <summary>
        /// Builds the side-pot structure from the slots' spending; showdown reads its Pots and
        /// writes the paid-out result back.
        /// </summary>
        PotHandler PotHandler { get; set; }        
        List<Slot> Slots
        {
            get { return m_lstSlots; }
        }        
        /// <summary>
        /// Captured in ResetSlots before the slot flags are cleared, so SetupDealingPositions can
        /// move the button on from where it was last game.
        /// </summary>
        Slot LastDealerSlot { get; set; }
        private Dictionary<PLAYER, THPlayer> Players
        {
            get { return m_lstTablePlayers; }
        }        
        ITHTableListener<PLAYER> Listener { get; set; }
        /// <summary>
        /// Holds the community cards in draw order; CalculateResult reads indexes 0 to 4, so all
        /// five must be drawn before showdown.
        /// </summary>
        internal List<Card> TableCards { get; private set; }

        /// <summary>Provides read-only access to table cards.</summary>
        public Card[] GetTableCards()
        {
            // Returns a fresh array, so callers can keep or change it without touching the table's
            // own list.
            return TableCards.ToArray();
        }
        /// <summary>Deck handler used to draw cards; defaults to `this` when not provided.</summary>
        public ITHDeckHandler<PLAYER> DeckHandler
        {
            // With no external handler, the table itself acts as the deck handler through its
            // explicit ITHDeckHandler members, which use an internal shuffled CardDeck.
            get { return ( m_deckHandler == null )?this:m_deckHandler; }
            set
            {
                m_deckHandler = value;
            }
        }
#endregion

#region Api

        /// <summary>Retrieves a list of all players currently on the table.</summary>
        /// <returns>A list of players.</returns>
        public List<PLAYER> RetrievePlayerList()
        {
            // The same m_players list is cleared and refilled on every call and then returned, so
            // a list a caller got earlier changes when this runs again.
            m_players.Clear();
            foreach (KeyValuePair<PLAYER, THPlayer> keyValuePair in Players)
            {
                m_players.Add(keyValuePair.Key);
            }
            return m_players;
        }
        /// <summary>Gets the player assigned to a specific seat slot.</summary>
        /// <param name="a_iSlotID">The ID of the slot to query.</param>
        /// <returns>The player, or null if the slot is empty.</returns>
        public PLAYER GetPlayerBySlotID(int a_iSlotID)
        {
            // Slot IDs start at 1, so an ID of 0 or above the slot count finds no slot and leads
            // to the default value.
            Slot slot = GetSlotByID( a_iSlotID );

            if (slot != null)
            {
                if (slot.Player != null)
                {
                    // Slot.Player is held as an interface and cast back to the wrapper to get at
                    // the caller's player object.
                    return ((THPlayer)slot.Player).Player;
                }
            }

            return default(PLAYER);
        }
        /// <summary>Gets the slot ID assigned to a specific player.</summary>
        /// <param name="a_player">The player to query.</param>
        /// <returns>The slot ID, or 0 if player not found.</returns>
        public int GetPlayerSlotID(PLAYER a_player)
        {
            THPlayer thPlayer;
            if ( Players.TryGetValue( a_player, out thPlayer ))
            {
                // Zero doubles as "not seated", which cannot clash with a real slot because
                // CreateSlots numbers slots from 1.
                return ( thPlayer.Slot != null ) ? thPlayer.Slot.ID : 0;
            }

            return 0;
        }

        /// <summary>Gets the current number of players at the table.</summary>
        public int PlayerCount
        {
            get{ return Players.Count; }
        }
        /// <summary>Gets the current number of slots at the table.</summary>
        public int SlotCount
        {
            get { return Slots.Count; }
        }

        /// <summary>Gets or sets the small blind bet amount.</summary>
        public long SmallBlindValue { get; private set; }
        /// <summary>Gets or sets the big blind bet amount.</summary>
        public long BigBlindValue { get; private set; }
        /// <summary>Gets or sets the last raise amount made in the current round.</summary>
        long LastRaise { get; set; }
        /// <summary>Gets or sets the time limit (in seconds) for player actions.</summary>
        public float TurnTime { get; private set; }
        /// <summary>Gets or sets the total pot value from completed rounds.</summary>
        long PotValue { get; set; }
        /// <summary>Initializes the table with game parameters and configuration</summary>
        public void Init(ITHTableListener<PLAYER> a_listener,int a_iMaxPlayerCount, float a_fActionTime, long a_lSmallBlind, long a_lBigBlind, float a_fNewRoundStartDelay = 0, float a_fCardDistributionDelay = 0)
        {
            // A new PotHandler per Init, so calling Init again drops any pot state from an earlier
            // setup.
            PotHandler = new PotHandler();
            Listener = a_listener;

            #region Init States
            // States must be initialized with this table before the NewGameStartDelay setter below
            // writes into the waiting state.
            foreach (var state in States)
            {
                state.Value.Init(this);
            }
            #endregion
#region Slot Setup
            // Clamps the seat count to the range 2 to 23; for example 30 becomes 23, 1 becomes 2,
            // and 9 stays 9.
            a_iMaxPlayerCount = (a_iMaxPlayerCount < MIN_PLAYERS_ON_TABLE) ? MIN_PLAYERS_ON_TABLE : (a_iMaxPlayerCount > MAX_PLAYERS_ON_TABLE) ? MAX_PLAYERS_ON_TABLE : a_iMaxPlayerCount;
            CreateSlots(a_iMaxPlayerCount);
#endregion

#region Setup Properties
            
            TurnTime = a_fActionTime;
            NewGameStartDelay = a_fNewRoundStartDelay;
            SmallBlindValue = a_lSmallBlind;
            BigBlindValue = a_lBigBlind;
            // Blinds of zero or below are raised to 1, so both blinds are always positive; the big
            // blind is not checked against the small blind.
            if (!(SmallBlindValue > 0))
            {
                SmallBlindValue = 1;
            }
            if (!(BigBlindValue > 0))
            {
                BigBlindValue = 1;
            }
#endregion
            #region Cards Distribution Setup
            // The same distribution delay goes to all four dealing rounds; showdown gets none.
            StatePreflop preFlop = GetState<StatePreflop>();
            preFlop.CardDistributionTime = a_fCardDistributionDelay;
            StateFlop flop = GetState<StateFlop>();
            flop.CardDistributionTime = a_fCardDistributionDelay;
            StateRiver river = GetState<StateRiver>();
            river.CardDistributionTime = a_fCardDistributionDelay;
            StateTurn turn = GetState<StateTurn>();
            turn.CardDistributionTime = a_fCardDistributionDelay;

            // Capacity of five, the full board.
            TableCards = new List<Card>(TH_HAND_CARDS_COUNT);
            #endregion
            // Reset only empties the player dictionary; the slots just created are kept.
            Reset();
        }
        /// <summary>Resets the table to its initial empty state (players only, slots preserved).</summary>
        public void Reset()
        {
            // Slots still holding wrapper references are not touched here; ResetSlots clears them
            // at the start of the next game.
            m_lstTablePlayers.Clear();
        }
        private void ResetSlots()
        {
            // Must run before the slot reset below, which would otherwise clear the dealer flag
            // this lookup depends on.
            LastDealerSlot = GetDealerSlot();
            // Nulling both caches makes the next read of OccupiedSlots and VacantSlots rebuild
            // them from the slots after the reset.
            OccupiedSlots = null;
            VacantSlots = null;
            foreach (var slot in Slots)
            {
                slot.Reset();
            }
        }
        /// <summary>Starts a new poker game, resetting slots, dealer position, and transitioning to WaitingState</summary>
        public void StartANewGame()
        {
            // The listener hears of the new game first, then the deck handler reshuffles, then
            // slots are reset, so the old seating is still in place when the listener is called.
            Listener.OnAbountToStartNewGame();
            DeckHandler.OnNewGameStarted();
            ResetSlots();
            // Runs after the slots are cleared so removed players are not seated again in this
            // game.
            TrimLowPlayers();
            TableCards.Clear();
            // Entering the waiting state leaves the current round, which may add that round's bets
            // to PotValue before it is zeroed on the next line.
            TransitionTo(WaitingState);
            // Cleared after leaving the round, whose exit adds its bets to the pot.
            PotValue = 0;
        }
        void TrimLowPlayers()
        {            
            // The loop walks the separate m_players list, so removing entries from the Players
            // dictionary inside it does not disturb the enumeration.
            var players = RetrievePlayerList();
            for (int index = 0; index < players.Count; index++)
            {
                // A player is removed only when both listener checks hold: the listener says they
                // continue playing and their balance is at or below the big blind.
                if(Listener.ShouldThisPlayerContinuePlaying( players[index] ) && Listener.GetBalanceAmount(players[index]) <= BigBlindValue)
                {
                    Listener.OnPlayerKicked(players[index]);
                    Players.Remove(players[index]);
                }
            }
        }
        void AssignPlayerASlot(THPlayer a_player,Slot a_slot)
        {
            // Links both ways: the player points to its slot and the slot points back to the
            // player.
            a_player.Slot = a_slot;
            a_slot.Player = a_player;            
            // Records the balance at the moment of seating; SetupSlotLinkage refreshes it again
            // once play is about to start.
            a_slot.InitialBuyInAmount = Listener.GetBalanceAmount(a_player.Player);
            // Standing marks a player seated but not yet dealt in; SetupDealingPositions clears it
            // for every occupied slot.
            a_slot.SetFlag(ePlayerFlags.Standing, true);
        }
        void AssignPlayersTheirSlots()
        {
            // First pass honours seat preferences: a player keeps or takes the requested slot if
            // it is free.
            foreach (var playerPair in Players)
            {
                var player = playerPair.Value;
                if ( player.RecommendedSlotID != 0 )
                {
                    
                    var slot = GetSlotByID(player.RecommendedSlotID);
                    if (slot != null && slot.Player == null)
                    {
                        AssignPlayerASlot(player, slot);
                    }
                    else
                    {                        
                        // The preference survives only when the slot already holds this same
                        // player; otherwise it is set to 0 so the second pass gives them any
                        // vacant slot.
                        if (slot == null || slot.Player != player)
                        {
                            player.RecommendedSlotID = 0;
                        }
                    }
                }                
            }

            // Second pass seats everyone left without a preference in the first vacant slot in
            // slot-ID order, after all preferences were served, so preferred seats are not taken
            // by others.
            foreach (var playerPair in Players)
            {
                var player = playerPair.Value;
                if ( player.RecommendedSlotID == 0 )
                {
                    var slot = GetVacantSlot();
                    AssignPlayerASlot(player, slot);
                }
            }            
        }
        /// <summary>
        /// Builds a circular doubly linked list through the occupied slots in ID order; for example
        /// with slots 2, 5 and 7 taken, the links run 2 to 5 to 7 and back to 2. With a single
        /// occupied slot, that slot links to itself.
        /// </summary>
        void SetupSlotLinkage()
        {
            Slot lastSlot = null;
            Slot firstSlot = null;
            for (int i = 0; i < Slots.Count; i++)
            {
                Slot slot = Slots [i];
                if(slot.Player == null)
                {
                    continue;
                }
                THPlayer player = (THPlayer)slot.Player;
                // Refreshes the starting balance for this game, so it reflects any balance change
                // since the player was first seated.
                slot.InitialBuyInAmount = Listener.GetBalanceAmount(player.Player);
                if (lastSlot == null)
                {
                    firstSlot = slot;
                }
                else
                {
                    slot.SetPrevSlot(lastSlot);
                    lastSlot.SetNextSlot(slot);
                }
                lastSlot = slot;
            }

            // Closes the ring so NextSlot and PrevSlot never run off either end; blind placement
            // and UTG search walk NextSlot forever around it.
            lastSlot.SetNextSlot(firstSlot);
            firstSlot.SetPrevSlot(lastSlot);

            // Emptying the cached list makes the OccupiedSlots getter rebuild it on the next read,
            // because it rebuilds when the list is null or empty.
            OccupiedSlots.Clear();
        }
        void SetupDealingPositions()
        {
            Slot dealerSlot = null;

            // Read here before any later change, so this list is the set of slots seated for this
            // game.
            List<Slot> occupiedSlots = OccupiedSlots;

            if ( LastDealerSlot == null )
            {
                // With no previous dealer, the button goes to the lowest-ID occupied slot.
                dealerSlot = occupiedSlots [0];
            }
            else
            {
                // IDs are 1-based, so using the last dealer's ID as a list index starts the search
                // at the slot right after it. For example, last dealer ID 3 sits at index 2, and
                // the search begins at index 3, which is ID 4.
                int lastDealerSlotIndex = LastDealerSlot.ID;
                int counter = lastDealerSlotIndex;
                for (; counter < Slots.Count; counter++)
                {
                    if ( !Slots[ counter ].IsVacant )
                    {
                        dealerSlot = Slots[ counter ];
                        break;
                    }
                }

                // Nothing occupied above the last dealer, so the search wraps to the start and
                // stops before index ID-1, the last dealer's own slot.
                if ( dealerSlot == null )
                {
                    counter = 0;
                    for (; counter < lastDealerSlotIndex; counter++)
                    {
                        if ( !Slots [counter].IsVacant )
                        {
                            dealerSlot = Slots [counter];
                            break;
                        }
                    }                    
                }
            }

            int occupiedSlotsCount = GetOccupiedSlotsCount();            
            Slot smallBlindSlot;
            Slot bigBlindSlot;
            // Heads up, the dealer posts the small blind and the other player the big blind; the
            // slot after the big blind, which is the dealer again, becomes UTG.
            if ( occupiedSlotsCount == 2 ) //heads up
            {
                smallBlindSlot = dealerSlot;
                smallBlindSlot.IsSmallBlind = true;
                bigBlindSlot = smallBlindSlot.NextSlot;
                bigBlindSlot.IsBigBlind = true;
                bigBlindSlot.NextSlot.IsUTG = true;
            }
            else
            {
                // With three or more players the blinds are the two slots after the dealer and UTG
                // the one after them. For example, with dealer 1 and players in 1, 4 and 6, the
                // small blind is 4, the big blind 6, and UTG wraps to 1.
                smallBlindSlot = dealerSlot.NextSlot;
                smallBlindSlot.IsSmallBlind = true;
                bigBlindSlot = smallBlindSlot.NextSlot;
                bigBlindSlot.IsBigBlind = true;
                bigBlindSlot.NextSlot.IsUTG = true;
            }

            dealerSlot.IsDealer = true;
            // Every seated player now takes part in the hand.
            foreach (Slot slot in occupiedSlots)
            {
                slot.SetFlag(ePlayerFlags.Standing, false);
            }
        }
        /// <summary>Registers a new player at the table, optionally requesting a preferred slot assignment</summary>
        /// <param name="a_player"></param>
        /// <param name="a_iRecommendedSlot">Optional slot preference hint; actual assignment may differ if preferred slot is occupied</param>
        /// <returns>True if player added successfully, false if player is null, already exists, or table is full</returns>
        public bool AddPlayer(PLAYER a_player,int a_iRecommendedSlot = 0)
        {
            if (a_player == null)
            {
                THDebug.LogWarning("____a_player was null");
                return false;
            }

            // A player must hold strictly more than the big blind to join; a balance equal to it
            // is refused.
            if ( Listener.GetBalanceAmount( a_player ) <= BigBlindValue )
            {
                THDebug.LogWarning("____a_player insufficient funds to enter");
                return false;
            }
            
            if (Players.ContainsKey(a_player) == false)
            {
                // Compares registered players to slot count, so the table is full once there are
                // as many players as slots, whether or not they are seated yet.
                if ( m_lstTablePlayers.Count < m_lstSlots.Count )
                {
                    THPlayer player = new THPlayer(a_player);
                    AddPlayerInternal( player, a_iRecommendedSlot );
                    return true;
                }
                else
                {
                    THDebug.LogWarning("____, table full");
                }
            }
            else
            {
                THDebug.LogWarning("____a_player already exists");
            }

            return false;
        }

        /// <summary>Gets or sets the delay in seconds before a new game starts.</summary>
        public float NewGameStartDelay
        {
            // Stored in the waiting state, so it only works after Init has created and initialized
            // the states.
            get { return WaitingState.WaitTime; }
            set { WaitingState.WaitTime = value; }
        }
        bool IsSlotAvailable()
        {
            foreach (Slot slot in m_lstSlots)
            {
                if (slot.IsVacant)
                {
                    return true;
                }
            }

            return false;
        }
        Slot GetVacantSlot()
        {
            // Returns the first vacant slot by list order, or null when every slot is taken.
            return Slots.Find( a_slot => a_slot.IsVacant );
        }
        internal List<Slot> VacantSlots
        {
            get
            {
                // Cached until ResetSlots sets it to null; unlike OccupiedSlots, an empty list is
                // kept and not rebuilt.
                if ( m_vacantSlots == null )
                {
                    m_vacantSlots = Slots.FindAll( a_slot => a_slot.IsVacant );
                }
                return m_vacantSlots;
            }
            private set { m_vacantSlots = value; }
        }
        internal List<Slot> OccupiedSlots
        {
            get
            {
                // An empty list also triggers a rebuild, which is how SetupSlotLinkage and
                // AddPlayerInternal make it refresh by calling Clear instead of assigning null.
                if (m_occupiedSlots == null || m_occupiedSlots.Count == 0)
                {
                    m_occupiedSlots = Slots.FindAll( a_slot => !a_slot.IsVacant );
                }
                return m_occupiedSlots;
            }
            private set
            {
                m_occupiedSlots = value;
            }
        }
        /// <summary>Gets the number of slots with players currently assigned.</summary>
        /// <returns>Count of occupied slots.</returns>
        public int GetOccupiedSlotsCount()
        {
            // Counts slots with a player assigned directly rather than using the cached
            // OccupiedSlots, so the result is current even when the cache is stale.
            int count = 0;
            foreach (var slot in Slots)
            {
                if ( slot.Player != null )
                {
                    ++count;
                }
            }

            return count;
        }
        /// <summary>Gets a snapshot of currently occupied slots.</summary>
        /// <returns>Array of occupied slots.</returns>
        public Slot [] GetOccupiedSlots()
        {
            return OccupiedSlots.ToArray();
        }
        Slot GetSlotByID(int a_iSlotID)
        {
            return Slots.Find( a_slot => a_slot.ID == a_iSlotID );
        }
        internal Slot GetDealerSlot()
        {
            // Only one slot should carry each position flag; Find returns the first match by ID
            // order, or null when none is set.
            return Slots.Find( a_slot => a_slot.IsDealer );
        }
        internal Slot GetSmallBlindSlot()
        {
            return Slots.Find( a_slot => a_slot.IsSmallBlind );
        }
        internal Slot GetBigBlindSlot()
        {
            return Slots.Find( a_slot => a_slot.IsBigBlind );
        }
        internal Slot GetUTGSlot()
        {
            // Assumes SetupDealingPositions has marked a UTG slot; the ring links set up in
            // SetupSlotLinkage are what let the walk below go round.
            Slot utgSlot = Slots.Find( a_slot => a_slot.IsUTG );
            if(!utgSlot.IsActiveInGame)
            {
                // Moves the UTG flag onto the next slot still active in the game. For example, if
                // UTG at slot 4 has folded and slot 6 is active, slot 6 becomes UTG. If no other
                // slot is active, the walk ends back at the start and the original slot is
                // returned with its flag cleared.
                utgSlot.IsUTG = false;
                Slot nextSlot = utgSlot.NextSlot;
                while ( nextSlot != utgSlot )
                {
                    if ( nextSlot.IsActiveInGame )
                    {
                        nextSlot.IsUTG = true;
                        utgSlot = nextSlot;
                        break;
                    }
                    nextSlot = nextSlot.NextSlot;
                }
            }
            return utgSlot;
        }
        internal void OnSlotPlayerFolded(Slot a_slot)
        {            
            THPlayer player = (THPlayer)a_slot.Player;
            a_slot.SetFlag(ePlayerFlags.Folded, true);
            Listener.OnPlayerFolded( player.Player );
        }

        /// <summary>
        /// Seats the player right away only when a valid free slot was requested; otherwise they
        /// stay unseated until AssignPlayersTheirSlots runs when the waiting state ends.
        /// </summary>
        void AddPlayerInternal(THPlayer a_player,int a_iSlotID)
        {
            a_player.RecommendedSlotID = a_iSlotID;
            a_player.Slot = null;
            if (a_iSlotID != 0)
            {
                Slot slot = GetSlotByID(a_iSlotID);
                if (slot != null && slot.Player == null)
                {
                    AssignPlayerASlot(a_player, slot);
                }
                else
                {
                    a_player.RecommendedSlotID = 0;
                }
            }
            
            THDebug.Log("____ new player: " + a_player + " added with slot pref: " + a_player.RecommendedSlotID + ", Slot: " + ((a_player.Slot != null)?a_player.Slot.ID:0));

            Players.Add(a_player.Player, a_player);

            // Clearing rather than nulling forces the OccupiedSlots getter to rebuild, since it
            // rebuilds on an empty list.
            if (m_occupiedSlots != null)
            {
                m_occupiedSlots.Clear();
            }
        }
        bool IsInited { get; set; }
#region Slot Creation
        void CreateSlots(int a_iSlotCount)
        {
            // Numbers slots 1 to the count, leaving 0 free to mean "no slot" in the ID-based
            // lookups.
            Slots.Clear();
            for (int index = 0; index < a_iSlotCount; index++)
            {
                Slot slot = new Slot();
                slot.ID = index + 1;
                Slots.Add(slot);
            }

        }
#endregion

        /// <summary>
        /// The order matters: players are seated first, then linked into a ring, and only then can
        /// dealer and blinds be walked around that ring before preflop starts.
        /// </summary>
        internal void OnWaitingStateEnded()
        {                        
            AssignPlayersTheirSlots();
            SetupSlotLinkage();
            SetupDealingPositions();
            TransitionTo(GetState<StatePreflop>());
        }
        internal void DistributePocketCards()
        {
            foreach (var playerSlot in OccupiedSlots)
            {
                // Each occupied slot gets its two cards in one draw, in slot-ID order, so with the
                // built-in deck the first player gets the top two cards.
                Card[] cards = DeckHandler.DrawPocketCards( POCKET_CARDS_COUNT,((THPlayer)playerSlot.Player).Player, playerSlot.ID );
                THPlayer player = ((THPlayer)playerSlot.Player);
                player.CardsDealt = cards;
                Listener.OnPocketCardsDealt(player.Player, cards);
            }
        }
        /// <summary>
        /// Tracks spending separately per betting round and per whole game; the game total feeds
        /// GetMaxRaiseFor and pot building, while the listener moves the actual balance.
        /// </summary>
        internal void DeductAmountFromSlot(Slot a_slot, long a_lAmount)
        {
            a_slot.AmountSpentOnRound += a_lAmount;
            a_slot.AmountSpentOnGame += a_lAmount;
            
            Listener.DeductAmount(((THPlayer)a_slot.Player).Player, a_lAmount);
        }

        /// <summary>
        /// The explicit ITHTable members below are the surface the round states use; most forward
        /// to the internal members of the same name.
        /// </summary>
        bool ITHTable.EnoughPlayersOntable
        {
            get { return EnoughPlayersOntable; }
        }
        List<Slot> ITHTable.OccupiedSlots
        {
            get { return OccupiedSlots; }
        }
        Slot ITHTable.GetSmallBlindSlot()
        {
            return GetSmallBlindSlot();
        }
        long ITHTable.SmallBlindValue
        {
            get { return SmallBlindValue; }
        }
        Slot ITHTable.GetBigBlindSlot()
        {
            return GetBigBlindSlot();
        }
        void ITHTable.CollectBlinds()
        {
            // Small blind is taken before big blind; both go through DeductAmountFromSlot, so they
            // count toward the slots' round and game totals.
            DeductAmountFromSlot(GetSmallBlindSlot(), SmallBlindValue);

            DeductAmountFromSlot(GetBigBlindSlot(), BigBlindValue);
        }
        long ITHTable.BigBlindValue
        {
            get { return BigBlindValue; }
        }
        void ITHTable.DistributePocketCards()
        {
            DistributePocketCards();
        }

        float ITHTable.TurnTime
        {
            get { return TurnTime; }
        }

        void ITHTable.OnWaitingStateEnded()
        {
            OnWaitingStateEnded();
        }
        Slot ITHTable.GetUTGSlot()
        {
            return GetUTGSlot();
        }
        void ITHTable.AskeSlotPlayerToAct(Slot a_playerSlot, long a_lAmountToCall, PlayerActionCallback a_callback)
        {
            // Copies into locals that the response lambda captures, so the values asked with stay
            // fixed for the response.
            var playerSlot = a_playerSlot;
            var amountToCall = a_lAmountToCall;
            var callback = a_callback;
            // Computed once when asking; a response that comes later is capped at this value, not
            // at one computed when it arrives.
            long lMaxRaise = GetMaxRaiseFor(playerSlot);
            Listener.PerformAction( ( ( THPlayer )( playerSlot.Player ) ).Player,
                ( a_player, a_lAmount ) =>
                    {
                        if (a_player == null)
                        {
                            THDebug.LogWarning("Responded Player was null..this will be ignored");
                            return;
                        }
                        // Drops responses from players no longer registered, such as one removed
                        // between asking and answering.
                        if ( Players.ContainsKey(a_player) == false )
                        {
                            THDebug.LogWarning("Responded Player was null..this will be ignored");
                            return;
                        }
                        // A response counts only while the asked slot is still the one whose turn
                        // it is; a late answer after a timeout or a state change is dropped.
                        if ( CurrentTurnSlot == null || CurrentTurnSlot.ID != playerSlot.ID )
                        {
                            THDebug.LogWarning("Unexpected player responded (this will be ignored), see details below...\n Expected player was: " + ( playerSlot != null ? ( ( THPlayer )( playerSlot.Player ) ).Player.ToString() : "null" ) + ", Player responded: " + a_player);
                            return;
                        }
                        // The larger value is only logged here; the Math.Min below caps it. For
                        // example, a bet of 500 with a maximum raise of 300 goes on as 300.
                        if ( a_lAmount > lMaxRaise )
                        {
                            THDebug.LogWarning("bet amount: "+a_lAmount + " is greater than max raise amount: "+lMaxRaise + ", taking the later");                            
                        }
                            
                        callback(playerSlot, amountToCall, Math.Min(a_lAmount, lMaxRaise));
                    }, a_lAmountToCall, lMaxRaise,TurnTime);
        }

        /// <summary>
        /// The most this slot can usefully put in is what some opponent can still match: at least
        /// the call amount, or any active, not all-in opponent's balance plus their game spending
        /// minus this slot's game spending.
        /// </summary>
        private long GetMaxRaiseFor(Slot a_slot)
        {
            long maxAmount = GetAmountToCall();
            foreach (var slot in OccupiedSlots)
            {
                if(slot.IsActiveInGame && slot.IsAllIn == false && a_slot != slot)
                {
                    long playerBalance = Listener.GetBalanceAmount( ( ( THPlayer )slot.Player ).Player );
                    long slotAmountSpentOnGame = slot.AmountSpentOnGame;
                    long playerAmountSpentThisGame = a_slot.AmountSpentOnGame;
                    // For example, with call 20, an opponent with balance 300 who has spent 50,
                    // and this slot having spent 50, the bound is max(20, 300 + 50 - 50) = 300.
                    maxAmount = Math.Max(maxAmount, playerBalance + slotAmountSpentOnGame - playerAmountSpentThisGame);
                }                
            }

            return maxAmount;
        }

        void ITHTable.OnSlotPlayerFolded( Slot a_slot )
        {            
            OnSlotPlayerFolded( a_slot );
        }

        /// <summary>
        /// A timeout is handled exactly like a fold: the slot is flagged folded and the listener is
        /// told the player folded.
        /// </summary>
        void ITHTable.OnSlotPlayerTurnOutOfTime( Slot a_slot )
        {            
            THPlayer player = ( THPlayer )a_slot.Player;
            a_slot.SetFlag(ePlayerFlags.Folded, true);
            Listener.OnPlayerFolded( player.Player );
        }

        long ITHTable.GetBalanceAmountForSlot( Slot a_slot )
        {
            THPlayer thPlayer = ( THPlayer )a_slot.Player;
            return Listener.GetBalanceAmount(thPlayer.Player);
        }
        void ITHTable.OnSlotPlayerCalled(Slot a_slot, long a_lPlayedAmount)
        {
            OnSlotPlayerActed(a_slot, a_lPlayedAmount, Listener.OnPlayerCalled);
        }
        void ITHTable.OnSlotPlayerRaised(Slot a_slot, long a_lPlayedAmount)
        {
            OnSlotPlayerActed(a_slot, a_lPlayedAmount,Listener.OnPlayerRaised);
        }
        void ITHTable.OnSlotPlayerAllIn(Slot a_slot, long a_lPlayedAmount)
        {
            // The all-in flag is set before the bet is recorded, and the pots are updated after
            // it, so PotHandler sees the final spending together with the all-in state.
            a_slot.SetFlag(ePlayerFlags.AllIn, true);
            OnSlotPlayerActed( a_slot, a_lPlayedAmount, Listener.OnPlayerAllIn );
            PotHandler.UpdatePotValues(a_slot);
        }
        void ITHTable.OnSlotPlayerChecked(Slot a_slot)
        {
            // A check is recorded as a zero amount, so it marks the slot as having acted without
            // moving chips.
            OnSlotPlayerActed( a_slot, 0, Listener.OnPlayerChecked );
        }
        void OnSlotPlayerActed(Slot a_slot,long a_lAmount,Action<PLAYER,long> a_listenerCall)
        {
            THPlayer player = (THPlayer)a_slot.Player;
            DeductAmountFromSlot(a_slot, a_lAmount);
            // Marks the slot so the round can tell who has responded since the last bet.
            a_slot.HasActed = true;
            a_listenerCall(player.Player, a_lAmount);
        }
        bool ITHTable.AllPlayersActed()
        {
            // Only active players who can still bet are checked; folded and all-in slots are
            // skipped, so the result is true when none remain.
            foreach (var slot in OccupiedSlots)
            {
                if ( slot.IsActiveInGame && slot.IsAllIn == false)
                {
                    if ( slot.GetFlag(ePlayerFlags.Acted) == false )
                    {
                        return false;
                    }
                }
            }
            return true;            
        }
        void ITHTable.OnLastManStanding(Slot a_slot,long a_lRoundPotValue)
        {
            THPlayer player = (THPlayer)a_slot.Player;
            // The uncontested round's bets join the pot before the listener hears of the winner,
            // and the new game starts immediately afterwards.
            PotValue += a_lRoundPotValue;
            Listener.OnAllButOneFolded(player.Player, PotValue);
            StartANewGame();
        }
        void ITHTable.OnRoundEnd( StateRound stateRound )
        {
            // Moves to the next phase by the exact type of the finished round; any other round
            // type leaves the state as it is.
            Type type = stateRound.GetType();
            
            if (typeof(StatePreflop) == type)
            {
                TransitionTo(States[typeof(StateFlop)]);
            }
            else if ( typeof( StateFlop ) == type )
            {
                TransitionTo( States[typeof( StateTurn )] );
            }
            else if ( typeof( StateTurn ) == type )
            {
                TransitionTo( States[typeof( StateRiver )] );
            }
            else if ( typeof( StateRiver ) == type )
            {
                TransitionTo( States[typeof( StateShowDown )] );
            }
        }

        int ITHTable.RemainingActivePlayerCount
        {
            get
            {
                // Players who can still act: in the game and not all-in.
                return OccupiedSlots.CountTrueFor(a_slot => a_slot.IsActiveInGame && a_slot.IsAllIn == false);
            }
        }

        int ITHTable.AllInPlayerCount
        {
            get
            {
                return OccupiedSlots.CountTrueFor(a_slot => a_slot.IsAllIn);
            }
        }

        long ITHTable.PotValue
        {
            get { return PotValue; }
            set { PotValue = value; }
        }
        /// <summary>Gets the total accumulated pot value including current round bets.</summary>
        /// <returns>Total pot in the original units.</returns>
        public long GetPotValue()
        {
            // Completed rounds plus the live round's bets; outside a round only PotValue counts.
            return PotValue + GetCurrentRoundPotValue();
        }
        /// <summary>Gets the pot value from the current active round only.</summary>
        /// <returns>Current round pot in the original units, or 0 if no active round.</returns>
        public long GetCurrentRoundPotValue()
        {
            StateRound stateRound = CurrentState as StateRound;
            if ( stateRound != null )
            {
                return stateRound.RoundPotValue;
            }

            return 0;
        }

        void ITHTable.DrawTableCards(int a_iNumbmerOfTableCardsToDeal)
        {
            // A count of zero or less does nothing, and drawing is only allowed during a betting
            // round, whose type is passed to the deck handler.
            if (a_iNumbmerOfTableCardsToDeal > 0)
            {
                StateRound stateRound = CurrentState as StateRound;
                if (stateRound != null)
                {
                    Card[] cards = DeckHandler.DrawTableCards(a_iNumbmerOfTableCardsToDeal, stateRound.BettingRoundType);

                    // Copies exactly the requested number of cards from the drawn array, while the
                    // listener receives the whole array as returned.
                    for (int tableCardDealtIndex = 0; tableCardDealtIndex < a_iNumbmerOfTableCardsToDeal; tableCardDealtIndex++)
                    {
                        TableCards.Add(cards[tableCardDealtIndex]);
                    }
                    Listener.OnTableCardsDrawn(stateRound.BettingRoundType, cards);
                }
                else
                {
                    THDebug.LogWarning("Invalid state while drawing table cards: " + CurrentState);
                }
            }
        }

        Slot ITHTable.GetDealerSlot()
        {
            return GetDealerSlot();
        }
        long ITHTable.LastRaise 
        { 
            get { return LastRaise; } 
            set { LastRaise = value; } 
        }
        void ITHTable.CalculatePots()
        {
            // Pots are built from all occupied slots before hands are ranked; the payout then
            // starts the next game, which clears slots and table cards.
            PotHandler.UpdatePots(OccupiedSlots.ToArray());
            CalculateResult();

            StartANewGame();
        }

        void CalculateResult()
        {
            List<Slot> participants = new List<Slot>();
            foreach (var slot in OccupiedSlots)
            {
                // Folded players are left out of ranking and payouts; each remaining player needs
                // two pocket cards and all five table cards.
                if (slot.IsFolded == false)
                {
                    THPlayer player = (THPlayer)slot.Player;
                    Poker.PokerHand pokerHand = Poker.RetrieveBestHandCards(player.CardsDealt[0], player.CardsDealt[1], TableCards[0], TableCards[1], TableCards[2], TableCards[3], TableCards[4]);
                    slot.Hand = pokerHand;
                    participants.Add(slot);
                    THDebug.Log("Calculated hand for player slot: " + slot + ", Poker Hand: " + pokerHand.GetNormalizedStrength().ToString("0.000") + ", Type: " + pokerHand.HandType);
                }
            }

            // Sorts strongest first by normalized strength; equal strengths compare as 0 and are
            // kept together for the grouping loop below.
            participants.Sort(((a_val1, a_val2) =>
            {
                double strength = a_val1.Hand.GetNormalizedStrength();
                double strength2 = a_val2.Hand.GetNormalizedStrength();
                if ( strength > strength2 )
                {
                    return -1;
                }
                if (strength < strength2)
                {
                    return 1;
                }
                return 0;
            }));

            // Read only to fetch the pots; GiveOutChipsToSlotPlayers works on its own copy and
            // writes the result back to PotHandler.
            PotHandler.Pot[] pots = PotHandler.Pots;
            List<PokerPotWon<PLAYER>> resultList = new List<PokerPotWon<PLAYER>>();
            int lowerBound = 0;
            // Walk the sorted hands and pay each run of equal strength as one group, strongest run
            // first. With strengths [0.9, 0.9, 0.5], index 2 differs, so slots 0..1 share first;
            // the end of the list closes the last run, so the last element is handed out too.
            for (int index = 1; index <= participants.Count; index++)
            {
                if (index == participants.Count || participants[ index ].Hand.GetNormalizedStrength() != participants[ index-1 ].Hand.GetNormalizedStrength())
                {                    
                    int upperBound = index;
                    List<Slot> winners = participants.GetRange(lowerBound, upperBound - lowerBound);
                    List<PokerPotWon <PLAYER>> pokerPotWonList = GiveOutChipsToSlotPlayers(winners.ToArray());
                    if (pokerPotWonList != null)
                    {
                        resultList.AddRange(pokerPotWonList);
                    }
                    lowerBound = upperBound;
                }
            }

            Listener.OnTHPotResult(resultList.ToArray());
        }

        /// <summary>
        /// Pays one group of equally strong hands, working through the pots from the smallest
        /// all-in level upward; pots it empties are stored back, so a weaker group called later
        /// finds them at zero.
        /// </summary>
        List<PokerPotWon<PLAYER>> GiveOutChipsToSlotPlayers(params Slot [] a_slots)
        {
            string names = "Giving out chips to: ";
            List<Slot> participants = new List<Slot>(a_slots);
            List<PokerPotWon<PLAYER>> resultList = null;

            foreach (var sl in participants)
            {
                names += "[" + sl.Player + "]";
            }
            THDebug.Log(names);

            // A working copy so pot amounts can be zeroed as they are paid and then stored back in
            // one assignment at the end.
            List<PotHandler.Pot> workingPots = new List<PotHandler.Pot>(PotHandler.Pots);

            // Each pass rescans the pots with the members still left; already paid pots sum to
            // zero, so repeat passes only remove members.
            for (int participantIndex = 0; participantIndex < participants.Count; participantIndex++)
            {
                for (int potIndex = 0; potIndex < workingPots.Count; potIndex++)
                {
                    PotHandler.Pot pot = workingPots[ potIndex ];
                    Slot slotFound = null;
                    // A pot is claimable by this group only if one of its members appears among
                    // the pot's all-in players; every member found there is removed afterwards.
                    foreach (var slot in participants)
                    {
                        if ( pot.PlayersAllInForThisPot.Find(a_slotToFind => a_slotToFind.ID == slot.ID) != null )
                        {
                            slotFound = slot;
                            break;
                        }
                    }

                    if (slotFound != null)
                    {
                        THDebug.Log("Calculating pot amount to distribute, Slot found: " + slotFound);
                        long finalPotAmount = 0;
                        // Claiming a pot also claims every earlier pot in the list, since a player
                        // all-in at this level has covered all lower levels. For example, pots of
                        // 90, 60 and 40 claimed at index 1 pay 90 + 60 = 150, leaving index 2
                        // untouched.
                        for (int potAccIndex = potIndex; potAccIndex >= 0; potAccIndex--)
                        {
                            var potAccToSum = workingPots[potAccIndex];
                            THDebug.Log( "Adding pot amount " + potAccToSum.PotAmount + " with index: " + potAccIndex + " to final amount..." );
                            finalPotAmount += potAccToSum.PotAmount;                            
                            potAccToSum.PotAmount = 0;
                            // Stores the changed copy back into the list, so the zero stays
                            // recorded for later lookups.
                            workingPots[potAccIndex] = potAccToSum;
                        }

                        // Zero means earlier groups already emptied these pots, so nothing remains
                        // for this group at this pot index; its members at this level still drop out.
                        if ( finalPotAmount <= 0)
                        {
                            participants.RemoveAll(a_slot => pot.PlayersAllInForThisPot.Exists(a_slotInPot => a_slotInPot.ID == a_slot.ID));
                            continue;
                        }

                        if (resultList == null)
                        {
                            resultList = new List<PokerPotWon<PLAYER>>();
                        }
                        // Integer split among the members still in the group; for example 150
                        // shared by 2 gives 75 each, and 100 shared by 3 gives 33 each.
                        long finalPrizeToTakeHome = (finalPotAmount) / participants.Count;
                        PokerPotWon<PLAYER> result = new PokerPotWon<PLAYER>();
                        result.AmountWon = finalPrizeToTakeHome;
                        result.Winners = new PLAYER[participants.Count];
                        THDebug.Log( "Final PotAmount To distribute: " + finalPotAmount + ", per player amount: " + finalPrizeToTakeHome );
                        for (int winnerIndex = 0; winnerIndex < participants.Count; winnerIndex++)
                        {
                            Slot slot = participants[winnerIndex];
                            result.Winners[winnerIndex] = ((THPlayer)slot.Player).Player;
                            // All members have equal strength, so the hand type of whichever
                            // member comes last is taken for the whole result.
                            result.HandType = slot.Hand.HandType;
                            THDebug.Log("Player: " + slot.Player + " received amount: " + finalPrizeToTakeHome);
                        }
                        resultList.Add(result);
                        // The slots whose all-in level was reached drop out, so later pots are
                        // shared only by players still covering them.
                        participants.RemoveAll(a_slot => pot.PlayersAllInForThisPot.Exists(a_slotInPot => a_slotInPot.ID == a_slot.ID));
                    }
                }
            }

            // Publishes the remaining amounts, so the next, weaker group of winners sees only what
            // this group did not take.
            PotHandler.Pots = workingPots.ToArray();
            return resultList;
        }

        /// <summary>Gets the amount required to call (match) the current betting round.</summary>
        /// <returns>The call amount in the original units.</returns>
        public long GetAmountToCall()
        {
            StateRound stateRound = CurrentState as StateRound;
            if ( stateRound != null )
            {
                // Outside a betting round there is nothing to call, so 0 is returned.
                return stateRound.CallAmountToMatch;
            }

            return 0;
        }
        /// <summary>Gets the slot of the player whose turn it currently is.</summary>
        /// <returns>The slot, or null if not in a betting round.</returns>
        public Slot CurrentTurnSlot
        {
            get
            {
                StateRound stateRound = CurrentState as StateRound;
                if ( stateRound != null )
                {
                    return stateRound.CurrentTurnSlot;
                }

                return null;
            }
        }

        internal PotHandler.Pot [] GetPots()
        {
            return PotHandler.Pots;
        }

        /// <summary>Gets the current chip balance of the player at a specific slot.</summary>
        /// <param name="a_slot">The slot to query.</param>
        /// <returns>The balance amount in the original units, or 0 if slot is empty.</returns>
        public long GetBalanceAmountForSlot( Slot a_slot )
        {
            // An empty slot gives 0 instead of asking the listener.
            THPlayer thPlayer = ( THPlayer )a_slot.Player;
            if ( thPlayer != null )
            {
                return Listener.GetBalanceAmount(thPlayer.Player);
            }

            return 0;
        }
#endregion

        /// <summary>Lightweight wrapper associating player instance with its seat/slot state.</summary>
        class THPlayer : ITHPlayer
        {
            internal THPlayer(PLAYER a_player)
            {
                Player = a_player;
            }

            /// <summary>
            /// Links a caller's player object to its seat, its seat preference and the cards dealt
            /// for the current game.
            /// </summary>
            internal ITHTable Table { get; set; }
            internal Slot Slot { get; set; }
            internal PLAYER Player { get; set; }
            internal int RecommendedSlotID { get; set; }
            internal Card[] CardsDealt { get; set; }

            /// <summary>Get player Name.-Cards</summary>
            public override string ToString()
            {
                // Shows both pocket cards once dealt, or "--" before any cards are dealt.
                return Player + " Cards: (" + (CardsDealt != null?CardsDealt[0].ToStringPretty() + "," + CardsDealt[1].ToStringPretty():"--") + ")";
            }
        }

        #region Deck Stuff
        CardDeck Deck { get; set; }
        void ITHDeckHandler<PLAYER>.OnNewGameStarted()
        {
            // The deck is created on first use, then collected and shuffled at every new game, so
            // each game draws from a full shuffled deck.
            if (Deck == null)
            {
                Deck = new CardDeck();
            }
            Deck.Collect();
            Deck.Shuffle();
        }
        Card[] ITHDeckHandler<PLAYER>.DrawTableCards(int a_iNumberOfCards, EBettingRoundType a_eBettingRound)
        {
            // Table and pocket cards come from the same deck in call order; the round type and
            // player arguments do not affect the built-in draw.
            return Deck.Draw(a_iNumberOfCards);
        }
        
        Card[] ITHDeckHandler<PLAYER>.DrawPocketCards(int a_iNumberOfCards, PLAYER a_player,int a_slotID)
        {
            return Deck.Draw(a_iNumberOfCards);
        }
        #endregion

    /// <summary>
    /// Filled by CreateSlots in Init; the initial capacity of 10 is only a starting size.
    /// </summary>
    private List<Slot> m_lstSlots = new List<Slot>(10);    
    /// <summary>
    /// Keyed by the caller's player object, so the same object cannot be added twice.
    /// </summary>
    private Dictionary<PLAYER, THPlayer> m_lstTablePlayers = new Dictionary<PLAYER, THPlayer>();
    private ITHDeckHandler<PLAYER> m_deckHandler = null;
    /// <summary>
    /// Shared buffer handed out by RetrievePlayerList; its contents are replaced on each call.
    /// </summary>
    List<PLAYER> m_players = new List<PLAYER>(MAX_PLAYERS_ON_TABLE);
    List<Slot> m_vacantSlots = null;
    /// <summary>
    /// Caches for the slot lists; null or, for occupied slots, empty means rebuild on the next
    /// read.
    /// </summary>
    List<Slot> m_occupiedSlots = null;
    }
}
