using System;
using System.Collections.Generic;
using System.Linq;
using GaltaRio.ToolBox.CardUtils;

namespace GaltaRio.ToolBox.PokerUtils
{
	/// <summary>
	/// Texas Hold'em hand evaluation: the best five of any cards, their category, and one strength
	/// number that orders any two hands.
	/// </summary>
	public static class Poker
	{
		public enum ePokerHand
		{
			None,
			HighCard,
			OnePair,
			TwoPair,
			ThreeOfAKind,
			Straight,
			Flush,
			FullHouse,
			FourOfAKind,
			StraightFlush,
			RoyalFlush
		}

		/// <summary>
		/// A hand of up to five cards. CalculateHandType keeps the best five of the cards it holds,
		/// ordered as they count: the cards that make the category first, then the kickers.
		/// </summary>
		public struct PokerHand
		{
			private Card[] m_cards;
			private ePokerHand m_handType;

			public Card[] Cards { get { return m_cards; } set { m_cards = value; m_handType = ePokerHand.None; } }

			public ePokerHand HandType { get { return m_handType; } }

			public static PokerHand Create(Card[] a_cards)
			{
				PokerHand l_hand = new PokerHand();
				l_hand.Cards = a_cards;
				l_hand.CalculateHandType();
				return l_hand;
			}

			public void CalculateHandType()
			{
				Card[] l_cards = m_cards == null ? new Card[0] : m_cards.Where(a_card => a_card != null).ToArray();
				Card[] l_best = null;
				ePokerHand l_bestType = ePokerHand.None;
				double l_bestStrength = -1;
				foreach (Card[] l_five in Combinations(l_cards, Math.Min(5, l_cards.Length)))
				{
					ePokerHand l_type;
					Card[] l_ordered = Evaluate(l_five, out l_type);
					double l_strength = Strength(l_type, l_ordered);
					if (l_strength > l_bestStrength)
					{
						l_bestStrength = l_strength;
						l_best = l_ordered;
						l_bestType = l_type;
					}
				}
				m_cards = l_best;
				m_handType = l_bestType;
			}

			/// <summary>
			/// The category first, then the card ranks in counting order, as one number in [0, 1).
			/// Equal only for hands of equal value.
			/// </summary>
			public double GetNormalizedStrength()
			{
				return m_cards == null ? 0 : Strength(m_handType, m_cards);
			}
		}

		public static PokerHand RetrieveBestHandCards(params Card[] a_cards)
		{
			return PokerHand.Create(a_cards);
		}

		/// <summary>
		/// How many of the winner's leading cards it takes to beat the loser: the cards that make the
		/// winner's category, or more when the same category is decided by a later card.
		/// </summary>
		public static int GetWinningCardCount(this PokerHand a_winner, PokerHand a_loser)
		{
			if (a_winner.Cards == null)
			{
				return 0;
			}
			int l_count = CategoryCardCount(a_winner.HandType);
			if (a_loser.Cards != null && a_loser.HandType == a_winner.HandType)
			{
				int l_length = Math.Min(a_winner.Cards.Length, a_loser.Cards.Length);
				for (int i = 0; i < l_length; i++)
				{
					if (Rank(a_winner.Cards[i], a_winner.HandType, i) != Rank(a_loser.Cards[i], a_loser.HandType, i))
					{
						return Math.Max(l_count, i + 1);
					}
				}
			}
			return Math.Min(l_count, a_winner.Cards.Length);
		}

		private static int CategoryCardCount(ePokerHand a_type)
		{
			switch (a_type)
			{
				case ePokerHand.HighCard: return 1;
				case ePokerHand.OnePair: return 2;
				case ePokerHand.ThreeOfAKind: return 3;
				case ePokerHand.TwoPair:
				case ePokerHand.FourOfAKind: return 4;
				case ePokerHand.None: return 0;
				default: return 5;
			}
		}

		private static IEnumerable<Card[]> Combinations(Card[] a_cards, int a_size)
		{
			int[] l_index = Enumerable.Range(0, a_size).ToArray();
			while (true)
			{
				yield return l_index.Select(i => a_cards[i]).ToArray();
				int l_pos = a_size - 1;
				while (l_pos >= 0 && l_index[l_pos] == a_cards.Length - a_size + l_pos)
				{
					l_pos--;
				}
				if (l_pos < 0)
				{
					yield break;
				}
				l_index[l_pos]++;
				for (int i = l_pos + 1; i < a_size; i++)
				{
					l_index[i] = l_index[i - 1] + 1;
				}
			}
		}

		/// <summary>
		/// Orders up to five cards by count of their rank, then rank (a wheel straight puts its ace
		/// last), and names their category.
		/// </summary>
		private static Card[] Evaluate(Card[] a_cards, out ePokerHand a_type)
		{
			Card[] l_ordered = a_cards.GroupBy(a_card => a_card.CardValue)
				.OrderByDescending(a_group => a_group.Count()).ThenByDescending(a_group => a_group.Key)
				.SelectMany(a_group => a_group).ToArray();
			int[] l_counts = a_cards.GroupBy(a_card => a_card.CardValue).Select(a_group => a_group.Count())
				.OrderByDescending(c => c).ToArray();
			bool l_flush = a_cards.Length == 5 && a_cards.All(a_card => a_card.CardSuit == a_cards[0].CardSuit);
			bool l_straight = a_cards.Length == 5 && l_counts.Length == 5
				&& ((int)l_ordered[0].CardValue - (int)l_ordered[4].CardValue == 4);
			if (a_cards.Length == 5 && l_counts.Length == 5 && l_ordered[0].CardValue == eCardValue.ACE && l_ordered[1].CardValue == eCardValue.FIVE)
			{
				l_straight = true;
				l_ordered = l_ordered.Skip(1).Concat(l_ordered.Take(1)).ToArray();
			}

			if (a_cards.Length == 0) a_type = ePokerHand.None;
			else if (l_straight && l_flush) a_type = l_ordered[0].CardValue == eCardValue.ACE ? ePokerHand.RoyalFlush : ePokerHand.StraightFlush;
			else if (l_counts[0] == 4) a_type = ePokerHand.FourOfAKind;
			else if (l_counts[0] == 3 && l_counts.Length > 1 && l_counts[1] == 2) a_type = ePokerHand.FullHouse;
			else if (l_flush) a_type = ePokerHand.Flush;
			else if (l_straight) a_type = ePokerHand.Straight;
			else if (l_counts[0] == 3) a_type = ePokerHand.ThreeOfAKind;
			else if (l_counts[0] == 2 && l_counts.Length > 1 && l_counts[1] == 2) a_type = ePokerHand.TwoPair;
			else if (l_counts[0] == 2) a_type = ePokerHand.OnePair;
			else a_type = ePokerHand.HighCard;
			return l_ordered;
		}

		/// <summary>
		/// The rank a card counts with: the wheel's ace counts below the two.
		/// </summary>
		private static int Rank(Card a_card, ePokerHand a_type, int a_position)
		{
			bool l_wheelAce = a_position == 4 && a_card.CardValue == eCardValue.ACE
				&& (a_type == ePokerHand.Straight || a_type == ePokerHand.StraightFlush);
			return l_wheelAce ? 0 : (int)a_card.CardValue + 1;
		}

		private static double Strength(ePokerHand a_type, Card[] a_ordered)
		{
			double l_strength = (double)a_type;
			double l_weight = 1;
			for (int i = 0; i < a_ordered.Length; i++)
			{
				l_weight /= 14;
				l_strength += Rank(a_ordered[i], a_type, i) * l_weight;
			}
			return l_strength / 11;
		}
	}
}
