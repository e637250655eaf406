/*
 * Keeps the undrawn cards in m_cards, whose end is the top of the deck, and moves each drawn card
 * to m_drawn until Collect returns it.
 */
using System;
using System.Collections.Generic;

namespace GaltaRio.ToolBox.CardUtils
{
	/// <summary>
	/// A 52-card deck. Draw takes cards from the top; Collect puts every drawn card back.
	/// </summary>
	public class CardDeck
	{
		private readonly List<Card> m_cards = new List<Card>(52);
		private readonly List<Card> m_drawn = new List<Card>(52);
		private readonly Random m_random;

		public CardDeck() : this(new Random(), true)
		{
		}

		/// <summary>
		/// The same seed gives the same shuffled order.
		/// </summary>
		public CardDeck(int a_seed, bool a_shuffle) : this(new Random(a_seed), a_shuffle)
		{
		}

		private CardDeck(Random a_random, bool a_shuffle)
		{
			m_random = a_random;
			for (int l_suit = 0; l_suit < 4; l_suit++)
			{
				for (int l_value = 0; l_value < 13; l_value++)
				{
					m_cards.Add(new Card((eCardValue)l_value, (eCardSuit)l_suit));
				}
			}
			if (a_shuffle)
			{
				Shuffle();
			}
		}

		public void Shuffle()
		{
			// Fisher–Yates shuffle of the cards not yet drawn; drawn cards take no part until
			// collected.
			for (int i = m_cards.Count - 1; i > 0; i--)
			{
				int j = m_random.Next(i + 1);
				Card l_card = m_cards[i];
				m_cards[i] = m_cards[j];
				m_cards[j] = l_card;
			}
		}

		public void Collect()
		{
			// Collected cards go on top in the order they were drawn, unshuffled; call Shuffle
			// afterwards for a new order.
			m_cards.AddRange(m_drawn);
			m_drawn.Clear();
		}

		public Card Draw()
		{
			// Drawing from an empty deck throws.
			Card l_card = m_cards[m_cards.Count - 1];
			m_cards.RemoveAt(m_cards.Count - 1);
			m_drawn.Add(l_card);
			return l_card;
		}

		public Card[] Draw(int a_count)
		{
			// If too few cards remain this throws partway, and the cards already taken stay in
			// m_drawn.
			Card[] l_cards = new Card[a_count];
			for (int i = 0; i < a_count; i++)
			{
				l_cards[i] = Draw();
			}
			return l_cards;
		}
	}
}
