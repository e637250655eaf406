// Jobs of the engine-only harnesses, driven through the host's loop and commands (HostRunner).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Every test shares the one engine (static scene and clock), so test classes must not run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GaltaRio.Tests
{
	public class EngineJobTests : IDisposable
	{
		private readonly GameSession m_s = new GameSession();

		public void Dispose() { m_s.Dispose(); }

		/// <summary>A fresh one-component scene; the first command runs before the first frame (as the inspector would).</summary>
		private void Start(string components)
		{
			m_s.Restart(false);
			m_s.Runner.BuildComponentScene(components.Split(' '));
		}

		private string Run(string components, params string[] commands) { Start(components); return m_s.Run(commands); }

		private const string kTwoPlayers = "set THTableUpdater {\"m_players\":[{\"m_name\":\"Ann\",\"m_buyInAmount\":100},{\"m_name\":\"Bob\",\"m_buyInAmount\":100}]}";

		[Fact]
		public void TableUpdater_SeatsTwoPlayersAndPlaysAHandToItsResult()
		{
			var shown = Run("THTableUpdater", kTwoPlayers,
				"click Enter Table", "click Enter Table#2", "wait 1",
				// preflop: Ann (dealer, small blind) calls 1, Bob checks; then both check three rounds
				"click 1", "click Act: (1)", "type slider#1 0", "click Act: (0)#2", "wait 1",
				"click Act: (0)#2", "click Act: (0)", "wait 1",
				"click Act: (0)#2", "click Act: (0)", "wait 1",
				"click Act: (0)#2", "click Act: (0)", "wait 1",
				"show");
			Assert.Contains("players on table: 2 / 5", shown);
			// the shuffle is unseeded: either one player takes the 4 chips, or a tie splits them
			Assert.Matches(@"amount: (4, with Hand: '\w+', won by: \[(Ann|Bob)\]\n|2, with Hand: '\w+', won by: \[Ann\]\[Bob\])", shown);
			Assert.Empty(EngineLoop.Errors);
		}

		[Fact]
		public void TableUpdater_SimulateDealsTheScriptedCardsAndActions()
		{
			string Card(int suit, int value) => "{\"m_suit\":" + suit + ",\"m_cardValue\":" + value + "}";
			var sim = "set PokerSimulationData {"
				+ "\"m_players\":[{\"PlayerIndex\":0,\"BuyInAmount\":50,\"PreferredSlot\":1},{\"PlayerIndex\":1,\"BuyInAmount\":60,\"PreferredSlot\":2}],"
				+ "\"m_playerActions\":[" + string.Join(",", new[] { 1, 0, 0, 0, 0, 0, 0, 0 }.Select(a => "{\"delay\":0.2,\"amount\":" + a + "}")) + "],"
				// board K♠ Q♦ 9♣ 5♥ 3♠; Ann holds A♠ A♥, Bob 2♣ 7♦
				+ "\"m_tableCards\":[" + Card(0, 11) + "," + Card(2, 10) + "," + Card(3, 7) + "," + Card(1, 3) + "," + Card(0, 1) + "],"
				+ "\"m_pocketCards\":[{\"m_card1\":" + Card(0, 12) + ",\"m_card2\":" + Card(1, 12) + "},{\"m_card1\":" + Card(3, 0) + ",\"m_card2\":" + Card(2, 5) + "}]}";
			var shown = Run("THTableUpdater PokerSimulationData", kTwoPlayers, sim, "click Simulate", "wait 5", "show");
			Assert.Contains("amount: 4, with Hand: 'OnePair', won by: [Ann]", shown);
		}

		[Fact]
		public void TableUpdater_RefusesABuyInNotAboveTheBigBlindAndPaysTheLastPlayerWhenTheOtherFolds()
		{
			var shown = Run("THTableUpdater",
				"set THTableUpdater {\"m_players\":[{\"m_name\":\"Ann\",\"m_buyInAmount\":100},{\"m_name\":\"Bob\",\"m_buyInAmount\":100},{\"m_name\":\"Cy\",\"m_buyInAmount\":2}]}",
				"click Enter Table#3", "show");
			Assert.Contains("players on table: 0 / 5", shown);

			shown = Run("THTableUpdater", kTwoPlayers.Replace("{\"m_players\"", "{\"m_newGameWait\":5,\"m_players\""),
				"click Enter Table", "click Enter Table#2", "wait 6",
				// Ann, first to act, drags her slider to -1 and folds; Bob's big blind wins the small blind back
				"type slider#1 -1", "click Fold", "wait 0.5", "show");
			Assert.Contains("Bob=>Slot: [2], Balance: 101", shown);
			Assert.Contains("Ann=>Slot: [1], Balance: 99", shown);
		}

		[Fact]
		public void WinningCardCalc_RandomizeBothDealsTwoHandsAndShowsTheWinningCardCount()
		{
			var shown = Run("WinningCardCalcTest", "show");
			Assert.DoesNotContain("Winning Cards", shown);
			shown = Run("WinningCardCalcTest", "click RandomizeBoth", "show");
			Assert.Contains("Winning Cards: ", shown);
			Assert.Equal(2, shown.Split('\n').Count(l => l.Trim().StartsWith("Cards:") && l.Split('|').Length == 6));
		}

		[Fact]
		public void WinningCardCalc_ReadBackRatesTheHandsTypedIntoTheInspectorAndCountsTheWinningCards()
		{
			string Card(int suit, int value) => "{\"m_suit\":" + suit + ",\"m_cardValue\":" + value + "}";
			// A pair of nines with K 7 3 against a pair of nines with K 5 2: the fourth card decides.
			var shown = Run("WinningCardCalcTest",
				"set WinningCardCalcTest {\"m_hand1\":[" + Card(0, 7) + "," + Card(1, 7) + "," + Card(0, 11) + "," + Card(2, 5) + "," + Card(3, 1) + "],"
					+ "\"m_hand2\":[" + Card(2, 7) + "," + Card(3, 7) + "," + Card(1, 11) + "," + Card(0, 3) + "," + Card(1, 0) + "]}",
				"click Read back from hand1", "click Read back from hand2", "show");
			Assert.Equal(2, shown.Split('\n').Count(l => l.Contains("Hand Type: OnePair")));
			Assert.Contains("Winning Cards: 4", shown);
		}

		[Fact]
		public void FpsAndBuildData_ShowTheirText()
		{
			var shown = Run("ShowFPS", "wait 1", "show");
			Assert.Contains("ShowFPS/text: \"30.00\"", shown);

			shown = Run("BuildDataUI", "wait 1", "show");
			Assert.Contains("Ver: " + Application.version + " FPS: 30.0, Debug", shown);
			Assert.Single(shown.Split('\n'), l => l.Contains("Bundle ID: " + Application.bundleIdentifier));
		}

		[Fact]
		public void WebBuildComponent_AnObjectFlaggedForTheWebBuildIsHiddenElsewhere_AndStaysInAWebBuild()
		{
			const string kFlag = "set WebBuildComponent {\"m_bShowInWebBuild\":true}";
			Run("WebBuildComponent", kFlag, "wait 0.1");
			Assert.Null(GameObject.Find("WebBuildComponent"));
			Application.platform = RuntimePlatform.WebGLPlayer;
			try
			{
				Run("WebBuildComponent", kFlag, "wait 0.1");
				Assert.NotNull(GameObject.Find("WebBuildComponent"));
			}
			finally { Application.platform = RuntimePlatform.LinuxPlayer; }
		}
	}
}
