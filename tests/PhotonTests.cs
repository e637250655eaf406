// PhotonClient against the game-server stand-in, stepped by the host's frame loop (the server's clock is the game's time).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using FlatBuffers;
using GaltaRio.Host;
using GaltaRio.PokerParty;
using GameServerStandIn;
using GaltaRio.ToolBox.PokerUtils;
using Photon.PokerParty.Data;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GaltaRio.Tests
{
	/// <summary>Records what PhotonClient tells its listener; on the local player's turn it runs OnLocalTurn.</summary>
	internal class PhotonRecorder : IPhotonClientListener
	{
		/// <summary>
		/// Set by NewClient before any callback can arrive; onPlayerTurn and onTableVictory read
		/// the minimum raise, pot, board and player list from it.
		/// </summary>
		public PhotonClient Client;
		/// <summary>
		/// Gets the client and the amount to call, and decides the local player's move; when null
		/// the recorder only records.
		/// </summary>
		public Action<PhotonClient, long> OnLocalTurn;
		public readonly List<PhotonClientStatusCode> Connects = new List<PhotonClientStatusCode>();
		public readonly List<string> Log = new List<string>();
		/// <summary>
		/// One entry per local turn: call, minimum raise, maximum raise, 1 if checking is allowed
		/// else 0, and chips, e.g. {20, 40, 2000, 0, 2000} for the first quick-play turn.
		/// </summary>
		public readonly List<long[]> LocalTurns = new List<long[]>();
		public readonly List<PlayerActionType> LocalActions = new List<PlayerActionType>();
		/// <summary>
		/// Stays null until a victory arrives, so tests use it as the sign that the hand is over.
		/// </summary>
		public List<TableVictoryInfo> Victory;
		public long PotAtVictory;
		public double[] StrengthsAtVictory;
		public double[] WinnerStrengths;

		/// <summary>
		/// Every connection result lands here; the refusal tests expect exactly one entry.
		/// </summary>
		public void onGameConnectionAttempt(PhotonClientStatusCode a) { Connects.Add(a); Log.Add("connect " + a); }
		public void onGameDisconnectionAttempt(PhotonClientStatusCode a) { Log.Add("disconnect " + a); }
		public void onGameConnectionAborted(PhotonClientStatusCode a) { Log.Add("aborted " + a); }
		public void onGameListRetrievalAttempt(PhotonClientStatusCode a, GameType t) { }
		public void onPlayerJoined(PhotonPlayer p) { }
		public void onPlayerLeft(PhotonPlayer p) { }
		public void onPlayerKicked(PhotonPlayer p, KickReason r) { Log.Add("kicked " + (p.IsLocal ? "me" : p.UID) + " " + r); }
		public void onPlayerBuyIn(PhotonPlayer p, long a) { }
		public void onPlayerXPIncreased(PhotonPlayer p, int x) { }
		public void onPlayerLevelIncreased(PhotonPlayer p, int l) { }
		public void onPlayerTitleChanged(PhotonPlayer p, string t) { }
		public void onTableStatusUpdated() { }
		public void onTableStateChanged(TableState a, TableState b) { }
		public void onDealerSpeak(string m) { }

		/// <summary>
		/// Only the local player's turns are recorded, and the record is added before OnLocalTurn
		/// runs the test's move.
		/// </summary>
		public void onPlayerTurn(PhotonPlayer p, long call, long maxRaise, bool check)
		{
			if (p.IsLocal)
			{
				LocalTurns.Add(new[] { call, Client.m_gameMinRaiseAmount, maxRaise, check ? 1 : 0, p.Chips });
				OnLocalTurn?.Invoke(Client, call);
			}
		}

		public void onPlayerAction(PhotonPlayer p, PlayerActionInfo a)
		{
			if (p.IsLocal)
			{
				LocalActions.Add(a.m_type);
			}
		}

		public void onTableVictory(TableVictoryType t, List<TableVictoryInfo> v)
		{
			Victory = v;
			// The pot is read as the client holds it when the victory arrives.
			PotAtVictory = Client.m_gamePot;
			// The strength of every hand shown at the showdown, by the project's own evaluation.
			var l_board = Client.m_tableCards;
			// Rates the best hand out of the two pocket cards and the five board cards, by index,
			// as a normalized strength, so winners and shown hands compare as plain numbers.
			Func<PhotonPlayer, double> l_strength = x => Poker.RetrieveBestHandCards(x.PocketCards[0], x.PocketCards[1], l_board[0], l_board[1], l_board[2], l_board[3], l_board[4]).GetNormalizedStrength();
			// Only players whose two pocket cards are known count, and only once all five board
			// cards are out.
			StrengthsAtVictory = Client.PlayerList.Where(x => x.PocketCards.Count == 2 && l_board.Count == 5).Select(l_strength).ToArray();
			// Each winner is rated the same way, so the test can compare winners with the best
			// shown strength.
			WinnerStrengths = v.Select(w => l_strength(w.m_winner)).ToArray();
		}
	}

	public class PhotonTests : IDisposable
	{
		/// <summary>
		/// Each test instance takes the next port, so every test's server listens on its own
		/// address.
		/// </summary>
		private static int s_port = 6000;
		/// <summary>
		/// Output goes nowhere; the runner is used only to step frames.
		/// </summary>
		private readonly HostRunner m_runner = new HostRunner(TextWriter.Null);
		private readonly MemoryPokerBackend m_backend = new MemoryPokerBackend();
		private readonly GameServer m_server;
		private readonly List<PhotonClient> m_clients = new List<PhotonClient>();
		private readonly string m_address = "127.0.0.1:" + s_port++;

		public PhotonTests()
		{
			// Resets the engine before the server starts, so scene and clock begin fresh for this
			// test.
			EngineLoop.Reset();
			var l_settings = new GameServerSettings
			{
				Address = m_address, AppId = Application.bundleIdentifier, MinAppVersion = Application.version,
				TurnTimeNormal = 5f, NewGameDelay = 1f, CardDealDelay = 0.5f, BotThinkTime = 0.2f,
			};
			// The only table: two seats, blinds 10/20, buy-in 400 to 4000; QuickPlay asks for
			// those same blinds and range, with a 2000 buy-in.
			l_settings.HoldemTables.Add(new HoldemTableRow { City = 1, Seats = 2, Speed = TimerType.Normal, SmallBlind = 10, BigBlind = 20, MinBuyIn = 400, MaxBuyIn = 4000 });
			m_server = GameServer.Start(l_settings, m_backend);
			m_server.Log = a_text => { };
			// Accounts U1..U3 with tickets T1..T3; the user's digit picks the ticket.
			for (int i = 1; i <= 3; i++)
			{
				m_backend.AddAccount("U" + i, "T" + i, "Player" + i, 50000);
			}
		}

		public void Dispose()
		{
			// Clients shut down before the server stops.
			m_clients.ForEach(c => c.shutdown());
			m_server.Stop();
			EngineLoop.Reset();
		}

		private PhotonClient NewClient(PhotonRecorder a_recorder)
		{
			var l_client = new PhotonClient();
			l_client.initialize();
			l_client.m_listener = a_recorder;
			a_recorder.Client = l_client;
			m_clients.Add(l_client);
			return l_client;
		}

		/// <summary>
		/// Steps frames and services every client until the condition holds or the limit passes in
		/// game time; the condition is checked once more so a timeout fails the test.
		/// </summary>
		private void RunUntil(Func<bool> a_done, float a_maxSeconds = 120f)
		{
			float l_end = Time.time + a_maxSeconds;
			while (!a_done() && Time.time < l_end)
			{
				m_runner.Step();
				// Servicing after each frame hands the client's incoming messages to its listener.
				m_clients.ForEach(c => c.Service());
			}
			Assert.True(a_done(), "timed out");
		}

		private void QuickPlay(PhotonClient a_client, string a_user, string a_ticket = null)
		{
			// The default ticket follows the account: "U3" gives "T3".
			a_client.connectToGameQuickPlay(m_address, a_user, a_ticket ?? "T" + a_user.Substring(1), TimerType.Normal, 5, 0, 400, 4000, 2000, false, 10, 20);
		}

		[Fact]
		public void APhotonClientAtAQuickPlayTablePlaysAHandToItsResultAgainstTheStandInOpponents()
		{
			var l_me = new PhotonRecorder();
			// Checking when nothing is owed and calling otherwise keeps the player in until the
			// showdown.
			l_me.OnLocalTurn = (c, call) => { if (call == 0) c.actionCheck(); else c.actionCall(); };
			QuickPlay(NewClient(l_me), "U1");
			RunUntil(() => l_me.Victory != null);

			Assert.Equal(PhotonClientStatusCode.OK, l_me.Connects.Single());
			// Seated first, the player deals the first hand and faces the big blind; raises run from call + big blind to the stack.
			Assert.Equal(new long[] { 20, 40, 2000, 0, 2000 }, l_me.LocalTurns[0]);
			// Checking is offered exactly when the call is zero.
			Assert.All(l_me.LocalTurns, t => Assert.Equal(t[0] == 0 ? 1 : 0, t[3]));
			// Each recorded action is the check or call this handler chose for the matching turn.
			Assert.Equal(l_me.LocalTurns.Select(t => t[0] == 0 ? PlayerActionType.Check : PlayerActionType.Call), l_me.LocalActions);
			// Everybody checks or calls, so the hand is shown down and the pot goes to the best hand(s) shown.
			Assert.Equal(4, l_me.StrengthsAtVictory.Length);
			// The winnings may fall short of the pot by at most one chip per extra winner, e.g.
			// pot 81 with two winners allows 80 or 81.
			Assert.InRange(l_me.Victory.Sum(v => v.m_amount), l_me.PotAtVictory - l_me.Victory.Count + 1, l_me.PotAtVictory);
			// Every winner's hand rates equal to the best shown.
			Assert.All(l_me.WinnerStrengths, w => Assert.Equal(l_me.StrengthsAtVictory.Max(), w));
			// Each winner's cards number five.
			Assert.All(l_me.Victory, v => Assert.Equal(5, v.m_cards.Count));
			// The result reaches the player's account.
			Assert.Contains(m_backend.Reports, r => r.Key == "U1");
		}

		[Theory]
		[InlineData("ticket", PhotonClientStatusCode.AUTHENTICATION_FAILED)]
		[InlineData("version", PhotonClientStatusCode.CLIENT_VERSION_MISMATCH)]
		[InlineData("appid", PhotonClientStatusCode.CLIENT_ID_MISMATCH)]
		[InlineData("second", PhotonClientStatusCode.MULTIPLE_LOGIN_NOT_ALLOWED)]
		[InlineData("full", PhotonClientStatusCode.TABLE_IS_FULL)]
		[InlineData("missing", PhotonClientStatusCode.TABLE_DOES_NOT_EXIST)]
		public void EachRefusalOfTheServerReachesTheListenerAsItsStatus(string a_case, PhotonClientStatusCode a_expected)
		{
			var l_me = new PhotonRecorder();
			PhotonClient l_client = NewClient(l_me);
			string l_table = "holdem-1-1";
			// For these cases other clients sit first, each waited for until the server's room
			// lists it as seated.
			if (a_case == "second" || a_case == "full")
			{
				// Others are at the table first: the same account, or enough players to fill its two seats.
				foreach (string l_user in a_case == "second" ? new[] { "U1" } : new[] { "U1", "U2" })
				{
					var l_other = new PhotonRecorder();
					NewClient(l_other).connectToNamedTable(m_address, l_user, "T" + l_user.Substring(1), 1000, false, l_table, null);
					RunUntil(() => m_server.Rooms[l_table].Humans.Any(h => h.UserId == l_user));
				}
			}
			if (a_case == "version") l_client.AppVersion = "0.1";
			if (a_case == "appid") l_client.AppId = "com.example.other";
			// "second" reuses U1 so the same account joins twice; otherwise U3 joins, which a
			// table of U1 and U2 has no seat for.
			string l_joiner = a_case == "second" ? "U1" : "U3";
			// "stolen" is not U3's ticket; "no-such-table" names no room on the server.
			l_client.connectToNamedTable(m_address, l_joiner, a_case == "ticket" ? "stolen" : "T" + l_joiner.Substring(1), 1000, false, a_case == "missing" ? "no-such-table" : l_table, null);
			RunUntil(() => l_me.Connects.Count > 0);
			// Exactly one status, and it is the expected refusal.
			Assert.Equal(new[] { a_expected }, l_me.Connects);
		}

		[Fact]
		public void ADropWhileStillConnectingToTheMasterReachesTheListenerAsAFailedAttempt()
		{
			var l_me = new PhotonRecorder();
			PhotonClient l_client = NewClient(l_me);
			QuickPlay(l_client, "U1");
			// What the library hands on when the connection times out before it is up: the reason, then Disconnect.
			l_client.OnStatusChanged(StatusCode.TimeoutDisconnect);
			l_client.OnStatusChanged(StatusCode.Disconnect);
			// Two status changes yield a single failed attempt.
			Assert.Equal(new[] { PhotonClientStatusCode.CONNECTION_ERROR }, l_me.Connects);
		}

		[Fact]
		public void ATableStatusEntryForAPlayerNotKnownHereSkipsOnlyThatEntry()
		{
			var l_me = new PhotonRecorder();
			PhotonClient l_client = NewClient(l_me);
			QuickPlay(l_client, "U1");
			// Waits for the first local turn, so the client is seated and knows its actor ID and
			// slot.
			RunUntil(() => l_me.LocalTurns.Count > 0);
			var l_builder = new FlatBufferBuilder(64);
			// Builds a PlayerInfo entry with the given actor and slot and 1234 chips.
			Func<int, int, Offset<PlayerInfo>> l_entry = (a_actor, a_slot) =>
			{
				PlayerInfo.StartPlayerInfo(l_builder);
				PlayerInfo.AddActor(l_builder, a_actor);
				PlayerInfo.AddSlot(l_builder, a_slot);
				PlayerInfo.AddChips(l_builder, 1234);
				return PlayerInfo.EndPlayerInfo(l_builder);
			};
			// The first entry names actor 999 at slot 99, unknown to the client; the second is the
			// local player.
			var l_players = TableStatusData.CreatePlayersVector(l_builder, new[] { l_entry(999, 99), l_entry(l_client.LocalPhotonPlayer.ID, l_client.LocalPhotonPlayer.Slot) });
			l_builder.Finish(TableStatusData.CreateTableStatusData(l_builder, state: TableState.WaitingForPlayers, playersOffset: l_players).Value);
			// The table status is passed straight to OnEvent as code 195 with the buffer under key
			// 2, bypassing the server.
			l_client.OnEvent(new EventData { Code = 195, Parameters = { { 2, l_builder.SizedByteArray() } } });
			// The local entry was applied although the entry before it was skipped.
			Assert.Equal(1234, l_client.LocalPhotonPlayer.Chips);
		}

		[Fact]
		public void TheTableEngineTakesABetBelowTheCallAsAFold()
		{
			var l_me = new PhotonRecorder();
			// Bets half the call: facing 20, it bets 10.
			l_me.OnLocalTurn = (c, call) => c.actionRaise(call / 2);
			QuickPlay(NewClient(l_me), "U1");
			RunUntil(() => l_me.LocalActions.Count > 0);
			Assert.Equal(20, l_me.LocalTurns[0][0]);
			// The server answers that short bet with a fold.
			Assert.Equal(PlayerActionType.Fold, l_me.LocalActions[0]);
			Assert.Equal(PlayerState.Folded, l_me.Client.LocalPhotonPlayer.State);
		}

		[Fact]
		public void MainConnectsPlaysAHandAndDisconnects()
		{
			// A fresh temp folder holds this test's saved player data and backend state.
			string l_temp = Path.Combine(Path.GetTempPath(), "galtario-photon-" + Guid.NewGuid().ToString("N"));
			EngineLoop.PersistentDataPath = l_temp;
			PlayFabBackend.StateFile = Path.Combine(l_temp, "playfab.json");
			PlayFabBackend.DataDirectory = Path.Combine(EngineLoop.RepositoryRoot, "002_GaltaRio", "data");
			var l_log = new List<string>();
			// This server uses the PlayFab-backed backend, not the in-memory one the other tests
			// share.
			GameServer l_server = PlayFabPokerBackend.StartServer(new GameServerSettings { NewGameDelay = 1f, CardDealDelay = 0.5f, BotThinkTime = 0.2f });
			// The server's log lines are collected; the calls and the victory are checked in them.
			l_server.Log = l_log.Add;
			try
			{
				m_runner.BuildComponentScene("Main");
				m_runner.Execute("set Main {\"m_serverIP\":\"127.0.0.1\"}");
				m_runner.Execute("call Main.onButtonConnect");
				Func<string> l_button = () => UnityEngine.Object.FindObjectOfType<Text>().text;
				// Waits up to 20 × 0.5 = 10 game seconds for the button to read Disconnect.
				for (int i = 0; i < 20 && l_button() != "Disconnect"; i++) m_runner.Execute("wait 0.5");
				Assert.Equal("Disconnect", l_button());
				// Call on each turn (a call out of turn is ignored by the table) until the hand has a result.
				for (int i = 0; i < 200 && !l_log.Any(l => l.Contains("victory")); i++)
				{
					m_runner.Execute("wait 0.3");
					m_runner.Execute("call Main.onButtonCall");
				}
				// A call by a player without the bot prefix, which is the scene's own client.
				Assert.Contains(l_log, l => l.Contains(": Call ") && !l.Contains(TablePlayer.kBotPrefix));
				Assert.Contains(l_log, l => l.Contains("victory"));
				// The same button now disconnects, turning its text back to Connect.
				m_runner.Execute("call Main.onButtonConnect");
				Assert.Equal("Connect", l_button());
				m_runner.Execute("quit");
				// After quit, no users remain listed in the allocated_users file.
				Assert.Empty(File.ReadAllLines(Path.Combine(l_temp, "allocated_users")));
			}
			finally
			{
				// Runs even when an assertion fails, so the server stops and the temp folder goes.
				l_server.Stop();
				if (Directory.Exists(l_temp)) Directory.Delete(l_temp, true);
			}
		}
	}
}
