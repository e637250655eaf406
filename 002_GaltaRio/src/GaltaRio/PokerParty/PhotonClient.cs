/*
 * Wraps a Photon load-balancing client for a poker table game. Each public request method refuses
 * to run unless _gameType is Unknown, then stores the game type, auth values and room properties
 * and calls Connect. The asynchronous replies in OnOperationResponse, OnEvent and OnStatusChanged
 * carry the work forward: after the lobby is joined, the stored game type picks join-random,
 * create or join-by-name. The client then decodes FlatBuffers event payloads into the cached table
 * fields and PhotonPlayer objects and reports to m_listener. _gameType is the shared busy flag
 * that every failure, leave and finished list retrieval sets back to Unknown, and m_listener is
 * called without a null check, so it must be set before any request.
 */
namespace GaltaRio.PokerParty
{
	/// <summary>
	/// This class provides basic communication with the Photon Cloud service
	/// using the Load Balancing addon (i.e. masterserver).
	/// </summary>
	public class PhotonClient : ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient
	{
		// LISTENER:
		public IPhotonClientListener m_listener;

		// CACHE:
		private float _lastCacheUpdateTimestamp = 0f;
		/// <summary>
		/// Read and written only through CacheExpiryDuration; nothing in this class compares it
		/// with _lastCacheUpdateTimestamp.
		/// </summary>
		private float _cacheExpiryDuration = GaltaRio.PokerParty.PhotonConstants.kDefaultCacheTimeoutDuration;
		/// <summary>
		/// Per game type, the open, visible, not-full tables from the last completed list
		/// retrieval, sorted fullest first. The list for a type is cleared and refilled in place by
		/// the GameList event handler.
		/// </summary>
		private System.Collections.Generic.Dictionary<Photon.PokerParty.Data.GameType, System.Collections.Generic.List<GaltaRio.PokerParty.TableInfo>> _cachedGameList = new System.Collections.Generic.Dictionary<Photon.PokerParty.Data.GameType, System.Collections.Generic.List<TableInfo>>();
		/// <summary>
		/// True from retrieveGameList until the GameList handler finishes or the connection drops.
		/// While it is set, the JoinLobby response does not go on to a table and GameList events
		/// fill the cache.
		/// </summary>
		private bool _retrievingGameList = false;

		public float CacheExpiryDuration
		{
			get
			{
				return _cacheExpiryDuration;
			}
			set
			{
				_cacheExpiryDuration = value;
			}
		}
		/// <summary>
		/// Returns the live dictionary, so holders of it see each later retrieval's results without
		/// asking again.
		/// </summary>
		public System.Collections.Generic.Dictionary<Photon.PokerParty.Data.GameType, System.Collections.Generic.List<TableInfo>> CachedGameList
		{
			get
			{
				return _cachedGameList;
			}
		}

		// ROOM:
		private int _gameCityID = 0;
		/// <summary>
		/// Unknown means idle. Each request method sets it first and each failure path resets it,
		/// so a second request made while one is running is rejected with ALREADY_CONNECTED.
		/// </summary>
		private Photon.PokerParty.Data.GameType _gameType = Photon.PokerParty.Data.GameType.Unknown;
		private Photon.PokerParty.Data.TimerType _timerType = Photon.PokerParty.Data.TimerType.Normal;
		private long _buyInMin = 0;
		private long _buyInMax = 0;
		private long _buyInAmount = 0;
		private bool _autoBuyIn = false;
		private float _gameTimerDuration = 0f;
		private int _gameBlindBig = 0;
		private int _gameBlindSmall = 0;
		private int _gameMaxPlayers = 0;
		private int _gameMaxSpectators = 0;
		private float _gameBookendDelay = 0f;
        private float _gameRoundDelay = 0f;
        /// <summary>
        /// Overwritten by every table status event (195); _lastKnownState keeps the value it had
        /// before that event so a change can be reported.
        /// </summary>
        private Photon.PokerParty.Data.TableState _state = Photon.PokerParty.Data.TableState.Unknown;
        private long _gamePot = 0;
        private long _gameCallAmount = 0;
        private long _gameMinRaiseAmount = 0;
        private long _gameMaxRaiseAmount = 0;
        private bool _gameCheckAvailable = false;
        private int _gameSlotDealer = 0;
        private int _gameSlotSmallBlind = 0;
        private int _gameSlotBigBlind = 0;
        private System.Collections.Generic.List<GaltaRio.ToolBox.CardUtils.Card> _tableCards = new System.Collections.Generic.List<ToolBox.CardUtils.Card>();
        /// <summary>
        /// Set at the start of each table status event to the state before the update, and compared
        /// with _state after the players are updated.
        /// </summary>
        private Photon.PokerParty.Data.TableState _lastKnownState = Photon.PokerParty.Data.TableState.Unknown;
		/// <summary>
		/// Read only when the server times out on the game server, to suppress the aborted
		/// callback, and reset after server-logic and server-timeout disconnects.
		/// </summary>
		private bool _wasPlayerKicked = false;
		/// <summary>
		/// Filled by the request methods and used both as the join-random filter and as the custom
		/// properties of a created room. The boxed types matter: players max is stored as byte and
		/// unboxed as byte, and the GameList handler unboxes the other keys with the exact types
		/// stored here.
		/// </summary>
		private ExitGames.Client.Photon.Hashtable _roomProperties = new ExitGames.Client.Photon.Hashtable();

		public int m_gameCity
		{
			get
			{
				return _gameCityID;
			}
		}
		public Photon.PokerParty.Data.GameType m_gameType
		{
			get
			{
				return _gameType;
			}
		}
		public Photon.PokerParty.Data.TimerType m_timerType
		{
			get
			{
				return _timerType;
			}
		}
		public long m_buyInMin
		{
			get
			{
				return _buyInMin;
			}
		}
		public long m_buyInMax
		{
			get
			{
				return _buyInMax;
			}
		}
		public long m_buyInAmount
		{
			get
			{
				return _buyInAmount;
			}
		}
		public bool m_autoBuyIn
		{
			get
			{
				return _autoBuyIn;
			}
		}
		/// <summary>
		/// Seconds, converted from the millisecond value in the table status payload.
		/// </summary>
		public float m_timerDuration
		{
			get
			{
				return _gameTimerDuration;
			}
		}
		public int m_gameBlindBig
		{
			get
			{
				return _gameBlindBig;
			}
		}
		public int m_gameBlindSmall
		{
			get
			{
				return _gameBlindSmall;
			}
		}
		public int m_gameMaxPlayers
		{
			get
			{
				return _gameMaxPlayers;
			}
		}
		public int m_gameMaxSpectators
		{
			get
			{
				return _gameMaxSpectators;
			}
		}
		public float m_gameBookendDelay
		{
			get
			{
				return _gameBookendDelay;
			}
		}
		public float m_gameRoundDelay
		{
			get
			{
				return _gameRoundDelay;
			}
		}
		public Photon.PokerParty.Data.TableState m_state
		{
			get
			{
				return _state;
			}
		}
		public long m_gamePot
		{
			get
			{
				return _gamePot;
			}
		}
		public long m_gameCallAmount
		{
			get
			{
				return _gameCallAmount;
			}
		}
		public long m_gameMinRaiseAmount
		{
			get
			{
				return _gameMinRaiseAmount;
			}
		}
		public long m_gameMaxRaiseAmount
		{
			get
			{
				return _gameMaxRaiseAmount;
			}
		}
		public bool m_gameCheckAvailable
		{
			get
			{
				return _gameCheckAvailable;
			}
		}
		public int m_gameSlotDealer
		{
			get
			{
				return _gameSlotDealer;
			}
		}
		public int m_gameSlotSmallBlind
		{
			get
			{
				return _gameSlotSmallBlind;
			}
		}
		public int m_gameSlotBigBlind
		{
			get
			{
				return _gameSlotBigBlind;
			}
		}
		/// <summary>
		/// The same list instance is cleared and refilled on each table status event, so callers
		/// holding it see the newest cards.
		/// </summary>
		public System.Collections.Generic.List<GaltaRio.ToolBox.CardUtils.Card> m_tableCards
		{
			get
			{
				return _tableCards;
			}
		}
		/// <summary>
		/// Builds a new list on each call by casting every room player to PhotonPlayer, which holds
		/// because CreatePlayer creates only that type; the list is empty when there is no current
		/// room.
		/// </summary>
		public System.Collections.Generic.List<GaltaRio.PokerParty.PhotonPlayer> PlayerList
		{
			get
			{
				System.Collections.Generic.List<GaltaRio.PokerParty.PhotonPlayer> _list = new System.Collections.Generic.List<PokerParty.PhotonPlayer>();
				if (this.CurrentRoom != null)
				{
					var _photonList = new System.Collections.Generic.List<GaltaRio.PokerParty.PhotonPlayer>();
					foreach (var _playerPair in this.CurrentRoom.Players)
					{
						_list.Add((GaltaRio.PokerParty.PhotonPlayer)_playerPair.Value);
					}
				}
				return _list;
			}
		}
		/// <summary>
		/// Uses an as-cast, so it yields null when LocalPlayer is null or not a PhotonPlayer.
		/// </summary>
		public GaltaRio.PokerParty.PhotonPlayer LocalPhotonPlayer
		{
			get
			{
				return this.LocalPlayer as GaltaRio.PokerParty.PhotonPlayer;
			}
		}

		/// <summary>
		/// The connection to the Photon servers uses TCP.
		/// </summary>
		public PhotonClient() : base(ExitGames.Client.Photon.ConnectionProtocol.Tcp)
		{
		}

		/// <summary>
		/// Must run before any connect request: the app ID and version sent to Photon come from the
		/// Unity bundle identifier and application version, and traffic statistics are turned on
		/// only in debug builds.
		/// </summary>
		public void initialize()
		{
			if (UnityEngine.Debug.isDebugBuild)
			{
                this.loadBalancingPeer.TrafficStatsEnabled = true;
			}
			this.AppId = UnityEngine.Application.bundleIdentifier;
			this.AppVersion = UnityEngine.Application.version;
		}

		/// <summary>
		/// Drops whatever server connection is open; this does not reset _gameType, which the
		/// disconnect status handling does only for the game-server case.
		/// </summary>
		public void shutdown()
		{
			this.Disconnect();
		}

		/// <summary>
		/// The base client calls this for every actor it learns about, so each player object in the
		/// room is a PhotonPlayer; the direct casts in PlayerList and the lookup methods depend on
		/// that.
		/// </summary>
		protected internal override ExitGames.Client.Photon.LoadBalancing.Player CreatePlayer(string actorName, int actorNumber, bool isLocal, ExitGames.Client.Photon.Hashtable actorProperties)
		{
			var _player = new GaltaRio.PokerParty.PhotonPlayer(actorName, actorNumber, isLocal, actorProperties);
			if (actorProperties != null)
			{
			}
			return _player;
		}

		/// <summary>
		/// Runs after the lobby is joined for QuickPlay and Tournament. The stored properties serve
		/// as the expected-properties filter with FillRoom matchmaking, and a non-Ok JoinRandomGame
		/// response falls back to _createTable.
		/// </summary>
		private void _connectToTable()
		{
			var _lobby = this._mapGameTypeToLobby(this._gameType);
			// The unboxing cast needs the value to have been stored as byte, which the QuickPlay
			// and Tournament request methods do.
			var _playersMax = (byte)this._roomProperties[GaltaRio.PokerParty.PhotonConstants.kKeyPlayersMax];
			// False here means the operation could not be sent; only an error is logged, and
			// _gameType stays set.
			if (!this.OpJoinRandomRoom(this._roomProperties, _playersMax, ExitGames.Client.Photon.LoadBalancing.MatchmakingMode.FillRoom, _lobby, null, null))
			{
                UnityEngine.Debug.LogError("PhotonClient: _connectToTable: Failed to start table search!");
				return;
			}
		}

		/// <summary>
		/// Creates a room whose lobby-listed property keys depend on the game type. HoldEm also
		/// lists the host city, and VIP lists the creator ID and takes the table name out of the
		/// properties to use as the room name. Every other type passes a null name, so the server
		/// picks one.
		/// </summary>
		private void _createTable()
		{
			// These keys are what the lobby exposes to list retrieval; the GameList handler reads
			// the timer type, bankroll and blind keys from them, so removing one here breaks those
			// reads.
			var _lobbyProperties = new System.Collections.Generic.List<string> { GaltaRio.PokerParty.PhotonConstants.kKeyGameType, GaltaRio.PokerParty.PhotonConstants.kKeyTimerType, GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMin, GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMax, GaltaRio.PokerParty.PhotonConstants.kKeyBlindSmall, GaltaRio.PokerParty.PhotonConstants.kKeyBlindBig, GaltaRio.PokerParty.PhotonConstants.kKeyPlayersMax, GaltaRio.PokerParty.PhotonConstants.kKeySpectatorsMax};
			var _playersMax = (byte)this._roomProperties[GaltaRio.PokerParty.PhotonConstants.kKeyPlayersMax];
			var _opts = new ExitGames.Client.Photon.LoadBalancing.RoomOptions();
			_opts.CleanupCacheOnLeave = true;
			_opts.PublishUserId = true;
			// A room must be both open and visible to appear in the cached list, which filters on
			// these two flags.
			_opts.IsOpen = _opts.IsVisible = true;
			_opts.CheckUserOnJoin = true;
			// Matches the players-max value stored in the room properties, so the room's capacity
			// and its listed property agree.
			_opts.MaxPlayers = _playersMax;
			var _name = (string)null;
			var _lobby = this._mapGameTypeToLobby(this._gameType);
			switch (this._gameType)
			{
				case Photon.PokerParty.Data.GameType.HoldEm:
					{
						_lobbyProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyHostCity);
					}
					break;
				case Photon.PokerParty.Data.GameType.VIP:
					{
						_lobbyProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyTableCreatorID);
						_name = (string)this._roomProperties[GaltaRio.PokerParty.PhotonConstants.kKeyTableName];
						// Removed before the properties become the room's custom properties, so
						// the name travels only as the room name.
						this._roomProperties.Remove(GaltaRio.PokerParty.PhotonConstants.kKeyTableName);
					}
					break;
				default:
					break;
			}
			_opts.CustomRoomPropertiesForLobby = _lobbyProperties.ToArray();
			_opts.CustomRoomProperties = this._roomProperties;
            if (this._gameType == Photon.PokerParty.Data.GameType.VIP)
			{
				// The VIP room is created under the stored table name, which is the name
				// _connectToNamedTable passes to OpJoinRoom.
				this.OpCreateRoom(_name, _opts, _lobby, null);
			}
			else
			{
				this.OpCreateRoom(null, _opts, _lobby, null);
			}
		} 

		/// <summary>
		/// Joins by the stored table name. The pin reaches the server as auth post data, set in
		/// connectToNamedTable, rather than through this join call.
		/// </summary>
		private void _connectToNamedTable()
		{
            // Connect to the specific table
			var _name = (string)this._roomProperties[GaltaRio.PokerParty.PhotonConstants.kKeyTableName];
			var _pincode = (string)this._roomProperties[GaltaRio.PokerParty.PhotonConstants.kKeyTablePin];
			this.OpJoinRoom(_name, null);
		}

        /// <summary>
        /// Builds custom authentication from the ID and session ticket. The ID becomes the UserId
        /// that the player-joined event (196) compares against to spot the local player.
        /// </summary>
        private ExitGames.Client.Photon.LoadBalancing.AuthenticationValues _getAuthValuesBase(string aPlayFabID, string aSessionTicket)
        {
            var _authValues = new ExitGames.Client.Photon.LoadBalancing.AuthenticationValues();
            _authValues.AuthType = ExitGames.Client.Photon.LoadBalancing.CustomAuthenticationType.Custom;
            _authValues.UserId = aPlayFabID;
            _authValues.Token = aSessionTicket;
            return _authValues;
        }

		/// <summary>
		/// Starts the chain Connect → authentication → JoinLobby response → _connectToTable. The
		/// buy-in amount and auto-buy flag are kept for the player-option operation (198) that is
		/// sent once the local player joins.
		/// </summary>
		public void connectToGameQuickPlay(string aMasterServer, string aPlayFabID, string aSessionTicket, Photon.PokerParty.Data.TimerType aTimerType, byte aMaxPlayers, byte aMaxSpectators, long aBankrollMin, long aBankrollMax, long aBuyInAmount, bool aAutoBuy, int aBlindSmall, int aBlindBig)
		{
			if (this._gameType != Photon.PokerParty.Data.GameType.Unknown)
			{
				UnityEngine.Debug.LogError("PhotonClient: connectToGameQuickPlay: Already connected to a game of type => " + this._gameType);
				this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.ALREADY_CONNECTED);
				return;
			}
			this.MasterServerAddress = aMasterServer;
			this._gameType = Photon.PokerParty.Data.GameType.QuickPlay;
			this._timerType = aTimerType;
			this._buyInAmount = aBuyInAmount;
			this._autoBuyIn = aAutoBuy;
			this.AuthValues = this._getAuthValuesBase(aPlayFabID, aSessionTicket);
			// Hashtable.Add throws on a duplicate key, so the properties from an earlier request
			// must be cleared first.
			this._roomProperties.Clear();
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyGameType, (byte)this._gameType);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyTimerType, (byte)aTimerType);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMin, aBankrollMin);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMax, aBankrollMax);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBlindSmall, aBlindSmall);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBlindBig, aBlindBig);
			// Stored as byte because _connectToTable and _createTable unbox this key as byte.
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyPlayersMax, aMaxPlayers);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeySpectatorsMax, aMaxSpectators);
			this.Connect();
		}

        /// <summary>
        /// Same flow as quick play, except that this method takes no auto-buy argument and so does
        /// not write _autoBuyIn.
        /// </summary>
        public void connectToGameTournament(string aMasterServer, string aPlayFabID, string aSessionTicket, Photon.PokerParty.Data.TimerType aTimerType, byte aMaxPlayers, byte aMaxSpectators, long aBankrollMin, long aBankrollMax, long aBuyInAmount, int aBlindSmall, int aBlindBig)
		{
			if (this._gameType != Photon.PokerParty.Data.GameType.Unknown)
			{
				UnityEngine.Debug.LogError("PhotonClient: connectToGameTournament: Already connected to a game of type => " + this._gameType);
				this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.ALREADY_CONNECTED);
				return;
			}
			this.MasterServerAddress = aMasterServer;
			this._gameType = Photon.PokerParty.Data.GameType.Tournament;
			this._timerType = aTimerType;
			this._buyInAmount = aBuyInAmount;
			this.AuthValues = this._getAuthValuesBase(aPlayFabID, aSessionTicket);
			this._roomProperties.Clear();
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyGameType, (byte)this._gameType);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyTimerType, (byte)aTimerType);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMin, aBankrollMin);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMax, aBankrollMax);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBlindSmall, aBlindSmall);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBlindBig, aBlindBig);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyPlayersMax, aMaxPlayers);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeySpectatorsMax, aMaxSpectators);
			this.Connect();
		}

		/// <summary>
		/// HoldEm always creates a new table after the lobby is joined and never searches first.
		/// The city is kept in a field and also as a room property, which _createTable lists in the
		/// lobby.
		/// </summary>
		public void createHoldEmTable(string aMasterServer, string aPlayFabID, string aSessionTicket, int aCityID, Photon.PokerParty.Data.TimerType aTimerType, byte aMaxPlayers, byte aMaxSpectators, long aBankrollMin, long aBankrollMax, long aBuyInAmount, int aBlindSmall, int aBlindBig)
		{
            if (this._gameType != Photon.PokerParty.Data.GameType.Unknown)
			{
				UnityEngine.Debug.LogError("PhotonClient: createGameHoldEm: Already connected to a game of type => " + this._gameType);
                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.ALREADY_CONNECTED);
                return;
            }
            this.MasterServerAddress = aMasterServer;
            this._gameType = Photon.PokerParty.Data.GameType.HoldEm;
            this._gameCityID = aCityID;
			this._timerType = aTimerType;
			this._buyInAmount = aBuyInAmount;
			this.AuthValues = this._getAuthValuesBase(aPlayFabID, aSessionTicket);
			this._roomProperties.Clear();
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyHostCity, this._gameCityID);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyGameType, (byte)this._gameType);
            this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyTimerType, (byte)aTimerType);
            this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMin, aBankrollMin);
            this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMax, aBankrollMax);
            this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBlindSmall, aBlindSmall);
            this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBlindBig, aBlindBig);
            this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyPlayersMax, aMaxPlayers);
            this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeySpectatorsMax, aMaxSpectators);
            this.Connect();
        }

        /// <summary>
        /// VIP tables are created after the lobby is joined. The creator ID, name and pin are added
        /// to the properties; _createTable later removes the name, while the pin stays a custom
        /// room property that is not listed in the lobby.
        /// </summary>
        public void createPrivateTable(string aMasterServer, string aPlayFabID, string aSessionTicket, string aTableName, string aCreatorPlayFabID, string aTablePin, Photon.PokerParty.Data.TimerType aTimerType, byte aMaxPlayers, byte aMaxSpectators, long aBankrollMin, long aBankrollMax, long aBuyInAmount, int aBlindSmall, int aBlindBig)
        {
            if (this._gameType != Photon.PokerParty.Data.GameType.Unknown)
            {
				UnityEngine.Debug.LogError("PhotonClient: createPrivateTable: Already connected to a game of type => " + this._gameType);
                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.ALREADY_CONNECTED);
                return;
            }
            this.MasterServerAddress = aMasterServer;
            this._gameType = Photon.PokerParty.Data.GameType.VIP;
			this._buyInAmount = aBuyInAmount;
			this.AuthValues = this._getAuthValuesBase(aPlayFabID, aSessionTicket);
			this._roomProperties.Clear();
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyGameType, (byte)this._gameType);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyTimerType, (byte)aTimerType);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMin, aBankrollMin);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMax, aBankrollMax);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBlindSmall, aBlindSmall);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyBlindBig, aBlindBig);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyPlayersMax, aMaxPlayers);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeySpectatorsMax, aMaxSpectators);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyTableCreatorID, aCreatorPlayFabID);
			this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyTableName, aTableName);
            this._roomProperties.Add(GaltaRio.PokerParty.PhotonConstants.kKeyTablePin, aTablePin);
            this.Connect();
        }

        /// <summary>
        /// Joins an existing table by name. The pin goes to the server as auth post data before the
        /// connection starts.
        /// </summary>
        public void connectToNamedTable(string aMasterServer, string aPlayFabID, string aSessionTicket, long aBuyInAmount, bool aAutoBuyIn, string aTableName, string aTablePincode)
        {
            if (this._gameType != Photon.PokerParty.Data.GameType.Unknown)
            {
				UnityEngine.Debug.LogError("PhotonClient: connectToNamedTable: Already connected to a game of type => " + this._gameType);
                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.ALREADY_CONNECTED);
                return;
            }
            this.MasterServerAddress = aMasterServer;
			this._gameType = Photon.PokerParty.Data.GameType.NamedTable;
			this._buyInAmount = aBuyInAmount;
			this._autoBuyIn = aAutoBuyIn;
			this.AuthValues = this._getAuthValuesBase(aPlayFabID, aSessionTicket);
			this.AuthValues.SetAuthPostData(aTablePincode);
			this._roomProperties.Clear();
            // Boxed as short here, unlike the byte the other request methods store under the same
            // key.
            this._roomProperties.Add(PhotonConstants.kKeyGameType, (short)(byte)this._gameType);
            this._roomProperties.Add(PhotonConstants.kKeyTableName, aTableName);
            // A null pin is stored as an empty string in the properties; the auth post data above
            // has already received the argument as passed.
            if (aTablePincode == null)
			{
				aTablePincode = string.Empty;
			}
            this._roomProperties.Add(PhotonConstants.kKeyTablePin, aTablePincode);
            this.Connect();
		}

        /// <summary>
        /// Sets _gameType to the requested type only so that the GameList handler can choose the
        /// matching lobby. The real work happens when GameList events arrive after Connect, and the
        /// handler ends by disconnecting and calling the listener.
        /// </summary>
        public void retrieveGameList(string aMasterServer, string aPlayFabID, string aSessionTicket, Photon.PokerParty.Data.GameType aType)
		{
			if (this._gameType != Photon.PokerParty.Data.GameType.Unknown || this._retrievingGameList)
			{
				UnityEngine.Debug.LogError("PhotonClient: retrieveGameList: Already connected or getting game list for a game of type => " + this._gameType);
				this.m_listener.onGameListRetrievalAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.ALREADY_CONNECTED, aType);
				return;
			}

			bool _cached = this._cachedGameList.ContainsKey(aType);

			this.MasterServerAddress = aMasterServer;
			this._gameType = aType;
			this._retrievingGameList = true;
			this.AuthValues = this._getAuthValuesBase(aPlayFabID, aSessionTicket);
			this.Connect();
        }

		/// <summary>
		/// On the master server the client simply disconnects. On the game server it sends a leave,
		/// whose Leave response resets _gameType. If the leave cannot be sent, the client is
		/// treated as already out and reports OK at once; on any other server nothing happens.
		/// </summary>
		public void disconnectFromTable()
		{
			if (this.Server == ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient.ServerConnection.MasterServer)
			{
				this.Disconnect();
			}
			else if (this.Server == ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient.ServerConnection.GameServer)
			{
				if (!this.OpLeaveRoom(false))
				{
					this._gameType = Photon.PokerParty.Data.GameType.Unknown;
					this.m_listener.onGameDisconnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.OK);
				}
			}
		}

		/// <summary>
		/// Each action method builds a PokerOperationData FlatBuffer carrying an action type and
		/// sends it reliably as custom operation 199, with the bytes under parameter key 1; the
		/// server answers with player-move events (199).
		/// </summary>
		public void actionCall()
		{
			// Initial capacity 1; the builder grows its buffer as fields are added.
			var _builder = new FlatBuffers.FlatBufferBuilder(1);
			Photon.PokerParty.Data.PokerOperationData.StartPokerOperationData(_builder);
			Photon.PokerParty.Data.PokerOperationData.AddType(_builder, Photon.PokerParty.Data.PlayerActionType.Call);
			var _flatbufData = Photon.PokerParty.Data.PokerOperationData.EndPokerOperationData(_builder);
			// Finish must come before SizedByteArray, which copies out just the finished bytes.
			_builder.Finish(_flatbufData.Value);
			byte[] _flatbufPayload = _builder.SizedByteArray();
			var _op = new System.Collections.Generic.Dictionary<byte, object>();
			_op[(byte)1] = _flatbufPayload;
            this.loadBalancingPeer.OpCustom((byte)199, _op, true);
        }

        public void actionRaise(long aAmount)
		{
			var _builder = new FlatBuffers.FlatBufferBuilder(1);
			Photon.PokerParty.Data.PokerOperationData.StartPokerOperationData(_builder);
			Photon.PokerParty.Data.PokerOperationData.AddType(_builder, Photon.PokerParty.Data.PlayerActionType.Raise);
			// Raise and tip are the only shown actions that set ChipsUsed; call, fold and check
			// send the type alone.
			Photon.PokerParty.Data.PokerOperationData.AddChipsUsed(_builder, aAmount);
			var _flatbufData = Photon.PokerParty.Data.PokerOperationData.EndPokerOperationData(_builder);
			_builder.Finish(_flatbufData.Value);
			byte[] _flatbufPayload = _builder.SizedByteArray();
			var _op = new System.Collections.Generic.Dictionary<byte, object>();
			_op[(byte)1] = _flatbufPayload;
            this.loadBalancingPeer.OpCustom((byte)199, _op, true);
        }

        public void actionFold()
		{
			var _builder = new FlatBuffers.FlatBufferBuilder(1);
			Photon.PokerParty.Data.PokerOperationData.StartPokerOperationData(_builder);
			Photon.PokerParty.Data.PokerOperationData.AddType(_builder, Photon.PokerParty.Data.PlayerActionType.Fold);
			var _flatbufData = Photon.PokerParty.Data.PokerOperationData.EndPokerOperationData(_builder);
			_builder.Finish(_flatbufData.Value);
			byte[] _flatbufPayload = _builder.SizedByteArray();
			var _op = new System.Collections.Generic.Dictionary<byte, object>();
			_op[(byte)1] = _flatbufPayload;
            this.loadBalancingPeer.OpCustom((byte)199, _op, true);
        }

        public void actionCheck()
		{
			var _builder = new FlatBuffers.FlatBufferBuilder(1);
			Photon.PokerParty.Data.PokerOperationData.StartPokerOperationData(_builder);
			Photon.PokerParty.Data.PokerOperationData.AddType(_builder, Photon.PokerParty.Data.PlayerActionType.Check);
			var _flatbufData = Photon.PokerParty.Data.PokerOperationData.EndPokerOperationData(_builder);
			_builder.Finish(_flatbufData.Value);
			byte[] _flatbufPayload = _builder.SizedByteArray();
			var _op = new System.Collections.Generic.Dictionary<byte, object>();
			_op[(byte)1] = _flatbufPayload;
            this.loadBalancingPeer.OpCustom((byte)199, _op, true);
        }

        public void actionChat(string aMessage)
		{
			var _builder = new FlatBuffers.FlatBufferBuilder(1);
			// FlatBuffers forbids creating a string while a table is open, so the chat text is
			// written before StartPokerOperationData.
			var _chatMessageBinary = _builder.CreateString(aMessage);
			Photon.PokerParty.Data.PokerOperationData.StartPokerOperationData(_builder);
			Photon.PokerParty.Data.PokerOperationData.AddType(_builder, Photon.PokerParty.Data.PlayerActionType.Chat);
			Photon.PokerParty.Data.PokerOperationData.AddChatMessage(_builder, _chatMessageBinary);
			var _flatbufData = Photon.PokerParty.Data.PokerOperationData.EndPokerOperationData(_builder);
			_builder.Finish(_flatbufData.Value);
			byte[] _flatbufPayload = _builder.SizedByteArray();
			var _op = new System.Collections.Generic.Dictionary<byte, object>();
			_op[(byte)1] = _flatbufPayload;
            this.loadBalancingPeer.OpCustom((byte)199, _op, true);
        }

        public void actionTip(long aAmount)
        {
			var _builder = new FlatBuffers.FlatBufferBuilder(1);
            Photon.PokerParty.Data.PokerOperationData.StartPokerOperationData(_builder);
            Photon.PokerParty.Data.PokerOperationData.AddType(_builder, Photon.PokerParty.Data.PlayerActionType.Tip);
            Photon.PokerParty.Data.PokerOperationData.AddChipsUsed(_builder, aAmount);
            var _flatbufData = Photon.PokerParty.Data.PokerOperationData.EndPokerOperationData(_builder);
            _builder.Finish(_flatbufData.Value);
            byte[] _flatbufPayload = _builder.SizedByteArray();
            var _op = new System.Collections.Generic.Dictionary<byte, object>();
            _op[(byte)1] = _flatbufPayload;
            this.loadBalancingPeer.OpCustom((byte)199, _op, true);
        }

		/// <summary>
		/// Each case except 198 calls the base handler first so the base client updates its own
		/// state, such as the current room and lobby, before the game-type logic here reads it.
		/// </summary>
		public override void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
		{
			switch (operationResponse.OperationCode)
			{
				case ExitGames.Client.Photon.LoadBalancing.OperationCode.JoinLobby:
					{
						base.OnOperationResponse(operationResponse); 

						// Game list requests only need the lobby
						if (this._retrievingGameList)
						{
							// Don't connect to game
							break;
						}

						// Cleared just before the table step starts, for every game type that
						// reaches this switch.
						this.LocalPlayer = null;

						// Connect to the appropriate table for the game type
						switch (this._gameType)
						{
							case Photon.PokerParty.Data.GameType.QuickPlay:
								{
									this._connectToTable();
								}
								break;
							case Photon.PokerParty.Data.GameType.Tournament:
								{
									this._connectToTable();
								}
								break;
							case Photon.PokerParty.Data.GameType.HoldEm:
								{
                                    this._createTable();
                                }
								break;
							case Photon.PokerParty.Data.GameType.VIP:
								{
                                    this._createTable();
                                }
								break;
							case Photon.PokerParty.Data.GameType.NamedTable:
								{
									this._connectToNamedTable();
								}
								break;
							// Types with no table step, such as Unknown, end the session here.
							default:
                            {
                                this.Disconnect();
                            }
                            break;
                        }
					}
					break;
				case ExitGames.Client.Photon.LoadBalancing.OperationCode.Authenticate:
					{
						base.OnOperationResponse(operationResponse);
						// Success needs no handling here; the base client continues the connection
						// on its own.
						if (operationResponse.ReturnCode == ExitGames.Client.Photon.LoadBalancing.ErrorCode.Ok)
						{

						}
						else
						{
                            UnityEngine.Debug.LogError("PhotonClient: Operation: Authenticate: " + this.Server + ": Failed => " + operationResponse.DebugMessage);
                            // Each of these return codes maps to one listener status; any code not
                            // listed is reported as AUTHENTICATION_FAILED, and _gameType is reset
                            // afterwards so a new request can be made.
                            if (operationResponse.ReturnCode == ExitGames.Client.Photon.LoadBalancing.ErrorCode.CustomAuthenticationFailed)
                            {
                                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.AUTHENTICATION_FAILED);
                            }
                            else if (operationResponse.ReturnCode == 32666)
                            {
                                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.MULTIPLE_LOGIN_NOT_ALLOWED);
                            }
                            else if (operationResponse.ReturnCode == 32665)
                            {
                                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.CLIENT_ID_MISMATCH);
                            }
                            else if (operationResponse.ReturnCode == 32664)
                            {
                                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.CLIENT_VERSION_MISMATCH);
                            }
                            else
                            {
                                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.AUTHENTICATION_FAILED);
                            }
                            this._gameType = Photon.PokerParty.Data.GameType.Unknown;
						}
					}
					break;
				// Every non-Ok return, not only a missing match, leads to creating a room with the
				// same properties, whose outcome arrives as a CreateGame response.
				case ExitGames.Client.Photon.LoadBalancing.OperationCode.JoinRandomGame:
					{
						// No matching table found: create one instead
						base.OnOperationResponse(operationResponse);
						if (operationResponse.ReturnCode == ExitGames.Client.Photon.LoadBalancing.ErrorCode.Ok)
						{
							if (this.CurrentRoom != null)
							{
							}
						}
						else
						{
							this._createTable();
						}
					}
					break;
				case ExitGames.Client.Photon.LoadBalancing.OperationCode.CreateGame:
					{
						base.OnOperationResponse(operationResponse);
						if (operationResponse.ReturnCode == ExitGames.Client.Photon.LoadBalancing.ErrorCode.Ok)
						{
						}
						else
						{
							// _gameType is reset before Disconnect, so the game-server Disconnect
							// status that follows does not report a second callback.
							UnityEngine.Debug.LogError("PhotonClient: Operation: CreateGame: Error => " + operationResponse.ToStringFull());
							this._gameType = Photon.PokerParty.Data.GameType.Unknown;
							this.Disconnect();
							// Return code 32667 is reported as AUTHENTICATION_FAILED; every other
							// failure is reported as FAILED.
							if (operationResponse.ReturnCode == 32667)
							{
                                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.AUTHENTICATION_FAILED);
                            }
                            else
							{
                                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.FAILED);
							}
						}
					}
					break;
				case ExitGames.Client.Photon.LoadBalancing.OperationCode.JoinGame:
					{
						base.OnOperationResponse(operationResponse);
						if (operationResponse.ReturnCode == ExitGames.Client.Photon.LoadBalancing.ErrorCode.Ok)
						{
							if (this.CurrentRoom != null)
							{
							}
						}
						else
						{
							// As with CreateGame, the reset comes before Disconnect, and the
							// return code picks between table-missing, table-full and a general
							// failure.
							this._gameType = Photon.PokerParty.Data.GameType.Unknown;
							this.Disconnect();
							UnityEngine.Debug.LogError("PhotonClient: Operation: JoinGame: Error =>" + operationResponse.ToStringFull());
							if (operationResponse.ReturnCode == ExitGames.Client.Photon.LoadBalancing.ErrorCode.GameDoesNotExist)
							{
                                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.TABLE_DOES_NOT_EXIST);
                            }
                            else if (operationResponse.ReturnCode == ExitGames.Client.Photon.LoadBalancing.ErrorCode.GameFull)
                            {
                                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.TABLE_IS_FULL);
                            }
                            else
							{
                                this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.FAILED);
							}
						}
					}
					break;
				// The reset happens whatever the return code, which lets a new request start after
				// leaving.
				case ExitGames.Client.Photon.LoadBalancing.OperationCode.Leave:
					{
						base.OnOperationResponse(operationResponse);
						this._gameType = Photon.PokerParty.Data.GameType.Unknown;
					}
					break;
				case ExitGames.Client.Photon.LoadBalancing.OperationCode.SetProperties:
					{
						base.OnOperationResponse(operationResponse);
						if (operationResponse.ReturnCode == ExitGames.Client.Photon.LoadBalancing.ErrorCode.Ok)
						{
						}
						else
						{
							UnityEngine.Debug.LogError("PhotonClient: Operation: SetProperties: " + operationResponse.ReturnCode + ": " + operationResponse.DebugMessage);
						}
					}
					break;
				// Answer to the buy-in option operation sent when the local player joins. It skips
				// the base handler, and a failure abandons the table.
				case 198: // Player option
					{
						if (operationResponse.ReturnCode == ExitGames.Client.Photon.LoadBalancing.ErrorCode.Ok)
						{
						}
						else
						{
							this._gameType = Photon.PokerParty.Data.GameType.Unknown;
							this.Disconnect();
							UnityEngine.Debug.LogError("PhotonClient: Operation: PlayerOption: Error =>" + operationResponse.ToStringFull());
							this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.FAILED);
						}
					}
					break;
				default:
					{
						base.OnOperationResponse(operationResponse);
					}
					break;
			}
		}

		/// <summary>
		/// Linear scan that returns the first player with that slot. It returns PhotonPlayer.Dummy
		/// rather than null, so callers test IsDummy.
		/// </summary>
		public GaltaRio.PokerParty.PhotonPlayer getPlayerFromSlot(int aTableSlot)
		{
			if (this.CurrentRoom != null)
			{
				foreach (var _playerPair in this.CurrentRoom.Players)
				{
					var _designatedPlayer = (GaltaRio.PokerParty.PhotonPlayer)_playerPair.Value;
                    if (_designatedPlayer.Slot == aTableSlot)
                    {
                        return _designatedPlayer;
                    }
                }
			}
			return GaltaRio.PokerParty.PhotonPlayer.Dummy;
		}

		/// <summary>
		/// Same scan keyed on the actor number; used as a fallback when a slot lookup finds no one.
		/// </summary>
		public GaltaRio.PokerParty.PhotonPlayer getPlayerFromActorNr(int aActorNr)
		{
			if (this.CurrentRoom != null)
			{
				foreach (var _playerPair in this.CurrentRoom.Players)
				{
					var _designatedPlayer = (GaltaRio.PokerParty.PhotonPlayer)_playerPair.Value;
                    if (_designatedPlayer.ID == aActorNr)
                    {
						return _designatedPlayer;
                    }
                }
			}
			return GaltaRio.PokerParty.PhotonPlayer.Dummy;
		}

		/// <summary>
		/// Same scan keyed on UID with exact, case-sensitive string equality.
		/// </summary>
		public GaltaRio.PokerParty.PhotonPlayer getPlayerFromUID(string aUID)
		{
			if (this.CurrentRoom != null)
			{
				foreach (var _playerPair in this.CurrentRoom.Players)
				{
					var _designatedPlayer = (GaltaRio.PokerParty.PhotonPlayer)_playerPair.Value;
                    if (_designatedPlayer.UID == aUID)
                    {
                        return _designatedPlayer;
                    }
                }
			}
			return GaltaRio.PokerParty.PhotonPlayer.Dummy;
		}

		/// <summary>
		/// NamedTable and Unknown have no lobby of their own and map to the default lobby.
		/// </summary>
		private ExitGames.Client.Photon.LoadBalancing.TypedLobby _mapGameTypeToLobby(Photon.PokerParty.Data.GameType aType)
		{
			switch (aType)
			{
				case Photon.PokerParty.Data.GameType.QuickPlay:
					{
						return GaltaRio.PokerParty.PhotonConstants.LobbyQuickPlay;
					}
                case Photon.PokerParty.Data.GameType.Tournament:
                    {
                        return GaltaRio.PokerParty.PhotonConstants.LobbyTournament;
                    }
                case Photon.PokerParty.Data.GameType.HoldEm:
					{
						return GaltaRio.PokerParty.PhotonConstants.LobbyHoldEm;
					}
				case Photon.PokerParty.Data.GameType.VIP:
					{
						return GaltaRio.PokerParty.PhotonConstants.LobbyVIP;
					}
				default:
					{
						return ExitGames.Client.Photon.LoadBalancing.TypedLobby.Default;
					}
			}
		}

		public override void OnEvent(ExitGames.Client.Photon.EventData photonEvent)
		{
			switch (photonEvent.Code)
			{
				// During a list retrieval, a GameList for the wrong lobby (none, default or
				// another name) triggers a join of the lobby for the requested type. The GameList
				// that then arrives from that lobby builds the cache.
				case ExitGames.Client.Photon.LoadBalancing.EventCode.GameList: // Room list of the current lobby
					{
						base.OnEvent(photonEvent);
						if (this._retrievingGameList)
						{
							var _lobby = this._mapGameTypeToLobby(this._gameType);
                            // Lobby names are compared without regard to case, so a case
                            // difference alone does not cause a rejoin.
                            if (this.CurrentLobby == null || this.CurrentLobby.IsDefault || !string.Equals(this.CurrentLobby.Name, _lobby.Name, System.StringComparison.OrdinalIgnoreCase))
							{
								if (!this.OpJoinLobby(_lobby))
								{
                                    UnityEngine.Debug.LogErrorFormat("PhotonClient: Event: GameList: Failed to connect to lobby => {0}", _lobby.Name);
									// The type is copied before the reset so the listener can
									// still be told which retrieval failed.
									var _abortType = this._gameType;
									this._gameType = Photon.PokerParty.Data.GameType.Unknown;
									this._retrievingGameList = false;
									this.Disconnect();
									this.m_listener.onGameListRetrievalAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.FAILED, _abortType);
								}
							}
							else // Gather cached room properties and compile their representations in the internal list
							{
								foreach (var _roomInfoPair in this.RoomInfoList)
								{
									var _roomInfo = _roomInfoPair.Value;
								}
								// The list for the type is created once and cleared on later
								// retrievals, so tables from an earlier run are replaced, not
								// added to.
								if (!this._cachedGameList.ContainsKey(this._gameType))
								{
									this._cachedGameList.Add(this._gameType, new System.Collections.Generic.List<TableInfo>());
								}
								this._cachedGameList[this._gameType].Clear();
								foreach (var _roomInfoPair in this.RoomInfoList)
								{
									var _roomInfo = _roomInfoPair.Value;
									if (_roomInfo.IsOpen && _roomInfo.IsVisible)
									{
										var _tableInfo = new TableInfo();
										_tableInfo.m_id = _roomInfoPair.Key;
										_tableInfo.m_maxPlayers = _roomInfo.MaxPlayers;
										var _roomProperties = _roomInfo.CustomProperties;
										// Only HoldEm rooms list a host city; rooms of other types
										// get 0.
										_tableInfo.m_city = _roomProperties.ContainsKey(PhotonConstants.kKeyHostCity) ? (int)_roomProperties[PhotonConstants.kKeyHostCity] : 0;
										// These unboxing casts match the types stored by the
										// request methods: byte for timer type, long for bankrolls
										// and int for blinds.
										_tableInfo.m_timerType = (Photon.PokerParty.Data.TimerType)(byte)_roomProperties[GaltaRio.PokerParty.PhotonConstants.kKeyTimerType];
										_tableInfo.m_bankRollMin = (long)_roomProperties[GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMin];
										_tableInfo.m_bankRollMax = (long)_roomProperties[GaltaRio.PokerParty.PhotonConstants.kKeyBankrollMax];
										_tableInfo.m_blindSmall = (int)_roomProperties[GaltaRio.PokerParty.PhotonConstants.kKeyBlindSmall];
										_tableInfo.m_blindBig = (int)_roomProperties[GaltaRio.PokerParty.PhotonConstants.kKeyBlindBig];
										if (_roomInfo.ActiveUsers != null && _roomInfo.ActiveUsers.Length > 0)
										{
											_tableInfo.m_players.AddRange(_roomInfo.ActiveUsers);
                                        }
										// Full tables are left out: with MaxPlayers 6, a room with
										// 6 active users is skipped and one with 5 is kept. Rooms
										// with null ActiveUsers are left out too.
										if (_roomInfo.ActiveUsers != null && _roomInfo.ActiveUsers.Length != _tableInfo.m_maxPlayers)
										{
											this._cachedGameList[_gameType].Add(_tableInfo);
                                        }
                                    }
                                }
								// Sort by player count, fullest tables first
								this._cachedGameList[this._gameType].Sort((TableInfo a, TableInfo b) => { return b.m_players.Count.CompareTo(a.m_players.Count); });
								// Cleanup, finalize and announce success
								var _calcdGameType = this._gameType;
								// _retrievingGameList is cleared before Disconnect, so the
								// resulting Disconnected state does not also report a failed
								// retrieval in OnStatusChanged.
								this._gameType = Photon.PokerParty.Data.GameType.Unknown;
								this._retrievingGameList = false;
                                this.Disconnect();
								this._lastCacheUpdateTimestamp = UnityEngine.Time.realtimeSinceStartup;
								this.m_listener.onGameListRetrievalAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.OK, _calcdGameType);
                            }
						}
						break;
					}
				case ExitGames.Client.Photon.LoadBalancing.EventCode.Join:
					{
						// The actor number is read before the base handler runs, which is where
						// the base adds the joining player to the room.
						var _actorNr = (int)photonEvent.Parameters[ExitGames.Client.Photon.LoadBalancing.ParameterCode.Actor];
						base.OnEvent(photonEvent);

						// In case we just got in we want to tell the server our wishes for buy-in mode
						if (_actorNr == this.LocalPlayer.ID)
						{
							// Sent only when the local player joins: parameter 2 carries the
							// auto-buy flag and parameter 1 the buy-in amount, and the reply
							// arrives as operation response 198.
							this.loadBalancingPeer.OpCustom((byte)198, new System.Collections.Generic.Dictionary<byte, object> { { (byte)2, this._autoBuyIn }, { (byte)1, this._buyInAmount } }, true);
						}
					}
					break;
				case ExitGames.Client.Photon.LoadBalancing.EventCode.Leave:
					{
						var _actorNr = (int)photonEvent.Parameters[ExitGames.Client.Photon.LoadBalancing.ParameterCode.Actor];
						base.OnEvent(photonEvent);
					}
					break;

				// Full table snapshot. Durations arrive in milliseconds and are stored in seconds,
				// for example 15000 becomes 15f. The previous state is kept so a change can be
				// reported after all players are updated.
				case 195: // Table state
					{
						// Signal everybody about new game status
						var _binaryPayload = (byte[])photonEvent.Parameters[(byte)2];
						var _flatbuffer = new FlatBuffers.ByteBuffer(_binaryPayload);
						var _tableStatus = Photon.PokerParty.Data.TableStatusData.GetRootAsTableStatusData(_flatbuffer);
						this._gameTimerDuration = _tableStatus.TimerDuration / 1000f;
						this._gameBlindSmall = _tableStatus.SmallBlind;
						this._gameBlindBig = _tableStatus.BigBlind;
						this._gameMaxPlayers = _tableStatus.MaxPlayers;
						this._gameMaxSpectators = _tableStatus.MaxSpectators;
						this._gameBookendDelay = _tableStatus.DelayGameBookend / 1000f;
						this._gameRoundDelay = _tableStatus.DelayRound / 1000f;
						this._lastKnownState = this._state;
						this._state = _tableStatus.State;
						this._gamePot = _tableStatus.Pot;
						this._gameSlotDealer = _tableStatus.SlotDealer;
						this._gameSlotSmallBlind = _tableStatus.SlotSmallBlind;
                        this._gameSlotBigBlind = _tableStatus.SlotBigBlind;
                        var _debugCards = string.Empty;
						// Cleared so the list holds exactly the cards in this packet.
						this._tableCards.Clear();
						for (var _cardIndex = 0; _cardIndex < _tableStatus.TableCardsLength; _cardIndex++)
                        {
                            var _card = ToolBox.CardUtils.Card.fromByte(_tableStatus.GetTableCards(_cardIndex));
							this._tableCards.Add(_card);
                            _debugCards += _card + " ";
                        }
						// Worked out before the player loop, so the packet that first fills in the
						// local player's ID and UID still sends no notifications; those start with
						// the next packet.
						var _needUpdates = this.LocalPhotonPlayer.ID != -1 && !string.Equals(this.LocalPhotonPlayer.UID, "UNKNOWN");
						for (var _playerIndex = 0; _playerIndex < _tableStatus.PlayersLength; _playerIndex++)
                        {
							var _player = _tableStatus.GetPlayers(_playerIndex);
							// The slot is tried first and the actor number second, because a new
							// player may not yet have the slot the server gave it.
							var _designatedPlayer = this.getPlayerFromSlot(_player.Slot);
							if (_designatedPlayer.IsDummy)
                            {
                                _designatedPlayer = this.getPlayerFromActorNr(_player.Actor);
								if (_designatedPlayer.IsDummy)
                                {
                                    // A player entry that matches neither a slot nor an actor
                                    // number is skipped; the later entries in this packet are
                                    // still applied.
                                    continue;
                                }
                            }
							// Checked before this packet's fields are applied, so the first packet
							// that fills in a player updates its XP, level and title without XP,
							// level or title callbacks.
							var _isKnown = false;
							if (_designatedPlayer.ID != -1 && !string.Equals(_designatedPlayer.UID, "UNKNOWN"))
                            {
								_isKnown = true; // Known from previous server packets
                            }
							_designatedPlayer.State = _player.State;
							// Null strings in the packet leave the earlier values in place, while
							// numeric fields are always overwritten.
							if (_player.Uid != null)
                            {
                                _designatedPlayer.UID = _player.Uid;
                            }
							_designatedPlayer.Slot = _player.Slot;
							if (_player.Name != null)
                            {
                                _designatedPlayer.ProfileName = _player.Name;
                            }
							if (_player.Avatar != null)
                            {
                                _designatedPlayer.ProfileAvatar = _player.Avatar;
                            }
							_designatedPlayer.Chips = _player.Chips;
							_designatedPlayer.CallAmount = _player.CallAmount;
							var _preNextLevelXP = _designatedPlayer.XPNextLevel;
							_designatedPlayer.XPNextLevel = _player.NextLevelXP;
							var _preCurXP = _designatedPlayer.XPCurrent;
							_designatedPlayer.XPCurrent = _player.CurXP;
							// A negative gain means the level rolled over. The reported amount is
							// then the new XP plus what was left to reach the old next level: old
							// 80 of 100 and new 30 gives 30 + (100 − 80) = 50.
							var _xpGained = _designatedPlayer.XPCurrent - _preCurXP;
							if (_xpGained != 0 && _isKnown)
							{
								if (_xpGained < 0)
								{
									var _bumpedXP = _designatedPlayer.XPCurrent + (_preNextLevelXP - _preCurXP);
									this.m_listener.onPlayerXPIncreased(_designatedPlayer, _bumpedXP);
                                }
								else
								{
									this.m_listener.onPlayerXPIncreased(_designatedPlayer, _xpGained);
								}
							}
							var _preLevel = _designatedPlayer.Level;
							_designatedPlayer.Level = _player.Level;
							// Only increases are reported, and with the new level rather than the
							// number of levels gained.
							var _levelsGained = _designatedPlayer.Level - _preLevel;
							if (_levelsGained > 0 && _isKnown)
							{
								this.m_listener.onPlayerLevelIncreased(_designatedPlayer, _designatedPlayer.Level);
							}
							var _preTitle = _designatedPlayer.Title;
							_designatedPlayer.Title = _player.Title;
							// Title changes are detected without regard to case.
							var _titleChanged = !string.Equals(_preTitle, _designatedPlayer.Title, System.StringComparison.OrdinalIgnoreCase);
							if (_titleChanged && _isKnown)
							{
								this.m_listener.onPlayerTitleChanged(_designatedPlayer, _designatedPlayer.Title);
							}
							var _debugPocket = string.Empty;
							// Pocket cards are replaced, not merged, so a packet with no pocket
							// cards empties the player's hand.
							_designatedPlayer.PocketCards.Clear();
                            for (var _deckIndex = 0; _deckIndex < _player.PocketCardsLength; _deckIndex++)
                            {
                                var _card = ToolBox.CardUtils.Card.fromByte(_player.GetPocketCards(_deckIndex));
								_designatedPlayer.PocketCards.Add(_card);
                                _debugPocket += (_card + " ");
                            }
							_designatedPlayer.HandStrength = _player.HandStrength;
                        }
						if (_needUpdates)
						{
							// Announce new table status to UI elements and game logic scripts
							this.m_listener.onTableStatusUpdated();
							// When notifications are skipped, the next packet overwrites
							// _lastKnownState at its start, so a state change seen while the local
							// player was unknown is never reported.
							if (this._lastKnownState != this._state)
							{
								this.m_listener.onTableStateChanged(this._lastKnownState, this._state);
								this._lastKnownState = this._state;
							}
						}
						else
						{
							// Local player not known yet; nothing to announce
						}
					}
					break;
				// Resolves the player by slot, then by actor number. When the UID matches this
				// client's UserId, the event completes the pending connect request with OK;
				// otherwise other players are told that someone joined.
				case 196: // Player joined
					{
						var _binaryPayload = (byte[])photonEvent.Parameters[(byte)2];
						var _flatbuffer = new FlatBuffers.ByteBuffer(_binaryPayload);
						var _tableEvent = Photon.PokerParty.Data.TableEventData.GetRootAsTableEventData(_flatbuffer);
						var _designatedPlayer = this.getPlayerFromSlot(_tableEvent.Slot);
						if (_designatedPlayer.IsDummy)
                        {
                            _designatedPlayer = this.getPlayerFromActorNr(_tableEvent.Actor);
							if (_designatedPlayer.IsDummy)
                            {
                                break;
                            }
                        }
						_designatedPlayer.UID = _tableEvent.Uid;
						_designatedPlayer.Slot = _tableEvent.Slot;
						_designatedPlayer.ProfileName = _tableEvent.Name;
						_designatedPlayer.ProfileAvatar = _tableEvent.Avatar;
						_designatedPlayer.Chips = _tableEvent.ChipsUsed;
						// Signal everybody
						if (string.Equals(_designatedPlayer.UID, this.UserId, System.StringComparison.OrdinalIgnoreCase))
						{
							this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.OK);
						}
						else
						{
							this.m_listener.onPlayerJoined(_designatedPlayer);
						}
					}
					break;
				// Resolved by slot only; an event whose slot matches no player is dropped.
				case 197: // Player left
					{
						var _binaryPayload = (byte[])photonEvent.Parameters[(byte)2];
						var _flatbuffer = new FlatBuffers.ByteBuffer(_binaryPayload);
						var _tableEvent = Photon.PokerParty.Data.TableEventData.GetRootAsTableEventData(_flatbuffer);
						var _designatedPlayer = this.getPlayerFromSlot(_tableEvent.Slot);
						if (_designatedPlayer.IsDummy)
                        {
							break;
						}
                        this.m_listener.onPlayerLeft(_designatedPlayer);
					}
					break;
				case 192: // Player kicked
					{
						var _binaryPayload = (byte[])photonEvent.Parameters[(byte)2];
						var _flatbuffer = new FlatBuffers.ByteBuffer(_binaryPayload);
						var _tableEvent = Photon.PokerParty.Data.TableEventData.GetRootAsTableEventData(_flatbuffer);
						var _designatedPlayer = this.getPlayerFromSlot(_tableEvent.Slot);
						if (_designatedPlayer.IsDummy)
                        {
							break;
						}
						this.m_listener.onPlayerKicked(_designatedPlayer, _tableEvent.KickReason);
                    }
					break;
				case 191: // Player buy-in
					{
						var _binaryPayload = (byte[])photonEvent.Parameters[(byte)2];
						var _flatbuffer = new FlatBuffers.ByteBuffer(_binaryPayload);
						var _tableEvent = Photon.PokerParty.Data.TableEventData.GetRootAsTableEventData(_flatbuffer);
						var _designatedPlayer = this.getPlayerFromSlot(_tableEvent.Slot);
						if (_designatedPlayer.IsDummy)
                        {
                            break;
                        }
						this.m_listener.onPlayerBuyIn(_designatedPlayer, _tableEvent.ChipsUsed);
					}
					break;
				// Stores the turn limits for the m_game* properties. The listener receives the
				// call amount, the maximum raise and the check flag, while the minimum raise is
				// available only through m_gameMinRaiseAmount.
				case 198: // Player turn
					{
						var _binaryPayload = (byte[])photonEvent.Parameters[(byte)2];
						var _flatbuffer = new FlatBuffers.ByteBuffer(_binaryPayload);
						var _tableEvent = Photon.PokerParty.Data.TableEventData.GetRootAsTableEventData(_flatbuffer);
						var _designatedPlayer = this.getPlayerFromSlot(_tableEvent.Slot);
						if (_designatedPlayer.IsDummy)
                        {
							break;
						}
						this._gameCallAmount = _tableEvent.TurnCallAmount;
						this._gameMinRaiseAmount = _tableEvent.TurnMinRaiseAmount;
                        this._gameMaxRaiseAmount = _tableEvent.TurnMaxRaiseAmount;
                        this._gameCheckAvailable = _tableEvent.TurnCheckAvailable;
						if (this._gameMinRaiseAmount > this._gameMaxRaiseAmount)
                        {
							// Cannot raise anymore
						}
						else if (this._gameMinRaiseAmount == this._gameMaxRaiseAmount)
                        {
							// Only a single raise amount is possible
						}
						this.m_listener.onPlayerTurn(_designatedPlayer, this._gameCallAmount, this._gameMaxRaiseAmount, this._gameCheckAvailable);
                    }
					break;
				// Echo of a player's action (the events the action methods cause), passed on with
				// its type, chips and chat text.
				case 199: // Player move
					{
						var _binaryPayload = (byte[])photonEvent.Parameters[(byte)2];
						var _flatbuffer = new FlatBuffers.ByteBuffer(_binaryPayload);
						var _tableEvent = Photon.PokerParty.Data.TableEventData.GetRootAsTableEventData(_flatbuffer);
						var _designatedPlayer = this.getPlayerFromSlot(_tableEvent.Slot);
						if (_designatedPlayer.IsDummy)
                        {
							break;
						}
						var _actionInfo = new PlayerActionInfo();
						_actionInfo.m_type = _tableEvent.ActionType;
						_actionInfo.m_chips = _tableEvent.ChipsUsed;
						_actionInfo.m_chatMessage = _tableEvent.ChatMessage;
						this.m_listener.onPlayerAction(_designatedPlayer, _actionInfo);
                    }
					break;
				// Builds one entry per winner with its amount, bonus, hand and cards. Entries
				// whose slot matches no player are dropped, so the list may be shorter than the
				// packet's list.
				case 194: // Game end
					{
						var _binaryPayload = (byte[])photonEvent.Parameters[(byte)2];
						var _flatbuffer = new FlatBuffers.ByteBuffer(_binaryPayload);
						var _tableEvent = Photon.PokerParty.Data.TableEventData.GetRootAsTableEventData(_flatbuffer);
						var _victors = new System.Collections.Generic.List<GaltaRio.PokerParty.TableVictoryInfo>();
						for (var _victoryIndex = 0; _victoryIndex < _tableEvent.VictoryInfoListLength; _victoryIndex++)
                        {
							var _victoryInfo = _tableEvent.GetVictoryInfoList(_victoryIndex);
							var _victory = new GaltaRio.PokerParty.TableVictoryInfo();
							_victory.m_amount = _victoryInfo.Amount;
							_victory.m_bonusAmount = _victoryInfo.Bonus;
							_victory.m_hand = _victoryInfo.Hand;
							for (var _deckIndex = 0; _deckIndex < _victoryInfo.CardsLength; _deckIndex++)
							{
								_victory.m_cards.Add(GaltaRio.ToolBox.CardUtils.Card.fromByte(_victoryInfo.GetCards(_deckIndex)));
							}
							var _designatedPlayer = this.getPlayerFromSlot(_victoryInfo.Slot);
							// getPlayerFromSlot returns the Dummy player when no slot matches; such
							// entries are skipped.
							if (!_designatedPlayer.IsDummy)
                            {
								_victory.m_winner = _designatedPlayer;
								_victors.Add(_victory);
                            }
                        }
						this.m_listener.onTableVictory(_tableEvent.VictoryType, _victors);
                    }
					break;
				// Needs no player lookup: only the message text is passed on.
				case 193: // Dealer speak
					{
						var _binaryPayload = (byte[])photonEvent.Parameters[(byte)2];
						var _flatbuffer = new FlatBuffers.ByteBuffer(_binaryPayload);
						var _tableEvent = Photon.PokerParty.Data.TableEventData.GetRootAsTableEventData(_flatbuffer);
						this.m_listener.onDealerSpeak(_tableEvent.DealerMessage);
                    }
					break;
				default:
					{
						base.OnEvent(photonEvent);
					}
					break;
			}
		}

		/// <summary>
		/// Passes messages to the base only; the level branches take no action.
		/// </summary>
		public override void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string message)
		{
			base.DebugReturn(level, message);
			if (level == ExitGames.Client.Photon.DebugLevel.ERROR)
            {
            }
			else if (level == ExitGames.Client.Photon.DebugLevel.WARNING)
			{
			}
		}

		/// <summary>
		/// Logs every status except Connect, Disconnect and EncryptionEstablished as an error.
		/// State is captured before the base handler changes it, so the master-server disconnect
		/// case can tell whether a connect attempt was pending.
		/// </summary>
		public override void OnStatusChanged(ExitGames.Client.Photon.StatusCode statusCode)
		{
			if (statusCode != ExitGames.Client.Photon.StatusCode.Connect && statusCode != ExitGames.Client.Photon.StatusCode.Disconnect && statusCode != ExitGames.Client.Photon.StatusCode.EncryptionEstablished)
				UnityEngine.Debug.LogError("PhotonClient: OnStatusChanged: Server => " + this.Server + ": Status => " + statusCode);

			var _previousState = this.State;
			base.OnStatusChanged(statusCode);
			// Any drop to Disconnected during a list retrieval ends it with FAILED and skips the
			// switch below, so no connection callback is also sent.
			if (this._retrievingGameList && this.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected)
			{
				var _abortType = this._gameType;
				this._gameType = Photon.PokerParty.Data.GameType.Unknown;
				this._retrievingGameList = false;
				this.m_listener.onGameListRetrievalAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.FAILED, _abortType);
				return;
			}

			switch (statusCode)
			{
				case ExitGames.Client.Photon.StatusCode.Connect: {
						// A game-server connection that arrives after the request was abandoned
						// (_gameType already reset) is closed at once.
						if (this.Server == ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient.ServerConnection.GameServer)
						{
							if (this._gameType == Photon.PokerParty.Data.GameType.Unknown)
							{
                                this.Disconnect();
							}
						}
						else
						{
						}
					}
					break;
				case ExitGames.Client.Photon.StatusCode.Disconnect:	{
						// A game-server disconnect while a game type is still set is reported as a
						// normal disconnection when there is no cause, and as an aborted
						// connection otherwise.
						if (this.Server == ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient.ServerConnection.GameServer)
						{
							if (this._gameType != Photon.PokerParty.Data.GameType.Unknown)
							{
								this._gameType = Photon.PokerParty.Data.GameType.Unknown;
								if (this.DisconnectedCause == ExitGames.Client.Photon.LoadBalancing.DisconnectCause.None)
								{
									this.m_listener.onGameDisconnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.OK);
								}
								else
								{
									this.m_listener.onGameConnectionAborted(GaltaRio.PokerParty.PhotonClientStatusCode.CONNECTION_ERROR);
								}
							}
						}
						else if (this.Server == ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient.ServerConnection.MasterServer)
						{
							// Client somehow disconnected from the master server before expected, hand error back to user
							if (this.DisconnectedCause != ExitGames.Client.Photon.LoadBalancing.DisconnectCause.None)
							{
								// An unexpected master-server drop is only reported while the
								// client was still connecting, since that is the only time a
								// connection attempt is pending.
								if (_previousState == ExitGames.Client.Photon.LoadBalancing.ClientState.ConnectingToMasterserver)
								{
									this._gameType = Photon.PokerParty.Data.GameType.Unknown;
									this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.CONNECTION_ERROR);
								}
							}
						}
					}
					break;
				// Every error status below resets _gameType before calling the listener, so a new
				// request can be made from within the callback.
				case ExitGames.Client.Photon.StatusCode.Exception:
					{
						this._gameType = Photon.PokerParty.Data.GameType.Unknown;
						this.m_listener.onGameConnectionAborted(GaltaRio.PokerParty.PhotonClientStatusCode.CONNECTION_ERROR);
					}
					break;
				// These happen while a connection is being set up, so they are reported as a
				// failed connection attempt rather than an aborted one.
				case ExitGames.Client.Photon.StatusCode.EncryptionFailedToEstablish:
				case ExitGames.Client.Photon.StatusCode.ExceptionOnConnect: // Server most likely down
					{
						this._gameType = Photon.PokerParty.Data.GameType.Unknown;
						this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.CONNECTION_ERROR);
					}
					break;
				case ExitGames.Client.Photon.StatusCode.TimeoutDisconnect:
					{
						this._gameType = Photon.PokerParty.Data.GameType.Unknown;
						this.m_listener.onGameConnectionAborted(GaltaRio.PokerParty.PhotonClientStatusCode.CONNECTION_TIMEOUT);
					}
					break;
				case ExitGames.Client.Photon.StatusCode.SendError:
					{
						this._gameType = Photon.PokerParty.Data.GameType.Unknown;
						this.m_listener.onGameConnectionAborted(GaltaRio.PokerParty.PhotonClientStatusCode.CONNECTION_ERROR);
					}
					break;
				case ExitGames.Client.Photon.StatusCode.ExceptionOnReceive:
					{
						this._gameType = Photon.PokerParty.Data.GameType.Unknown;
						this.m_listener.onGameConnectionAborted(GaltaRio.PokerParty.PhotonClientStatusCode.CONNECTION_ERROR);
					}
					break;
				case ExitGames.Client.Photon.StatusCode.DisconnectByServerUserLimit:
					{
						this._gameType = Photon.PokerParty.Data.GameType.Unknown;
						this.m_listener.onGameConnectionAborted(GaltaRio.PokerParty.PhotonClientStatusCode.SERVER_BUSY);
					}
					break;
				// On the master server this counts as a failed connection attempt; on the game
				// server it is reported as aborted unless _wasPlayerKicked is set.
				case ExitGames.Client.Photon.StatusCode.DisconnectByServerTimeout:
					{
						this._gameType = Photon.PokerParty.Data.GameType.Unknown;
						if (this.Server == ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient.ServerConnection.MasterServer)
						{
							// Network problems on the client side
							this.m_listener.onGameConnectionAttempt(GaltaRio.PokerParty.PhotonClientStatusCode.CONNECTION_ERROR);
						}
						else if (this.Server == ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient.ServerConnection.GameServer)
						{
							if (!this._wasPlayerKicked)
							{
								// Network problems on the client side caused the server to drop the connection
								this.m_listener.onGameConnectionAborted(GaltaRio.PokerParty.PhotonClientStatusCode.CONNECTION_ERROR);
							}
						}
					}
					break;
				case ExitGames.Client.Photon.StatusCode.DisconnectByServerLogic:
					{
						this._gameType = Photon.PokerParty.Data.GameType.Unknown;
						this.m_listener.onGameConnectionAborted(GaltaRio.PokerParty.PhotonClientStatusCode.KICKED_BY_SERVER);
					}
					break;
			}
			// The kicked flag only affects the next server-side disconnect, so it is cleared after
			// either of the two statuses that read or follow it.
			if (statusCode == ExitGames.Client.Photon.StatusCode.DisconnectByServerLogic || statusCode == ExitGames.Client.Photon.StatusCode.DisconnectByServerTimeout)
			{
				this._wasPlayerKicked = false;
			}
		}

	}
}
