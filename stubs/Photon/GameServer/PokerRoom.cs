// Stand-in for the game's own Photon server (part: a room). The room runs the project's own
// THTable<PLAYER> and speaks the protocol PhotonClient parses: operations 198 (buy-in) and 199
// (actions, chat, tip) in; events 191-199 out as FlatBuffers built with Photon.PokerParty.Data.
// Seats left empty are taken by stand-in opponents who check, else call, else fold; they have profiles at the backend,
// and their hands are reported like a player's.
// A tournament (its blinds the server's, no buying in again) ends when one player is left: that one gets its first prize,
// and the server then closes the connections. A private table created with no stakes plays at the server's; a buy-in
// of 0 is the table's minimum.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using FlatBuffers;
using GaltaRio.TexasHoldem;
using GaltaRio.ToolBox.CardUtils;
using GaltaRio.ToolBox.PokerUtils;
using Photon.PokerParty.Data;

namespace GameServerStandIn
{
	public class PokerRoom : ITHTableListener<TablePlayer>
	{
		public const byte kEventBuyIn = 191, kEventKicked = 192, kEventDealer = 193, kEventVictory = 194, kEventStatus = 195, kEventJoined = 196, kEventLeft = 197, kEventTurn = 198, kEventAction = 199;
		public const byte kOpBuyIn = 198, kOpAction = 199;
		public const short kReturnInsufficientFunds = 32668;

		private static readonly string[] s_botNames = { "Ada", "Bruno", "Chen", "Dalia", "Emil", "Farah", "Goran", "Hana", "Ivo", "Jules" };
		private static int s_botCounter;

		private readonly GameServer m_server;
		public readonly string Name;
		public readonly string Lobby;
		public readonly Hashtable Properties;
		public readonly string[] ListedProperties;
		public readonly byte MaxPlayers;
		public bool IsOpen = true;
		public bool IsVisible = true;
		/// <summary>A standing table stays when its last player leaves.</summary>
		public readonly bool Standing;

		public readonly GameType Type;
		public readonly TimerType Timer;
		public readonly int SmallBlind;
		public readonly int BigBlind;
		public readonly long MaxBuyIn;

		public readonly List<TablePlayer> Actors = new List<TablePlayer>();
		// Out of the room but still held by the engine, which has no way to drop a player but
		// leaving it out of the next hand once its chips are gone.
		private readonly List<TablePlayer> m_gone = new List<TablePlayer>();
		public THTable<TablePlayer> Table { get; private set; }

		private int m_nextActor = 1;
		private double m_time;
		private readonly List<KeyValuePair<double, Action>> m_timers = new List<KeyValuePair<double, Action>>();
		private TableState m_sentState = TableState.Unknown;
		private bool m_reveal;
		// A tournament is played out by those seated at its first hand: no one joins or buys in again after.
		private bool m_tournamentStarted;
		// The hand's end (its revealed cards) stays the table's status while the clients show the result, each winner in
		// turn for a NewGameDelay: no status is sent and no one is seated until then, and the next hand waits as long.
		private double m_roundEndUntil;

		public PokerRoom(GameServer a_server, string a_name, string a_lobby, Hashtable a_properties, string[] a_listed, byte a_maxPlayers, bool a_standing)
		{
			m_server = a_server;
			Name = a_name;
			Lobby = a_lobby ?? string.Empty;
			Properties = a_properties ?? new Hashtable();
			ListedProperties = a_listed ?? new string[0];
			// A MaxPlayers of 0 gives 9 seats in this stub, whereas in Photon 0 means the room has
			// no player limit.
			MaxPlayers = a_maxPlayers == 0 ? (byte)9 : a_maxPlayers;
			Standing = a_standing;
			Type = Properties.ContainsKey("gt") ? (GameType)Convert.ToByte(Properties["gt"]) : GameType.Unknown;
			if (Type == GameType.VIP && Convert.ToInt64(Properties["bmax"]) == 0)
			{
				HoldemTableRow l_stakes = Settings.PrivateTableStakes;
				Properties["bmin"] = l_stakes.MinBuyIn;
				Properties["bmax"] = l_stakes.MaxBuyIn;
				Properties["bs"] = l_stakes.SmallBlind;
				Properties["bb"] = l_stakes.BigBlind;
			}
			Timer = Properties.ContainsKey("tt") ? (TimerType)Convert.ToByte(Properties["tt"]) : TimerType.Normal;
			SmallBlind = Properties.ContainsKey("bs") ? Convert.ToInt32(Properties["bs"]) : 10;
			BigBlind = Properties.ContainsKey("bb") ? Convert.ToInt32(Properties["bb"]) : SmallBlind * 2;
			MaxBuyIn = Properties.ContainsKey("bmax") ? Convert.ToInt64(Properties["bmax"]) : 0;
			if (Type == GameType.Tournament && BigBlind == 0)
			{
				// A tournament's blinds are the server's: each entry (the table's buy-in) is 50 big blinds.
				BigBlind = (int)(MaxBuyIn / 50);
				SmallBlind = BigBlind / 2;
			}
			NewTable();
		}

		private GameServerSettings Settings { get { return m_server.Settings; } }

		public IEnumerable<TablePlayer> Humans { get { return Actors.Where(a => !a.IsBot); } }
		public int HumanCount { get { return Humans.Count(); } }

		private void NewTable()
		{
			Table = new THTable<TablePlayer>();
			Table.Init(this, MaxPlayers, Settings.TurnTime(Timer), SmallBlind, BigBlind, Settings.NewGameDelay, Settings.CardDealDelay);
			Table.StartANewGame();
		}

		private void Log(string a_text)
		{
			m_server.Log("[" + Name + "] " + a_text);
		}

		/// <summary>The room as lobbies and joiners see it: its custom properties (listed ones only if asked) and its own.</summary>
		public Hashtable Describe(bool a_listedOnly)
		{
			var l_properties = new Hashtable();
			foreach (var l_pair in Properties)
			{
				if (!a_listedOnly || ListedProperties.Contains(l_pair.Key as string))
				{
					l_properties[l_pair.Key] = l_pair.Value;
				}
			}
			l_properties[ParameterCode.MaxPlayers] = MaxPlayers;
			l_properties[ParameterCode.IsOpen] = IsOpen;
			l_properties[ParameterCode.IsVisible] = IsVisible;
			l_properties[ParameterCode.PlayerCount] = Actors.Count;
			l_properties[ParameterCode.ActiveUsers] = Humans.Select(h => h.UserId).ToArray();
			return l_properties;
		}

		#region Room membership

		public TablePlayer AddHuman(ServerConnection a_connection, string a_userId, PokerProfile a_profile)
		{
			var l_player = new TablePlayer
			{
				Actor = m_nextActor++,
				UserId = a_userId,
				Connection = a_connection,
				Name = a_profile.Name,
				Avatar = a_profile.Avatar,
				Title = a_profile.Title,
				Level = a_profile.Level,
				XPCurrent = a_profile.XPCurrent,
				XPNextLevel = a_profile.XPNextLevel,
				Wallet = a_profile.Chips,
			};
			Actors.Add(l_player);
			m_server.Backend.ReportTable(a_userId, this);
			return l_player;
		}

		public Dictionary<int, Hashtable> ActorList()
		{
			return Actors.ToDictionary(a => a.Actor, a => ActorProperties(a));
		}

		private static Hashtable ActorProperties(TablePlayer a_player)
		{
			return new Hashtable { { ParameterCode.NickName, a_player.UserId } };
		}

		/// <summary>Tells the room an actor came in (the joiner included).</summary>
		public void AnnounceActor(TablePlayer a_player)
		{
			SendToRoom(EventCode.Join, new Dictionary<byte, object>
			{
				{ ParameterCode.Actor, a_player.Actor },
				{ ParameterCode.PlayerProperties, ActorProperties(a_player) },
				{ ParameterCode.GameProperties, Describe(false) },
			});
		}

		/// <summary>The player leaves the room; the engine drops it before the next hand.</summary>
		public void Remove(TablePlayer a_player, bool a_announceLeft)
		{
			if (a_player.Gone)
			{
				return;
			}
			if (a_announceLeft && a_player.Seated)
			{
				SendTableEvent(kEventLeft, TableEvent(a_player));
			}
			Log("left: " + a_player);
			Settle(a_player, false, 0, null);
			m_server.Backend.ReportTable(a_player.UserId, null);
			a_player.Gone = true;
			a_player.InHand = false;
			a_player.Balance = 0;
			Actors.Remove(a_player);
			if (a_player.Seated)
			{
				m_gone.Add(a_player);
			}
			else
			{
				a_player.Seat = 0;
			}
			if (a_player.PendingAction != null)
			{
				Later(0, () => Respond(a_player, -1L));
			}
			SendToRoom(EventCode.Leave, new Dictionary<byte, object> { { ParameterCode.Actor, a_player.Actor }, { ParameterCode.GameProperties, Describe(false) } });
			if (HumanCount == 0)
			{
				if (Standing)
				{
					Actors.Clear();
					m_gone.Clear();
					m_timers.Clear();
					m_sentState = TableState.Unknown;
					NewTable();
				}
				else
				{
					m_server.RemoveRoom(this);
				}
			}
			else
			{
				SendStatus();
			}
		}

		public void Kick(TablePlayer a_player, KickReason a_reason)
		{
			Log("kicked (" + a_reason + "): " + a_player);
			SendTableEvent(kEventKicked, TableEvent(a_player, a_kick: a_reason));
			ServerConnection l_connection = a_player.Connection;
			Remove(a_player, false);
			if (l_connection != null)
			{
				m_server.Close(l_connection, StatusCode.DisconnectByServerLogic);
			}
		}

		#endregion

		#region Operations 198 and 199

		public void OnBuyIn(TablePlayer a_player, long a_amount, bool a_autoBuyIn)
		{
			a_amount = a_amount == 0 ? Convert.ToInt64(Properties["bmin"]) : a_amount;
			if (a_player.BoughtIn || a_amount <= BigBlind || a_amount > a_player.Wallet || (MaxBuyIn > 0 && a_amount > MaxBuyIn))
			{
				Log("buy-in refused: " + a_player + " asked " + a_amount + ", has " + a_player.Wallet);
				a_player.Connection.SendResponse(kOpBuyIn, kReturnInsufficientFunds, "Buy-in refused");
				return;
			}
			a_player.Connection.SendResponse(kOpBuyIn, ErrorCode.Ok, null);
			a_player.BuyInAmount = a_amount;
			a_player.AutoBuyIn = a_autoBuyIn;
			a_player.Balance = a_amount;
			a_player.HandStartBalance = a_amount;
			a_player.BoughtIn = true;
			TrySeat(a_player);
		}

		public void OnAction(TablePlayer a_player, PokerOperationData a_operation)
		{
			switch (a_operation.Type)
			{
				case PlayerActionType.Chat:
					SendTableEvent(kEventAction, TableEvent(a_player, a_action: PlayerActionType.Chat, a_chat: a_operation.ChatMessage ?? string.Empty));
					return;
				case PlayerActionType.Tip:
					if (a_operation.ChipsUsed > 0 && a_operation.ChipsUsed <= a_player.Balance)
					{
						a_player.Balance -= a_operation.ChipsUsed;
						SendTableEvent(kEventAction, TableEvent(a_player, a_action: PlayerActionType.Tip, a_chips: a_operation.ChipsUsed));
						DealerSays("Thank you for the tip, " + a_player.Name + "!");
						SendStatus();
					}
					return;
			}
			if (a_player.PendingAction == null)
			{
				Log("not " + a_player + "'s turn: " + a_operation.Type + " ignored");
				return;
			}
			a_player.IdleTurns = 0;
			switch (a_operation.Type)
			{
				case PlayerActionType.Fold: Respond(a_player, -1L); break;
				case PlayerActionType.Check: Respond(a_player, 0L); break;
				case PlayerActionType.Call: Respond(a_player, Math.Min(a_player.PendingCall, a_player.Balance)); break;
				case PlayerActionType.Raise: Respond(a_player, a_operation.ChipsUsed); break;
				case PlayerActionType.AllIn: Respond(a_player, a_player.Balance); break;
			}
		}

		private void Respond(TablePlayer a_player, long a_amount)
		{
			Action<TablePlayer, long> l_callback = a_player.PendingAction;
			if (l_callback == null)
			{
				return;
			}
			a_player.PendingAction = null;
			l_callback(a_player, a_amount);
			SyncState();
		}

		#endregion

		#region Running

		private void Later(double a_delay, Action a_action)
		{
			m_timers.Add(new KeyValuePair<double, Action>(m_time + a_delay, a_action));
		}

		public void Update(float a_fDeltaTime)
		{
			m_time += a_fDeltaTime;
			for (int i = 0; i < m_timers.Count; i++)
			{
				if (m_timers[i].Key <= m_time)
				{
					Action l_action = m_timers[i].Value;
					m_timers.RemoveAt(i--);
					l_action();
				}
			}
			if (HumanCount == 0)
			{
				return;
			}
			if (Table.CurrentState is StateWaiting && m_time >= m_roundEndUntil)
			{
				foreach (TablePlayer l_player in Humans.Where(h => h.BoughtIn && !h.Seated).ToList())
				{
					TrySeat(l_player);
				}
				AddBots();
			}
			Table.GameUpdate(a_fDeltaTime);
			SyncState();
		}

		/// <summary>Opponents fill the table, leaving a seat free for one more player.</summary>
		private int WantedBots
		{
			get { return HumanCount == 0 ? 0 : Math.Max(0, Math.Max(2, MaxPlayers - 1) - HumanCount); }
		}

		private void AddBots()
		{
			if (!m_tournamentStarted && Actors.Count(a => a.IsBot) < WantedBots && FreeSeat() != 0)
			{
				string l_id = TablePlayer.kBotPrefix + "-" + (++s_botCounter).ToString("D3");
				PokerProfile l_profile = m_server.Backend.LoadBot(l_id, s_botNames[s_botCounter % s_botNames.Length], 1 + s_botCounter % 7);
				var l_bot = new TablePlayer
				{
					Actor = m_nextActor++,
					UserId = l_id,
					Name = l_profile.Name,
					Level = l_profile.Level,
					XPCurrent = l_profile.XPCurrent,
					XPNextLevel = l_profile.XPNextLevel,
					Title = "Regular",
				};
				l_bot.Balance = l_bot.HandStartBalance = MaxBuyIn > 0 ? Math.Min(MaxBuyIn, (long)BigBlind * Settings.BotBuyInBigBlinds) : (long)BigBlind * Settings.BotBuyInBigBlinds;
				l_bot.BoughtIn = true;
				Actors.Add(l_bot);
				AnnounceActor(l_bot);
				TrySeat(l_bot);
			}
		}

		private int FreeSeat()
		{
			for (int l_seat = 1; l_seat <= MaxPlayers; l_seat++)
			{
				if (!Actors.Any(a => a.Seat == l_seat) && !m_gone.Any(a => a.Seat == l_seat) && Table.GetPlayerBySlotID(l_seat) == null)
				{
					return l_seat;
				}
			}
			return 0;
		}

		private void TrySeat(TablePlayer a_player)
		{
			int l_seat = m_time < m_roundEndUntil ? 0 : FreeSeat();
			if (l_seat == 0 || !Table.AddPlayer(a_player, l_seat))
			{
				Log("waiting for a seat: " + a_player);
				return;
			}
			a_player.Seat = l_seat;
			a_player.Seated = true;
			Log("seated at " + l_seat + " with " + a_player.Balance + ": " + a_player);
			// The status first: clients learn the newcomer (and the joiner the table) before the join itself.
			SendStatus();
			SendTableEvent(kEventJoined, TableEvent(a_player, a_chips: a_player.Balance));
			SendTableEvent(kEventBuyIn, TableEvent(a_player, a_chips: a_player.Balance));
		}

		private TableState CurrentTableState()
		{
			object l_state = Table.CurrentState;
			if (l_state is StatePreflop) return TableState.PreFlop;
			if (l_state is StateFlop) return TableState.Flop;
			if (l_state is StateTurn) return TableState.Turn;
			if (l_state is StateRiver) return TableState.River;
			if (l_state is StateShowDown) return TableState.RoundEnd;
			return TableState.WaitingForPlayers;
		}

		private void SyncState()
		{
			if (CurrentTableState() != m_sentState)
			{
				SendStatus();
			}
		}

		private void DealerSays(string a_message)
		{
			SendTableEvent(kEventDealer, TableEvent(null, a_dealer: a_message));
		}

		#endregion

		#region ITHTableListener

		void ITHTableListener<TablePlayer>.OnPlayerKicked(TablePlayer a_player)
		{
			// The engine drops a player who can no longer cover the big blind.
			a_player.Seated = false;
			m_gone.Remove(a_player);
			if (!a_player.Gone)
			{
				// The kick names the seat the player had (clients find the player by it).
				Kick(a_player, KickReason.InsufficientFunds);
			}
			a_player.Seat = 0;
			List<TablePlayer> l_left = Actors.Where(a => a.Seated).ToList();
			if (m_tournamentStarted && l_left.Count == 1)
			{
				// The last one seated wins the tournament and its first prize.
				long l_bonus;
				Settings.TournamentFirstPrizes.TryGetValue(MaxBuyIn, out l_bonus);
				Log("tournament won by " + l_left[0] + ", bonus " + l_bonus);
				SendTableEvent(kEventVictory, TableEvent(null, a_victory: TableVictoryType.Tournament, a_victories: new List<VictoryEntry>
				{
					new VictoryEntry { Slot = l_left[0].Seat, Amount = l_left[0].Balance, Bonus = l_bonus, Cards = new byte[0] },
				}));
				Later(m_roundEndUntil - m_time, () => Humans.ToList().ForEach(h => m_server.Close(h.Connection, StatusCode.DisconnectByServerLogic)));
			}
		}

		void ITHTableListener<TablePlayer>.DeductAmount(TablePlayer a_player, long a_amount)
		{
			a_player.Balance -= a_amount;
		}

		long ITHTableListener<TablePlayer>.GetBalanceAmount(TablePlayer a_player)
		{
			return a_player.Balance;
		}

		void ITHTableListener<TablePlayer>.PerformAction(TablePlayer a_player, Action<TablePlayer, long> a_callback, long a_lbetAmount, long a_lMaxRaise, float a_fDuration)
		{
			SyncState();
			a_player.PendingAction = a_callback;
			a_player.PendingCall = a_lbetAmount;
			if (a_player.Gone)
			{
				Later(0, () => Respond(a_player, -1L));
				return;
			}
			long l_maxRaise = Math.Min(a_lMaxRaise, a_player.Balance);
			SendTableEvent(kEventTurn, TableEvent(a_player, a_call: a_lbetAmount, a_minRaise: a_lbetAmount + BigBlind, a_maxRaise: l_maxRaise, a_check: a_lbetAmount == 0));
			if (a_player.IsBot)
			{
				// Check, else call, else fold.
				long l_amount = a_lbetAmount == 0 ? 0L : a_lbetAmount <= a_player.Balance ? a_lbetAmount : -1L;
				Later(Settings.BotThinkTime, () => Respond(a_player, l_amount));
			}
		}

		void ITHTableListener<TablePlayer>.SetPocketCardsForPlayer(TablePlayer a_player, params Card[] a_cards)
		{
			a_player.Pocket = a_cards;
		}

		void ITHTableListener<TablePlayer>.OnPlayerFolded(TablePlayer a_player)
		{
			if (a_player.PendingAction != null)
			{
				// The engine folds a player whose time ran out.
				a_player.PendingAction = null;
				a_player.IdleTurns++;
			}
			SendTableEvent(kEventAction, TableEvent(a_player, a_action: PlayerActionType.Fold));
			if (!a_player.IsBot && !a_player.Gone && a_player.IdleTurns >= Settings.IdleTurnsBeforeKick)
			{
				Kick(a_player, KickReason.Inactivity);
			}
			else
			{
				SendStatus();
			}
		}

		void ITHTableListener<TablePlayer>.OnPocketCardsDealt(TablePlayer a_player, Card[] a_cards)
		{
			m_tournamentStarted = Type == GameType.Tournament;
			a_player.Pocket = a_cards;
			a_player.InHand = true;
		}

		void ITHTableListener<TablePlayer>.OnPlayerCalled(TablePlayer a_player, long a_lAmount) { Acted(a_player, PlayerActionType.Call, a_lAmount); }
		void ITHTableListener<TablePlayer>.OnPlayerRaised(TablePlayer a_player, long a_lAmount) { Acted(a_player, PlayerActionType.Raise, a_lAmount); }
		void ITHTableListener<TablePlayer>.OnPlayerAllIn(TablePlayer a_player, long a_lAmount) { Acted(a_player, PlayerActionType.AllIn, a_lAmount); }
		void ITHTableListener<TablePlayer>.OnPlayerChecked(TablePlayer a_player, long a_lAmount) { Acted(a_player, PlayerActionType.Check, a_lAmount); }

		private void Acted(TablePlayer a_player, PlayerActionType a_type, long a_amount)
		{
			Log(a_player + ": " + a_type + " " + a_amount);
			SendTableEvent(kEventAction, TableEvent(a_player, a_action: a_type, a_chips: a_amount));
			SendStatus();
		}

		void ITHTableListener<TablePlayer>.OnAllButOneFolded(TablePlayer a_player, long a_lAmount)
		{
			a_player.Balance += a_lAmount;
			var l_won = new Dictionary<TablePlayer, long> { { a_player, a_lAmount } };
			EndHand(TableVictoryType.LastManStanding, l_won, null);
		}

		void ITHTableListener<TablePlayer>.OnTableCardsDrawn(EBettingRoundType a_roundType, Card[] a_dealtCards)
		{
			Log(a_roundType + ": " + string.Join(" ", a_dealtCards.Select(c => c.ToString())));
			SendStatus();
		}

		bool ITHTableListener<TablePlayer>.ShouldThisPlayerContinuePlaying(TablePlayer a_player)
		{
			return true;
		}

		void ITHTableListener<TablePlayer>.OnAbountToStartNewGame()
		{
			m_reveal = false;
			if (Type == GameType.Tournament)
			{
				return;
			}
			// Surplus opponents leave now, so the engine drops them with this new game.
			List<TablePlayer> l_bots = Actors.Where(a => a.IsBot).ToList();
			for (int i = WantedBots; i < l_bots.Count; i++)
			{
				Remove(l_bots[i], true);
			}
			foreach (TablePlayer l_player in Actors.Where(a => a.Seated && a.Balance <= BigBlind))
			{
				// Stand-in opponents always buy in again; players only with auto buy-in and chips left.
				long l_topUp = l_player.IsBot ? (long)BigBlind * Settings.BotBuyInBigBlinds : l_player.AutoBuyIn ? Math.Min(l_player.BuyInAmount, l_player.Wallet) : 0;
				if (l_topUp > BigBlind && l_topUp > l_player.Balance)
				{
					l_player.HandStartBalance += l_topUp - l_player.Balance;
					l_player.Balance = l_topUp;
					SendTableEvent(kEventBuyIn, TableEvent(l_player, a_chips: l_topUp));
				}
			}
		}

		void ITHTableListener<TablePlayer>.OnTHPotResult(PokerPotWon<TablePlayer>[] a_winners)
		{
			var l_won = new Dictionary<TablePlayer, long>();
			var l_hands = new Dictionary<TablePlayer, Poker.ePokerHand>();
			foreach (PokerPotWon<TablePlayer> l_pot in a_winners)
			{
				foreach (TablePlayer l_winner in l_pot.Winners)
				{
					l_winner.Balance += l_pot.AmountWon;
					long l_sum;
					l_won.TryGetValue(l_winner, out l_sum);
					l_won[l_winner] = l_sum + l_pot.AmountWon;
					l_hands[l_winner] = l_pot.HandType;
				}
			}
			EndHand(TableVictoryType.Showdown, l_won, l_hands);
		}

		#endregion

		#region Hand end

		private void EndHand(TableVictoryType a_type, Dictionary<TablePlayer, long> a_won, Dictionary<TablePlayer, Poker.ePokerHand> a_hands)
		{
			// The cards of those still in the hand go with its end; at a last man standing, the winner's alone (the client
			// reads them, though it shows none).
			m_reveal = true;
			foreach (TablePlayer l_player in Actors.Where(a => a.InHand).ToList())
			{
				long l_amount;
				a_won.TryGetValue(l_player, out l_amount);
				Poker.ePokerHand l_hand = a_hands != null && a_hands.ContainsKey(l_player) ? a_hands[l_player] : Poker.ePokerHand.None;
				Settle(l_player, a_won.ContainsKey(l_player), l_amount, l_hand == Poker.ePokerHand.None ? null : l_hand.ToString());
			}
			SendStatus(TableState.RoundEnd);
			Actors.ForEach(a => a.InHand = false);
			var l_winners = a_won.Where(w => !w.Key.Gone).ToList();
			Table.NewGameStartDelay = Settings.NewGameDelay * Math.Max(1, l_winners.Count);
			m_roundEndUntil = m_time + Table.NewGameStartDelay;
			Log("victory (" + a_type + "): " + string.Join(", ", l_winners.Select(w => w.Key + " +" + w.Value)));
			SendTableEvent(kEventVictory, TableEvent(null, a_victory: a_type, a_victories: l_winners.Select(w => new VictoryEntry
			{
				Slot = w.Key.Seat,
				Amount = w.Value,
				Hand = a_hands != null && a_hands.ContainsKey(w.Key) ? ToHandType(a_hands[w.Key]) : HandType.Unknown,
				Cards = a_hands != null ? BestCards(w.Key) : new byte[0],
			}).ToList()));
		}

		/// <summary>Moves the hand's chips to the player's account and adds its experience.</summary>
		private void Settle(TablePlayer a_player, bool a_won, long a_amountWon, string a_handName)
		{
			long l_delta = a_player.Balance - a_player.HandStartBalance;
			a_player.HandStartBalance = a_player.Balance;
			if (!a_player.InHand && l_delta == 0)
			{
				return;
			}
			a_player.Wallet += l_delta;
			int l_xp = a_player.InHand ? (a_won ? 25 : 10) : 0;
			a_player.XPCurrent += l_xp;
			while (a_player.XPCurrent >= a_player.XPNextLevel)
			{
				a_player.XPCurrent -= a_player.XPNextLevel;
				a_player.Level++;
				a_player.XPNextLevel = a_player.Level * 100;
			}
			a_player.Title = a_player.Level < 5 ? "Rookie" : a_player.Level < 10 ? "Regular" : a_player.Level < 20 ? "Pro" : "Shark";
			m_server.Backend.ReportHand(a_player.UserId, new PokerHandReport
			{
				TableName = Name,
				ChipsDelta = l_delta,
				ChipsAfter = a_player.Wallet,
				Won = a_won,
				AmountWon = a_amountWon,
				HandName = a_handName,
				BestHandCards = a_handName != null ? BestCards(a_player).Select(b => Card.fromByte(b).ToString()).ToArray() : new string[0],
				XPGained = l_xp,
				Level = a_player.Level,
				XPCurrent = a_player.XPCurrent,
				XPNextLevel = a_player.XPNextLevel,
				Title = a_player.Title,
			});
		}

		private static HandType ToHandType(Poker.ePokerHand a_hand)
		{
			HandType l_type;
			return Enum.TryParse(a_hand.ToString(), out l_type) ? l_type : HandType.Unknown;
		}

		private Slot SlotOf(TablePlayer a_player)
		{
			if (a_player.Seat == 0 || !(Table.CurrentState is StateRound || Table.CurrentState is StateShowDown))
			{
				return null;
			}
			return Table.GetPlayerBySlotID(a_player.Seat) == a_player ? Table.GetOccupiedSlots().FirstOrDefault(s => s.ID == a_player.Seat) : null;
		}

		private byte[] BestCards(TablePlayer a_player)
		{
			Slot l_slot = SlotOf(a_player);
			return l_slot != null && l_slot.Hand.Cards != null ? l_slot.Hand.Cards.Select(ToByte).ToArray() : new byte[0];
		}

		private static byte ToByte(Card a_card)
		{
			return (byte)((int)a_card.CardSuit * 13 + (int)a_card.CardValue);
		}

		#endregion

		#region Sending

		private void SendToRoom(byte a_code, Dictionary<byte, object> a_parameters)
		{
			foreach (TablePlayer l_human in Humans.ToList())
			{
				l_human.Connection.SendEvent(a_code, a_parameters);
			}
		}

		private void SendTableEvent(byte a_code, byte[] a_payload)
		{
			SendToRoom(a_code, new Dictionary<byte, object> { { (byte)2, a_payload } });
		}

		private void SendStatus(TableState a_state = TableState.Unknown)
		{
			if (m_sentState == TableState.RoundEnd && m_time < m_roundEndUntil)
			{
				return;
			}
			TableState l_state = a_state != TableState.Unknown ? a_state : CurrentTableState();
			m_sentState = l_state;
			foreach (TablePlayer l_human in Humans.Where(h => h.Seated).ToList())
			{
				l_human.Connection.SendEvent(kEventStatus, new Dictionary<byte, object> { { (byte)2, Status(l_human, l_state) } });
			}
		}

		private byte[] Status(TablePlayer a_viewer, TableState a_state)
		{
			var l_builder = new FlatBufferBuilder(256);
			var l_players = new List<Offset<PlayerInfo>>();
			Slot l_dealer = null, l_small = null, l_big = null;
			foreach (TablePlayer l_player in Actors.Where(a => a.Seated).OrderBy(a => a.Seat))
			{
				Slot l_slot = SlotOf(l_player);
				PlayerState l_state = PlayerState.Waiting;
				long l_call = 0;
				if (l_slot != null && !l_slot.IsStanding)
				{
					l_state = l_slot.IsFolded ? PlayerState.Folded : l_slot.IsAllIn ? PlayerState.AllIn : PlayerState.Playing;
					l_call = Math.Max(0, Table.GetAmountToCall() - l_slot.AmountSpentOnRound);
					if (l_slot.IsDealer) l_dealer = l_slot;
					if (l_slot.IsSmallBlind) l_small = l_slot;
					if (l_slot.IsBigBlind) l_big = l_slot;
				}
				bool l_show = l_player.InHand && l_player.Pocket != null && (l_player == a_viewer || (m_reveal && l_state != PlayerState.Folded));
				var l_uid = l_builder.CreateString(l_player.UserId);
				var l_name = l_builder.CreateString(l_player.Name ?? string.Empty);
				var l_avatar = l_builder.CreateString(l_player.Avatar ?? string.Empty);
				var l_title = l_builder.CreateString(l_player.Title ?? string.Empty);
				var l_pocket = l_show ? PlayerInfo.CreatePocketCardsVector(l_builder, l_player.Pocket.Select(ToByte).ToArray()) : default(VectorOffset);
				PlayerInfo.StartPlayerInfo(l_builder);
				PlayerInfo.AddActor(l_builder, l_player.Actor);
				PlayerInfo.AddSlot(l_builder, l_player.Seat);
				PlayerInfo.AddUid(l_builder, l_uid);
				PlayerInfo.AddState(l_builder, l_state);
				PlayerInfo.AddName(l_builder, l_name);
				PlayerInfo.AddAvatar(l_builder, l_avatar);
				PlayerInfo.AddLevel(l_builder, l_player.Level);
				PlayerInfo.AddCurXP(l_builder, l_player.XPCurrent);
				PlayerInfo.AddNextLevelXP(l_builder, l_player.XPNextLevel);
				PlayerInfo.AddTitle(l_builder, l_title);
				PlayerInfo.AddChips(l_builder, l_player.Balance);
				if (l_show)
				{
					PlayerInfo.AddPocketCards(l_builder, l_pocket);
				}
				if (Table.CurrentState is StateShowDown && l_slot != null && l_show && l_slot.Hand.Cards != null)
				{
					PlayerInfo.AddHandStrength(l_builder, (float)l_slot.Hand.GetNormalizedStrength());
				}
				PlayerInfo.AddCallAmount(l_builder, l_call);
				l_players.Add(PlayerInfo.EndPlayerInfo(l_builder));
			}
			var l_cards = TableStatusData.CreateTableCardsVector(l_builder, Table.GetTableCards().Select(ToByte).ToArray());
			var l_playerVector = TableStatusData.CreatePlayersVector(l_builder, l_players.ToArray());
			var l_status = TableStatusData.CreateTableStatusData(l_builder,
				(byte)Type, (byte)Timer, (ushort)(Settings.TurnTime(Timer) * 1000), BigBlind, SmallBlind, MaxPlayers, 0,
				(int)(Settings.NewGameDelay * 1000), (int)(Settings.CardDealDelay * 1000), a_state, Table.GetPotValue(),
				l_dealer != null ? l_dealer.ID : 0, l_small != null ? l_small.ID : 0, l_big != null ? l_big.ID : 0,
				l_cards, l_playerVector);
			l_builder.Finish(l_status.Value);
			return l_builder.SizedByteArray();
		}

		private class VictoryEntry
		{
			public int Slot;
			public long Bonus;
			public long Amount;
			public HandType Hand;
			public byte[] Cards;
		}

		private static byte[] TableEvent(TablePlayer a_player, PlayerActionType a_action = PlayerActionType.Unknown, long a_chips = 0, string a_chat = null,
			TableVictoryType a_victory = TableVictoryType.Unknown, List<VictoryEntry> a_victories = null, long a_call = 0, long a_minRaise = 0, long a_maxRaise = 0,
			bool a_check = false, string a_dealer = null, KickReason a_kick = KickReason.Unknown)
		{
			var l_builder = new FlatBufferBuilder(128);
			VectorOffset l_victories = default(VectorOffset);
			if (a_victories != null)
			{
				var l_entries = new List<Offset<VictoryInfo>>();
				foreach (VictoryEntry l_entry in a_victories)
				{
					var l_cards = VictoryInfo.CreateCardsVector(l_builder, l_entry.Cards);
					VictoryInfo.StartVictoryInfo(l_builder);
					VictoryInfo.AddSlot(l_builder, l_entry.Slot);
					VictoryInfo.AddAmount(l_builder, l_entry.Amount);
					VictoryInfo.AddBonus(l_builder, l_entry.Bonus);
					VictoryInfo.AddCards(l_builder, l_cards);
					VictoryInfo.AddHand(l_builder, l_entry.Hand);
					l_entries.Add(VictoryInfo.EndVictoryInfo(l_builder));
				}
				l_victories = TableEventData.CreateVictoryInfoListVector(l_builder, l_entries.ToArray());
			}
			StringOffset l_uid = default(StringOffset), l_name = default(StringOffset), l_avatar = default(StringOffset);
			if (a_player != null)
			{
				l_uid = l_builder.CreateString(a_player.UserId);
				l_name = l_builder.CreateString(a_player.Name ?? string.Empty);
				l_avatar = l_builder.CreateString(a_player.Avatar ?? string.Empty);
			}
			StringOffset l_chat = a_chat != null ? l_builder.CreateString(a_chat) : default(StringOffset);
			StringOffset l_dealer = a_dealer != null ? l_builder.CreateString(a_dealer) : default(StringOffset);
			var l_event = TableEventData.CreateTableEventData(l_builder,
				a_player != null ? a_player.Actor : 0, a_player != null ? a_player.Seat : 0, l_uid, l_name, l_avatar,
				a_action, a_chips, l_chat, a_victory, l_victories, a_call, a_minRaise, a_maxRaise, a_check, l_dealer, a_kick);
			l_builder.Finish(l_event.Value);
			return l_builder.SizedByteArray();
		}

		#endregion
	}
}
