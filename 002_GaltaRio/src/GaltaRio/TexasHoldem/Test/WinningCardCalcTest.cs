/*
 * Compares two five-card poker hands in an immediate-mode GUI. Each hand can be randomised from a
 * freshly seeded deck, or read back from card arrays that can be edited in the Inspector. After a
 * randomise, a dirty flag makes the end of the same OnGUI pass copy the drawn cards into those
 * arrays. Each hand shows its cards, hand type and normalized strength. Once both hands hold
 * cards, the GetWinningCardCount result is shown as well.
 */
using System;
using System.Linq;
using GaltaRio.ToolBox.CardUtils;
using static GaltaRio.ToolBox.PokerUtils.Poker;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace GaltaRio.TexasHoldem.Test
{
    public class WinningCardCalcTest : MonoBehaviour
    {
        [SerializeField]
        private TestDeckHandler.SerializableCard[] m_hand1;

        [SerializeField]
        private TestDeckHandler.SerializableCard[] m_hand2;

        /// <summary>
        /// Passed by ref to RenderHand and RandomizeCards, so their assignments reach these fields.
        /// </summary>
        private PokerHand m_pokerHand1;

        private PokerHand m_pokerHand2;

        void OnGUI()
        {
            GUILayout.BeginHorizontal();
            {
                RenderHand(ref m_pokerHand1);
                RenderHand(ref m_pokerHand2);
            }
            GUILayout.EndHorizontal();

            // A hand has no cards until it is randomised or read back, so the comparison label
            // stays hidden until both hands are set.
            if (m_pokerHand1.Cards != null && m_pokerHand2.Cards != null)
            {
                GUILayout.Label("Winning Cards: " + m_pokerHand1.GetWinningCardCount(m_pokerHand2));
            }

            if (GUILayout.Button("RandomizeBoth"))
            {
                RandomizeCards(ref m_pokerHand1);
                RandomizeCards(ref m_pokerHand2);
            }

            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Read back from hand1"))
                {
                    // m_hand1 must hold at least five entries or the indexing throws. The new
                    // array replaces Cards, and CalculateHandType then recomputes the type from
                    // it.
                    m_pokerHand1.Cards = new Card[5];
                    for (int i = 0; i < 5; i++)
                    {
                        //explicit cast back to Card from SerializableCard
                        m_pokerHand1.Cards[i] = (Card)m_hand1[i];
                    }
                    m_pokerHand1.CalculateHandType();
                }
                if (GUILayout.Button("Read back from hand2"))
                {
                    m_pokerHand2.Cards = new Card[5];
                    for (int i = 0; i < 5; i++)
                    {
                        //explicit cast back to Card from SerializableCard
                        m_pokerHand2.Cards[i] = (Card)m_hand2[i];
                    }
                    m_pokerHand2.CalculateHandType();
                }
            }
            GUILayout.EndHorizontal();

            // The flag is cleared even when the sync returns early. So if one hand is randomised
            // while the other is still empty, the Inspector arrays are not updated on a later
            // pass.
            if (CardsChanged)
            {
                CardsChanged = false;
                SetPokerHandToLocalCards();
            }
        }

        private void SetPokerHandToLocalCards()
        {
            if (m_pokerHand1.Cards == null || m_pokerHand2.Cards == null)
                return;

            if (m_pokerHand1.Cards.Length != 5 || m_pokerHand2.Cards.Length != 5) return;

            // An array of the wrong length is replaced with five empty slots, which the loop below
            // fills.
            if (m_hand1.Length != 5) m_hand1 = new TestDeckHandler.SerializableCard[5];
            if (m_hand2.Length != 5) m_hand2 = new TestDeckHandler.SerializableCard[5];

            for (int i = 0; i < 5; i++)
            {
                //explicit cast to SerializableCard from Card
                m_hand1[i] = (TestDeckHandler.SerializableCard)m_pokerHand1.Cards[i];
                m_hand2[i] = (TestDeckHandler.SerializableCard)m_pokerHand2.Cards[i];
            }
        }

        /// <summary>
        /// Draws one hand as a column: a boxed row of cards, labels for type and strength, and a
        /// Randomize button that rewrites the hand through the ref.
        /// </summary>
        private void RenderHand(ref PokerHand a_hand)
        {
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal(GUI.skin.box);
            {
                GUILayout.Label("Cards: ");
                if (a_hand.Cards != null)
                    for (int j = 0; j < a_hand.Cards.Length; j++)
                    {
                        RenderCard(a_hand.Cards[j]);
                    }
            }
            GUILayout.EndHorizontal();
            GUILayout.Label("Hand Type: " + a_hand.HandType);
            GUILayout.Label("Hand Strength: " + a_hand.GetNormalizedStrength());
            if (GUILayout.Button("Randomize"))
            {
                RandomizeCards(ref a_hand);
            }
            GUILayout.EndVertical();
        }

        private void RenderCard(Card card)
        {
            GUILayout.Label(card.ToStringPretty(), GUI.skin.button, GUILayout.Width(40));
        }

        /// <summary>
        /// Rebuilds both hands from the Inspector arrays through PokerHand.Create, instead of
        /// setting Cards and calling CalculateHandType.
        /// </summary>
        private void ReCalculateCard()
        {
            var hand1 = new Card[5];
            for (int i = 0; i < 5; i++)
            {
                hand1[i] = (Card)m_hand1[i];
            }
            var hand2 = new Card[5];
            for (int i = 0; i < 5; i++)
            {
                hand2[i] = (Card)m_hand2[i];
            }

            m_pokerHand1 = PokerHand.Create(hand1);
            m_pokerHand2 = PokerHand.Create(hand2);
        }

        private void RandomizeCards(ref PokerHand a_hand)
        {
            // The seed is the current millisecond plus a random value below it. For example, at
            // 400 ms, Range(0, 400) adds 0 to 399, giving 400 to 799.
            var seed = DateTime.Now.Millisecond;
            seed += UnityEngine.Random.Range(0, seed);
            var deck = new CardDeck(seed, true);
            // CalculateHandType must follow the draw so that HandType matches the new cards.
            a_hand.Cards = deck.Draw(5);
            a_hand.CalculateHandType();
            CardsChanged = true;
        }

        public bool CardsChanged { get; set; }
    }
}
