using System;
using System.Collections.Generic;
using System.Linq;
using GaltaRio.TexasHoldem;
using GaltaRio.ToolBox.CardUtils;
using GaltaRio.ToolBox.PokerUtils;
using Xunit;
using static GaltaRio.ToolBox.PokerUtils.Poker;

namespace GaltaRio.Tests
{
	/// <summary>
	/// The caller's side of THTable: keeps the balances, answers each PerformAction on the next step
	/// through a strategy, and records every listener call.
	/// </summary>
	internal class TableDriver : ITHTableListener<string>, ITHDeckHandler<string>
	{
		public readonly THTable<string> Table = new THTable<string>();
		public readonly Dictionary<string, long> Balance = new Dictionary<string, long>();
		public readonly List<string> Log = new List<string>();
		public readonly List<PokerPotWon<string>[]> Results = new List<PokerPotWon<string>[]>();
		public Func<string, long, long, long> Strategy = (p, call, max) => call; // returns the amount, -1 folds
		public Queue<Card> Deck; // fixed order of cards when set
		public bool Silent; // do not answer: let the turn time out
		Action<string, long> m_pending; string m_pendingPlayer; long m_call, m_max;

		public TableDriver(long a_sb, long a_bb, params (string name, long chips)[] a_players)
		{
			Table.Init(this, 9, 10f, a_sb, a_bb);
			foreach (var p in a_players) { Balance[p.name] = p.chips; Table.AddPlayer(p.name); }
		}

		public TableDriver RigDeck(string a_cards)
		{
			Deck = new Queue<Card>(a_cards.Split(' ').Select(Card.FromString));
			Table.DeckHandler = this;
			return this;
		}

		public long Total { get { return Balance.Values.Sum(); } }

		/// <summary>Steps the table until a number of results came in (or a step limit passes).</summary>
		public void PlayHands(int a_count, float a_dt = 0.5f)
		{
			if (Results.Count == 0 && Log.Count == 0) Table.StartANewGame();
			for (int i = 0; i < 5000 && Results.Count < a_count; i++)
			{
				Table.GameUpdate(a_dt);
				if (m_pending != null && !Silent)
				{
					var l_answer = m_pending; m_pending = null;
					l_answer(m_pendingPlayer, Strategy(m_pendingPlayer, m_call, m_max));
				}
			}
		}

		public void OnPlayerKicked(string p) { Log.Add("kick " + p); }
		public void DeductAmount(string p, long a) { Balance[p] -= a; }
		public long GetBalanceAmount(string p) { return Balance[p]; }
		public void PerformAction(string p, Action<string, long> cb, long call, long max, float t) { m_pending = cb; m_pendingPlayer = p; m_call = call; m_max = max; Log.Add("turn " + p + " " + call); }
		public void SetPocketCardsForPlayer(string p, params Card[] c) { }
		public void OnPlayerFolded(string p) { Log.Add("fold " + p); }
		public void OnPocketCardsDealt(string p, Card[] c) { Log.Add("pocket " + p + " " + c[0] + " " + c[1]); }
		public void OnPlayerCalled(string p, long a) { Log.Add("call " + p + " " + a); }
		public void OnPlayerRaised(string p, long a) { Log.Add("raise " + p + " " + a); }
		public void OnPlayerAllIn(string p, long a) { Log.Add("allin " + p + " " + a); }
		public void OnPlayerChecked(string p, long a) { Log.Add("check " + p); }
		public void OnAllButOneFolded(string p, long a) { Balance[p] += a; Log.Add("lastman " + p + " " + a); Results.Add(new[] { new PokerPotWon<string> { Winners = new[] { p }, AmountWon = a } }); }
		public void OnTableCardsDrawn(EBettingRoundType r, Card[] c) { Log.Add("table " + string.Join(" ", c.Select(x => x.ToString()))); }
		public bool ShouldThisPlayerContinuePlaying(string p) { return true; }
		public void OnAbountToStartNewGame() { Log.Add("newgame"); }
		public void OnTHPotResult(PokerPotWon<string>[] w)
		{
			foreach (var pot in w) foreach (var p in pot.Winners) Balance[p] += pot.AmountWon;
			Results.Add(w);
		}

		void ITHDeckHandler<string>.OnNewGameStarted() { }
		Card[] ITHDeckHandler<string>.DrawTableCards(int n, EBettingRoundType r) { return Enumerable.Range(0, n).Select(i => Deck.Dequeue()).ToArray(); }
		Card[] ITHDeckHandler<string>.DrawPocketCards(int n, string p, int s) { return Enumerable.Range(0, n).Select(i => Deck.Dequeue()).ToArray(); }
	}

	public class TableEngineTests
	{
		static PokerHand Hand(string a_cards) { return PokerHand.Create(a_cards.Split(' ').Select(Card.FromString).ToArray()); }

		[Fact]
		public void PlaysWholeHandsToShowdownConservingChipsAndPayingTheBestHand()
		{
			var t = new TableDriver(5, 10, ("A", 1000), ("B", 1000), ("C", 1000));
			t.PlayHands(5);
			Assert.Equal(5, t.Results.Count);
			Assert.Equal(3000, t.Total);
			Assert.Contains(t.Log, l => l.StartsWith("table ") && l.Split(' ').Length == 4); // the flop
			Assert.Contains(t.Log, l => l.StartsWith("pocket A"));

			// Rigged: A is dealt first (after the dealer) pocket kings, the board gives B nothing.
			var r = new TableDriver(5, 10, ("A", 500), ("B", 500)).RigDeck("KS KH 2C 7D 9S 4H KD JC 3S");
			r.PlayHands(1);
			var pocket = r.Log.Where(l => l.StartsWith("pocket")).ToList();
			string kings = pocket.First(l => l.EndsWith("KS KH")).Split(' ')[1];
			Assert.Equal(new[] { kings }, r.Results[0][0].Winners);
			Assert.Equal(ePokerHand.ThreeOfAKind, r.Results[0][0].HandType);
			Assert.Equal(1000, r.Total);
			Assert.Equal(510, r.Balance[kings]);
		}

		[Fact]
		public void HandCategoriesRankInOrderAndKickersBreakTies()
		{
			string[] ordered =
			{
				"2S 4H 6D 8C TS", "2S 2H 6D 8C TS", "2S 2H 6D 6C TS", "2S 2H 2D 8C TS", "AS 2H 3D 4C 5S", "6S 7H 8D 9C TS",
				"2S 4S 6S 8S TS", "2S 2H 2D 8C 8S", "2S 2H 2D 2C TS", "AS 2S 3S 4S 5S", "TH JH QH KH AH",
			};
			var hands = ordered.Select(Hand).ToArray();
			Assert.Equal(new[] { ePokerHand.HighCard, ePokerHand.OnePair, ePokerHand.TwoPair, ePokerHand.ThreeOfAKind, ePokerHand.Straight, ePokerHand.Straight,
				ePokerHand.Flush, ePokerHand.FullHouse, ePokerHand.FourOfAKind, ePokerHand.StraightFlush, ePokerHand.RoyalFlush }, hands.Select(h => h.HandType));
			for (int i = 1; i < hands.Length; i++) Assert.True(hands[i].GetNormalizedStrength() > hands[i - 1].GetNormalizedStrength(), ordered[i]);

			Assert.True(Hand("KS KH 9D 5C 3S").GetNormalizedStrength() > Hand("KD KC 9S 5H 2S").GetNormalizedStrength()); // last kicker
			Assert.True(Hand("QS QH 2D 2C 3S").GetNormalizedStrength() > Hand("JS JH TD TC AS").GetNormalizedStrength()); // top pair first
			Assert.Equal(Hand("AS KH 9D 5C 3S").GetNormalizedStrength(), Hand("AD KC 9S 5H 3D").GetNormalizedStrength()); // only suits differ

			// Best five of seven, counting cards first: the pair of eights, then the kickers.
			var best = RetrieveBestHandCards(Card.FromString("8S"), Card.FromString("8H"), Card.FromString("2D"), Card.FromString("KC"),
				Card.FromString("QS"), Card.FromString("4H"), Card.FromString("9D"));
			Assert.Equal("8S 8H KC QS 9D", string.Join(" ", best.Cards.Select(c => c.ToString())));
			Assert.Equal(2, best.GetWinningCardCount(Hand("7S 7H KD QC 9S")));
			Assert.Equal(5, best.GetWinningCardCount(Hand("8D 8C KD QC 6S")));
		}

		[Fact]
		public void EqualHandsSplitThePot()
		{
			// Both play the board's broadway straight.
			var t = new TableDriver(5, 10, ("A", 500), ("B", 500)).RigDeck("2S 3H 2D 3C TS JH QD KC AS");
			t.PlayHands(1);
			Assert.Single(t.Results[0]);
			Assert.Equal(2, t.Results[0][0].Winners.Length);
			Assert.Equal(10, t.Results[0][0].AmountWon);
			Assert.Equal(500, t.Balance["A"]);
			Assert.Equal(500, t.Balance["B"]);
		}

		[Fact]
		public void SidePotsPayTheAllInWinnerWhatItCoveredAndReturnChipsOnlyOnePlayerPutIn()
		{
			// S goes all in preflop with aces; on the flop L bets 200 that M folds to, so those 200
			// are chips only L put in. L loses the showdown to S but gets them back.
			var t = new TableDriver(5, 10, ("S", 100), ("M", 300), ("L", 1000)).RigDeck("AS AH 3S 8H 2C 7D KD JC 4S 9H 5D");
			t.Strategy = (p, call, max) =>
			{
				bool preflop = t.Table.GetTableCards().Length == 0;
				if (p == "S") return 100;
				if (p == "M") return preflop ? call : call > 0 ? -1 : 0;
				return preflop || call > 0 ? call : 200;
			};
			t.PlayHands(1);
			Assert.Contains(t.Results[0], pot => pot.Winners.SequenceEqual(new[] { "S" }) && pot.AmountWon == 300);
			Assert.Contains(t.Results[0], pot => pot.Winners.SequenceEqual(new[] { "L" }) && pot.AmountWon == 200);
			Assert.Equal(300, t.Balance["S"]);
			Assert.Equal(200, t.Balance["M"]);
			Assert.Equal(900, t.Balance["L"]);
		}

		[Fact]
		public void EveryoneAllInIsDealtToTheShowdownAndPaid()
		{
			// A (aces) and B go all in preflop, C folds; from the flop on a turn offered runs out.
			var t = new TableDriver(1, 2, ("A", 100), ("B", 300), ("C", 300)).RigDeck("AS AH 8D 4D KS QS 2C 7D 9H 3S 5C");
			t.Strategy = (p, call, max) => t.Table.GetTableCards().Length > 0 ? -2 : p == "C" ? -1 : t.Balance[p];
			t.PlayHands(1);
			Assert.Equal(202, t.Balance["A"]);
			Assert.Equal(200, t.Balance["B"]);
			Assert.Equal(298, t.Balance["C"]);
		}

		[Fact]
		public void ATieAcrossSidePotLevelsPaysEachPotToTheTiedPlayersInIt()
		{
			// S's trip nines win the pots up to 100; X, Y (50 each) and Z (150) tie on ace high, so
			// the pot from 100 to 150 is Z's alone; W (queen high) only calls.
			var t = new TableDriver(1, 2, ("S", 100), ("X", 50), ("Y", 50), ("Z", 150), ("W", 300))
				.RigDeck("9S 9H AS 3C AH 3D AC 3H QS JH KD 9C 7H 4S 2D");
			t.Strategy = (p, call, max) => p == "W" ? call : t.Balance[p];
			t.PlayHands(1);
			Assert.Equal(400, t.Balance["S"]);
			Assert.Equal(100, t.Balance["Z"]);
			Assert.Equal(150, t.Balance["W"]);
		}

		[Fact]
		public void DealerAndBlindsMoveOnEachHandAndAllButOneFoldingEndsIt()
		{
			var t = new TableDriver(5, 10, ("A", 1000), ("B", 1000), ("C", 1000));
			t.Strategy = (p, call, max) => call > 0 ? -1 : 0; // fold to any bet: the big blind wins
			t.PlayHands(3);
			var winners = t.Results.Select(r => r[0].Winners[0]).ToList();
			Assert.Equal(3, winners.Distinct().Count()); // the big blind moved round the table
			Assert.All(t.Results, r => Assert.Equal(15, r[0].AmountWon));
			Assert.Equal(3000, t.Total);
			Assert.Equal(6, t.Log.Count(l => l.StartsWith("fold")));
		}

		[Fact]
		public void ATurnRunningOutOfTimeFoldsThePlayer()
		{
			var t = new TableDriver(5, 10, ("A", 1000), ("B", 1000));
			t.Silent = true;
			t.PlayHands(1, 1f);
			Assert.Contains(t.Log, l => l.StartsWith("fold"));
			Assert.Single(t.Results);
			Assert.Equal(2000, t.Total);
		}
	}
}
