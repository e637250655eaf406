// The table jobs through the host's game scene and loop: quick play, tournament, VIP, playing a hand,
// pre-selected actions, chat, table info and profiles, leaving and being kicked.
using System;
using System.Linq;
using ExitGames.Client.Photon;
using GameServerStandIn;
using GaltaRio.PokerParty;
using GaltaRio.TexasHoldem;
using GaltaRio.ToolBox.CardUtils;
using PlayFab;
using PlayFab.ClientModels;
using Xunit;

namespace GaltaRio.Tests
{
	public class TableJobTests : IDisposable
	{
		private const string kTable = "InGameScreen/InGameUIConnector/";
		private readonly GameSession s = new GameSession();

		public void Dispose() { s.Run("call InGameUIConnector.OnBackButtonPreseed", "wait 1"); s.Dispose(); }

		private string Login() { return s.LoginAsGuest(); }

		private static GameServer Server { get { return (GameServer)InProcessServers.Find("127.0.0.1"); } }

		private static string PlayFabId(string a_shown)
		{
			return a_shown.Split('\n').First(l => l.Contains("slot0/player/IDText") || l.Contains("slot9/player/IDText")).Split('"')[1];
		}

		/// <summary>Runs the game in half seconds until the shown screen passes the check; returns it.</summary>
		private string WaitFor(Func<string, bool> a_check, float a_maxSeconds = 40f, params string[] a_look)
		{
			string shown = s.Run(a_look.Append("show").ToArray());
			for (float t = 0; t < a_maxSeconds && !a_check(shown); t += 0.5f) shown = s.Run(new[] { "wait 0.5" }.Concat(a_look).Append("show").ToArray());
			Assert.True(a_check(shown), string.Join("\n", UnityEngine.EngineLoop.Errors) + shown);
			return shown;
		}

		/// <summary>From the menu: quick play with the options as saved (buy-in at max), to the table.</summary>
		private string SitAtQuickPlay()
		{
			Login();
			s.Run("call MainMenuUIConnector.ShowTableOptionsScreen QuickPlay", "call MainMenuUIConnector.OnTableOptionsConfirmRequest");
			return WaitFor(v => v.Contains("slot9/player/nameLabel: \"Player\"") && v.Contains("POKER-BOT"));
		}

		private static void Has(string a_shown, string a_text) { Assert.True(a_shown.Contains(a_text), "Not shown: " + a_text + "\n" + a_shown); }

		private static long Amount(string a_shown, string a_label)
		{
			return long.Parse(a_shown.Split('\n').First(l => l.Contains(a_label + ":")).Split('"')[1].Replace(",", ""));
		}

		/// <summary>The chat panel opened on the action log.</summary>
		private static readonly string[] kLog = { "click chatButton", "call ChatPanel.OnShowGameActions" };

		private string WaitForMyTurn() { return WaitFor(v => v.Contains(kTable + "FoldButton: [button]")); }

		[Fact]
		public void QuickPlay_TableOptionsLeadToTheBuyInScreenAndTheTable_WithTheStandInOpponents()
		{
			// From a five-seat table back to the menu first, so the nine-seat table below switches the layout.
			SitAtQuickPlay();
			s.Run("call InGameUIConnector.OnBackButtonPreseed", "wait 1");
			string shown = s.Run("call MainMenuUIConnector.ShowTableOptionsScreen QuickPlay", "show");
			Has(shown, "TableOptionsStakeTextBox: \"$250 / $500\"");
			Has(shown, "TableOptionsTableSlider: slider 1 (0..2)");
			Has(shown, "TableOptionsConfirmButton/Text: \"Play Now\"");
			shown = s.Run("click TableOptionsBuyInAtMaxToggle", "click TableOptionsPlayerCount", "click TableOptionsGameSpeed", "call MainMenuUIConnector.OnTableOptionsConfirmRequest", "wait 1", "show");
			Has(shown, "Game/BuyInScreen/BuyInMinTextBox: \"$5,000\"");
			Has(shown, "Game/BuyInScreen/BuyInMaxTextBox: \"$50,000\"");
			s.Run("call BuyInScreen.OnBuyInSliderChangeRequest 10", "call BuyInScreen.OnBuyInConfirmRequest");
			shown = WaitFor(v => v.Contains("slot0/player/nameLabel: \"Player\"") && v.Contains("POKER-BOT"));
			Has(shown, kTable + "table/name: \"Quick Play\"");
			// The nine-seat layout shows slots 0 to 8; slot 9 opens the five-seat layout.
			Assert.DoesNotContain(kTable + "table/slot9:", shown);
			PokerRoom room = Server.Rooms.Values.Single(r => r.Humans.Any(h => h.UserId == PlayFabId(shown)));
			Assert.Equal("QUICK_PLAY", room.Lobby);
			Assert.Equal(9, room.MaxPlayers);
			Assert.Equal(Photon.PokerParty.Data.TimerType.Normal, room.Timer);
			Assert.Equal(10000, room.Humans.Single().BuyInAmount);
			// Seated between hands, the player waits for the next one and is then dealt in.
			WaitFor(v => room.Humans.Single().Pocket != null, 60f);
			// In a new session, Play with the saved options (buy-in at max off, no amount chosen yet) seats the player.
			s.Run("call InGameUIConnector.OnBackButtonPreseed", "wait 3");
			Assert.True(UnityEngine.EngineLoop.Errors.Count == 0, string.Join("\n", UnityEngine.EngineLoop.Errors));
			Login();
			s.Run("call MainMenuUIConnector.OnPlayGameButtonClicked QuickPlay");
			WaitFor(v => v.Contains("slot0/player/nameLabel: \"Player\""));
		}

		[Fact]
		public void QuickPlay_WithFewerChipsThanTheTableMinimum_TheButtonReadsBuyChipsAndOpensTheShop()
		{
			Login();
			string id = GaltaRio.TexasHoldem.AccountManager.Instance.PlayfabID;
			PlayFabBackend.AddChips(id, 500 - PlayFabBackend.GetVirtualCurrency(id, PlayFabBackend.CHIPS));
			Login();
			string shown = s.Run("call MainMenuUIConnector.ShowTableOptionsScreen QuickPlay", "show");
			Has(shown, "TableOptionsConfirmButton/Text: \"Buy Chips\"");
			shown = s.Run("call MainMenuUIConnector.OnTableOptionsConfirmRequest", "wait 1", "show");
			Has(shown, "IAPScreen");
			Assert.DoesNotContain("InGameScreen", shown);
			// With exactly the minimum, the buy-in screen preselects the minimum, which the player can pay.
			PlayFabBackend.AddChips(id, 1000 - PlayFabBackend.GetVirtualCurrency(id, PlayFabBackend.CHIPS));
			Login();
			shown = s.Run("call MainMenuUIConnector.ShowTableOptionsScreen QuickPlay", "click TableOptionsBuyInAtMaxToggle", "call MainMenuUIConnector.OnTableOptionsConfirmRequest", "wait 1", "show");
			Has(shown, "Game/BuyInScreen/BuyInSelectedValueTextBox: \"$1,000\"");
		}

		[Fact]
		public void PlayAHand_RaiseWithTheSliderThenCheckOrCall_ShowsTheLogPotCardsAndEachWinner_AndTheMenuChipsFollow()
		{
			string id = PlayFabId(SitAtQuickPlay());
			// The board is a royal flush: the pot is split among all who reach the showdown.
			PokerRoom room = Server.Rooms.Values.Single(r => r.Humans.Any(h => h.UserId == id));
			room.Table.DeckHandler = new RoyalFlushBoard();
			WaitForMyTurn();
			// The raise button opens the slider, which runs from the minimum raise in big-blind steps up to all in.
			string shown = s.Run("click RaiseButton", "show");
			long lowest = Amount(shown, "raiseValueAssigner/lowestValue");
			Has(shown, kTable + "raiseValueAssigner/values/All In: \"All In\"");
			long selected = Amount(s.Run("call RaiseValueAssigner.IncreaseValue", "call RaiseValueAssigner.IncreaseValue", "show"), "raiseValueAssigner/selectedValue");
			Assert.Equal(lowest + 2 * 500, selected);
			s.Run("call RaiseValueAssigner.OnRaised");
			for (int turn = 0; turn < 12; turn++)
			{
				shown = WaitFor(v => v.Contains(kTable + "FoldButton: [button]") || v.Contains("\"Round over\""), 60f, kLog);
				if (shown.Contains("\"Round over\"")) break;
				s.Run(shown.Contains(kTable + "CheckButton: [button]") ? "call InGameUIConnector.OnActionCheckButtonPreseed" : "call InGameUIConnector.OnActionCallButtonPreseed");
			}
			Has(shown, "logItemPrefab(Clone)/text: \"River\"");
			// Each winner of the split pot is shown in turn.
			int players = room.Actors.Count(a => a.Seated);
			shown = WaitFor(v => v.Substring(v.LastIndexOf("text: \"River\"")).Split('\n').Count(l => l.Contains(" wins ") && l.EndsWith(" with Royal Flush\"")) == players, 40f, kLog);
			Has(shown, "logItemPrefab(Clone)/text: \"Player checks\"");
			Has(shown, "logItemPrefab(Clone)/text: \"Player raises $" + selected.ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\"");
			Assert.Contains(Server.Rooms.Values, r => r.Humans.Any(h => h.UserId == id));
			shown = s.Run("call InGameUIConnector.OnBackButtonPreseed", "wait 3", "show");
			Assert.DoesNotContain(Server.Rooms.Values, r => r.Humans.Any(h => h.UserId == id));
			Has(shown, "MainMenuScreen/MainMenuUIConnector/PlayerCoinsTextBox: \"" + PlayFabBackend.GetVirtualCurrency(id, PlayFabBackend.CHIPS).ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\"");
		}

		/// <summary>Deals a royal flush on the board, and each seat two low cards of its own.</summary>
		private class RoyalFlushBoard : ITHDeckHandler<TablePlayer>
		{
			private static readonly string[] kPockets = "2C 3C 4C 5C 6C 7C 8C 9C 2D 3D 4D 5D 6D 7D 8D 9D 2H 3H 4H 5H".Split(' ');
			public void OnNewGameStarted() { }
			public Card[] DrawTableCards(int n, EBettingRoundType r) { return "AS KS QS JS TS".Split(' ').Skip(r == EBettingRoundType.Flop ? 0 : r == EBettingRoundType.Turn ? 3 : 4).Take(n).Select(Card.FromString).ToArray(); }
			public Card[] DrawPocketCards(int n, TablePlayer p, int slot) { return kPockets.Skip(2 * (slot - 1)).Take(n).Select(Card.FromString).ToArray(); }
		}

		/// <summary>Runs the game until the check passes, serving a second player's own client as it goes.</summary>
		private void RunWith(PhotonClient a_client, Func<bool> a_done)
		{
			for (int i = 0; i < 300 && !a_done(); i++) { s.Run("wait 0.1"); a_client.Service(); }
			Assert.True(a_done(), string.Join("\n", ((PhotonRecorder)a_client.m_listener).Log) + s.Output.ToString().Substring(Math.Max(0, s.Output.ToString().Length - 3000)));
		}

		[Fact]
		public void Vip_AFullCodeEnablesCreate_TheTableIsPlayed_ASecondPlayerJoinsItByName()
		{
			Login();
			string shown = s.Run("call MainMenuUIConnector.OnPlayGameButtonClicked VIP", "wait 1", "type CodeTextInputField 123", "show");
			Has(shown, "VipScreenUIConnector/buttonCreate: [button] (off)");
			shown = s.Run("type CodeTextInputField 1234", "show");
			Assert.DoesNotContain("(off)", string.Join("\n", shown.Split('\n').Where(l => l.Contains("VipScreenUIConnector/button"))));
			// Created with no stakes (the game sends none for a private table), it is played at the server's.
			s.Run("click buttonCreate");
			WaitFor(v => v.Contains("slot9/player/nameLabel: \"Player\"") && v.Contains("POKER-BOT"));
			WaitForMyTurn();
			s.Run("call InGameUIConnector.OnActionFoldButtonPreseed");
			PokerRoom room = Server.Rooms["VIP_" + GaltaRio.TexasHoldem.AccountManager.Instance.PlayfabID];
			Assert.Equal("VIP", room.Lobby);
			// A second player, on a client of its own, joins by the table's name with no code, as an invite does.
			LoginResult other = null;
			PlayFabClientAPI.LoginWithCustomID(new PlayFab.ClientModels.LoginWithCustomIDRequest { CustomId = "vip-friend", CreateAccount = true }, r => other = r, e => { });
			s.Run("wait 0.5");
			var recorder = new PhotonRecorder();
			var client = new PhotonClient();
			client.initialize();
			client.m_listener = recorder;
			recorder.Client = client;
			client.connectToNamedTable(GaltaRio.TexasHoldem.AccountManager.Instance.ServerIP, other.PlayFabId, other.SessionTicket, 10000, false, room.Name, string.Empty);
			RunWith(client, () => room.Humans.Any(h => h.UserId == other.PlayFabId && h.Seated));
			WaitFor(v => v.Contains("player/nameLabel: \"" + other.PlayFabId + "\""));
			client.shutdown();
		}

		[Fact]
		public void Chat_APresetAndATypedMessageShowAsABubbleAndALogLine_AnEmptyMessageIsNotSent()
		{
			SitAtQuickPlay();
			// The presets come from the title data.
			Has(s.Run("click chatButton", "show"), "ChatPanel/chatButtonParent/buttonPrefab(Clone)/Text: \"Hello!\"");
			s.Run("click InGameScreen/InGameUIConnector/ChatPanel/chatButtonParent/buttonPrefab(Clone)", "wait 0.5");
			string shown = s.Run("click chatButton", "type chatInput Hello table", "wait 0.5", "click chatButton", "call ChatPanel.OnShowChat", "show");
			Has(shown, "slot9/player/text: \"Hello table\"");
			Has(shown, "logItemPrefab(Clone)/text: \"Hello!\"");
			Has(shown, "logItemPrefab(Clone)/text: \"Hello table\"");
			Func<string, int> lines = v => v.Split('\n').Count(l => l.Contains("logItemPrefab(Clone)/text"));
			Assert.Equal(lines(shown), lines(s.Run("type chatInput", "wait 0.5", "call ChatPanel.OnShowChat", "show")));
		}

		[Fact]
		public void Kick_ForTooFewChips_ShowsItsMessageAndReturnsToTheMenu()
		{
			string id = PlayFabId(SitAtQuickPlay());
			// The player's stack at the table falls below the big blind, with no automatic buy-in.
			TablePlayer me = Server.Rooms.Values.SelectMany(r => r.Humans).Single(h => h.UserId == id);
			me.AutoBuyIn = false;
			me.Balance = me.HandStartBalance = 1;
			string shown = WaitFor(v => v.Contains("\"You do not have enough chips to continue.\""), 60f);
			shown = s.Run("wait 3", "show");
			Has(shown, "MainMenuScreen/MainMenuUIConnector/PlayerCoinsTextBox");
			Assert.DoesNotContain("InGameScreen/", shown);
			Assert.DoesNotContain("title: \"Error\"", shown);
		}

		/// <summary>The Hold'em city list scrolled until the named city is on its selector.</summary>
		private string ScrollToCity(string a_city)
		{
			var button = UnityEngine.Object.FindObjectsOfType<GaltaRio.TexasHoldem.UI.HoldemCityButton>().Single(b => b.CityName == a_city);
			var selector = UnityEngine.Object.FindObjectOfType<GaltaRio.TexasHoldem.UI.HoldemCitySelector>();
			string path = GaltaRio.Host.HostRunner.PathOf(button.gameObject);
			int n = 1 + UnityEngine.EngineLoop.AllGameObjects().Where(g => g.activeInHierarchy && GaltaRio.Host.HostRunner.PathOf(g) == path).ToList().IndexOf(button.gameObject);
			return s.Run("trigger " + GaltaRio.Host.HostRunner.PathOf(selector.gameObject) + " " + path + "#" + n, "wait 0.5", "show");
		}

		[Fact]
		public void Holdem_CitiesFromTitleDataLockByLevel_ACityShowsItsServerTable_PlaySeatsThePlayer()
		{
			Login();
			string shown = s.Run("call MainMenuUIConnector.OnPlayGameButtonClicked Holdem", "wait 2", "show");
			Has(shown, "holdemCityButtonPrefab(Clone)/cityName: \"Rio\"");
			Has(shown, "holdemCityButtonPrefab(Clone)/cityName: \"Sao Paulo\"");
			shown = ScrollToCity("Sao Paulo");
			Has(shown, "CityInfo/PlayButton: [button] (off)");
			Has(shown, "CityInfo/PlayButtonLabel: \"Unlocks at level 5\"");
			shown = ScrollToCity("Rio");
			Has(shown, "CityInfo/PlayButtonLabel: \"Play Now\"");
			Assert.DoesNotContain("CityInfo/PlayButton: [button] (off)", shown);
			shown = s.Run("click PlayButton", "wait 1", "show");
			Has(shown, "Game/BuyInScreen/BuyInMinTextBox");
			s.Run("call BuyInScreen.OnBuyInConfirmRequest");
			shown = WaitFor(v => v.Contains("player/nameLabel: \"Player\""));
			PokerRoom room = Server.Rooms.Values.Single(r => r.Humans.Any(h => h.UserId == PlayFabId(shown)));
			Assert.Equal("HOLDEM", room.Lobby);
			Assert.Equal(1, (int)room.Properties["city"]);
		}

		[Fact]
		public void Tournament_ABuyInSlabLeadsToATournamentTable_AndAWinShowsTheBonusLine()
		{
			Login();
			string shown = s.Run("call MainMenuUIConnector.ShowTableOptionsScreen Tournament", "wait 1", "show");
			Has(shown, "Game/BuyInScreen/BuyInSelectedValueTextBox: \"$10,000\"");
			Has(shown, "Game/BuyInScreen/TournamentTextBoxReward1st: \"$30,000\"");
			s.Run("call BuyInScreen.OnBuyInConfirmRequest");
			shown = WaitFor(v => v.Contains("slot9/player/nameLabel: \"Player\""));
			Has(shown, kTable + "table/name: \"Tournament\"");
			PokerRoom room = Server.Rooms.Values.Single(r => r.Humans.Any(h => h.UserId == PlayFabId(shown)));
			Assert.Equal("TOURNAMENT", room.Lobby);
			Assert.Equal(10000, room.MaxBuyIn);
			// The player folds; after that hand the opponents' stacks have run out: they drop out at the next hand and the
			// player is the last one seated.
			WaitForMyTurn();
			s.Run("call InGameUIConnector.OnActionFoldButtonPreseed");
			WaitFor(v => v.Contains("\"Round over\""), 60f, kLog);
			foreach (TablePlayer bot in room.Actors.Where(a => a.IsBot)) bot.Balance = bot.HandStartBalance = 1;
			shown = WaitFor(v => v.Contains("\"Player GOT TOURNAMENT BONUS $30000\""), 60f, kLog);
			Has(shown, "logItemPrefab(Clone)/text: \"Player GOT TOURNAMENT BONUS $30000\"");
			// The server then closes the table: back in the lobby, with no error and no exception.
			shown = WaitFor(v => v.Contains("MainMenuScreen/MainMenuUIConnector/PlayerCoinsTextBox") && !v.Contains("InGameScreen/"));
			Assert.DoesNotContain("title: \"Error\"", shown);
			Assert.DoesNotContain(UnityEngine.EngineLoop.Errors, e => e.Contains("Exception"));
		}

		[Fact]
		public void PreSelect_CallAnyChosenDuringAnotherPlayersTurn_IsSentWhenTheTurnComes()
		{
			string id = PlayFabId(SitAtQuickPlay());
			WaitFor(v => v.Contains("PreSelectCallAny: [ ]"));
			Has(s.Run("click PreSelectCallAny", "show"), "PreSelectCallAny: [x]");
			string shown = WaitFor(v => v.Contains("\"Player calls") || v.Contains("\"Player checks\""), 60f, kLog);
			Assert.DoesNotContain(kTable + "FoldButton: [button]", shown);
			// Sent by the player, not the turn running out.
			Assert.Equal(0, Server.Rooms.Values.SelectMany(r => r.Humans).Single(h => h.UserId == id).IdleTurns);
		}

		[Fact]
		public void TableInfoAndASeatedPlayersProfile_ShowTheTableAndThePlayer()
		{
			SitAtQuickPlay();
			string shown = s.Run("click tableInfoButton", "wait 1", "show");
			Has(shown, kTable + "tableInfo/strHeading: \"Quick Play\"");
			Has(shown, kTable + "tableInfo/StakeTextLable: \"$250 / $500\"");
			Has(shown, kTable + "tableInfo/BuyInTextLable: \"$5,000 / $50,000\"");
			// The table options' default speed.
			Has(shown, kTable + "tableInfo/GameSpeed: \"Fast\"");
			// A tap on an opponent's seat opens its profile from its account.
			string seat = shown.Split('\n').First(l => l.Contains("/player/IDText: \"POKER-BOT")).Split("/player/")[0];
			string name = shown.Split('\n').First(l => l.StartsWith(seat + "/player/nameLabel")).Split('"')[1];
			Has(s.Run("click " + seat, "wait 2", "show"), kTable + "profilePanel/PlayerNameTextBox: \"" + name + "\"");
			// A tap on the player's own seat opens the profile as the account holds it (a new player: no best hand yet).
			shown = s.Run("click InGameScreen/InGameUIConnector/table/slot9", "wait 2", "show");
			Has(shown, kTable + "profilePanel/PlayerNameTextBox: \"Player\"");
			Has(shown, kTable + "profilePanel/PlayerBestHandTextBox: \"-\"");
			Has(shown, kTable + "profilePanel/DataRotator/label: \"Games Played\"");
			Assert.Empty(UnityEngine.EngineLoop.Errors);
		}

		[Fact]
		public void ADroppedConnection_ReconnectsToTheTableShowingTheAttempt()
		{
			string id = PlayFabId(SitAtQuickPlay());
			TablePlayer me = Server.Rooms.Values.SelectMany(r => r.Humans).Single(h => h.UserId == id);
			Server.Close(me.Connection, StatusCode.TimeoutDisconnect);
			WaitFor(v => v.Contains("MessageBoxPresets/WaitingScreen/text: \"Reconnecting (1/3)...\""), 20f);
			WaitFor(v => Server.Rooms.Values.SelectMany(r => r.Humans).Any(h => h.UserId == id && h.Seated) && v.Contains("slot9/player/nameLabel: \"Player\""), 60f);
		}

		[Fact]
		public void Fold_HidesTheFoldedCardsAndLogsTheFold()
		{
			SitAtQuickPlay();
			string shown = WaitForMyTurn();
			Has(shown, "slot9/player/FaceCard1/cardValueText");
			shown = s.Run(new[] { "call InGameUIConnector.OnActionFoldButtonPreseed", "wait 0.2" }.Concat(kLog).Append("show").ToArray());
			Has(shown, "logItemPrefab(Clone)/text: \"Player folds\"");
			Assert.DoesNotContain("slot9/player/FaceCard1/cardValueText", shown);
		}
	}
}
