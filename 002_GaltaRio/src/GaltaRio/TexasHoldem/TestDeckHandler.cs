/*
 * Feeds the table fixed cards chosen in the inspector instead of dealing from a deck: five table
 * cards and a pocket pair for each slot. Because it runs in edit mode, Update keeps each card's
 * display string current in the inspector. When a Randomize box is ticked, Update refills that
 * list from a shuffled deck and clears the box again. SerializableCard converts implicitly to and
 * from Card, which lets the inspector lists be handed straight to the table.
 */
namespace GaltaRio.TexasHoldem
{
	using GaltaRio.ToolBox.CardUtils;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	[ExecuteInEditMode]
	public class TestDeckHandler : MonoBehaviour, ITHDeckHandler<TestPlayer>
	{
		[Serializable]
		public class SerializableCard
		{
			public eCardSuit m_suit;
			/// <summary>
			/// Starts at -1 until a value is picked in the inspector.
			/// </summary>
			public eCardValue m_cardValue = (eCardValue)(-1);
			[HideInInspector]
			[SerializeField]
			private string m_strDisplay = string.Empty;

			/// <summary>
			/// Cached pretty text of the card, refreshed only when UpdateDisplay runs.
			/// </summary>
			internal string Display { get { return m_strDisplay; } }


			public void
				UpdateDisplay()
			{
				this.m_strDisplay = ((Card)this).ToStringPretty();
			}


			public static Card[] ConvertArray(SerializableCard[] a_cards)
			{
				var result = new Card[a_cards.Length];
				for (int i = 0; i < a_cards.Length; i++)
				{
					// Each element goes through the implicit SerializableCard-to-Card operator
					// below.
					result[i] = a_cards[i];
				}
				return result;
			}


			/// <summary>
			/// Operator to convert type of 'SerializableCard' to 'Card'
			/// </summary>
			/// <param name="a_card"></param>
			/// <returns></returns>
			public static implicit operator Card(SerializableCard
				a_card)
			{
				return new Card(a_card.m_cardValue, a_card.m_suit);
			}


			/// <summary>
			/// Operator to convert type of 'Card' to 'SerializableCard'
			/// </summary>
			/// <param name="a_Card"></param>
			/// <returns></returns>
			public static implicit operator SerializableCard(Card
				a_Card)
			{
				var result = new SerializableCard();
				result.m_cardValue = a_Card.CardValue;
				result.m_suit = a_Card.CardSuit;
				return result;
			}
		}

		[Serializable]
		public class PocketCards
		{
			public SerializableCard m_card1;
			public SerializableCard m_card2;

			public void UpdateDisplay()
			{
				this.m_card1.UpdateDisplay();
				this.m_card2.UpdateDisplay();
			}


			internal void
				RandomizeCards()
			{
				var deck = new CardDeck();
				deck.Shuffle();

				m_card1 = deck.Draw();
				m_card2 = deck.Draw();
			}
		}

		public bool RandomizeTableCards;
		public bool RandomizePocketCards;

		[SerializeField]
		private List<SerializableCard> m_tableCards;
		/// <summary>
		/// (Index +1) is considered slot id, since slot id starts with 1
		/// </summary>
		[Tooltip("(Index +1) is considered slot id, since slot id starts with 1")]
		[SerializeField]
		private List<PocketCards> m_pocketCards;


		void ITHDeckHandler<TestPlayer>.
			OnNewGameStarted()
		{
		}


		Card[]
			ITHDeckHandler<TestPlayer>.
			DrawTableCards(
				int a_iNumberOfCards,
				EBettingRoundType a_eBettingRound)
		{
			// The round sets where reading starts in the five table cards. A flop of 3 reads
			// indices 0–2, the turn index 3 and the river index 4; any other round type also
			// starts at 0. GetRange throws if the list is shorter than needed.
			int iBaseIndex = 0;
			switch (a_eBettingRound)
			{
				case EBettingRoundType.Turn:
					{
						iBaseIndex = 3;
					}
					break;
				case EBettingRoundType.River:
					{
						iBaseIndex = 4;
					}
					break;
			}

			return SerializableCard.ConvertArray(this.m_tableCards.GetRange(iBaseIndex, a_iNumberOfCards).ToArray());
		}


		Card[]
			ITHDeckHandler<TestPlayer>.
			DrawPocketCards(
				int a_iNumberOfCards,
				TestPlayer a_player,
				int a_iSlotID)
		{
			// Slot IDs start at 1, so slot 1 reads index 0. The requested card count is not used,
			// and the slot's two cards are returned.
			return new Card[]{
				this.m_pocketCards[a_iSlotID -1].m_card1,
				this.m_pocketCards[a_iSlotID -1].m_card2,
			};
		}


		private void
			Update()
		{
			if (m_pocketCards != null)
			{
				foreach (var pocket in m_pocketCards)
				{
					if (RandomizePocketCards)
					{
						pocket.RandomizeCards();
					}

					pocket.UpdateDisplay();
				}

				// Cleared after one pass, so ticking the box randomizes every pocket pair once.
				this.RandomizePocketCards = false;
			}

			if (m_tableCards != null)
			{
				if (RandomizeTableCards)
				{
					// The flag is cleared first, and the list is replaced by five cards drawn from
					// one shuffled deck.
					this.RandomizeTableCards = false;
					var deck = new CardDeck();
					deck.Shuffle();
					m_tableCards.Clear();
					for (int i = 0; i < 5; i++)
					{
						m_tableCards.Add(deck.Draw());
					}
				}

				foreach (var card in m_tableCards)
				{
					card.UpdateDisplay();
				}
			}
		}
	}
}
