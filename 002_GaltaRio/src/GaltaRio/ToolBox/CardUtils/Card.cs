/*
 * Represents a card as an immutable value and suit, converts it to and from a byte index and
 * two-letter text, and compares cards by value and suit.
 */
using System;

namespace GaltaRio.ToolBox.CardUtils
{
	/// <summary>
	/// A playing card. As a byte it is suit * 13 + value; as a string it is the value letter and the
	/// suit letter, e.g. "AS", "TH", "2C".
	/// </summary>
	public class Card
	{
		private const string kValueLetters = "23456789TJQKA";
		private const string kSuitLetters = "SHDC";
		private const string kSuitSymbols = "\u2660\u2665\u2666\u2663";

		private readonly eCardValue m_value;
		private readonly eCardSuit m_suit;

		public Card(eCardValue a_value, eCardSuit a_suit)
		{
			m_value = a_value;
			m_suit = a_suit;
		}

		public eCardValue CardValue { get { return m_value; } }

		public eCardSuit CardSuit { get { return m_suit; } }

		public static Card fromByte(byte a_byte)
		{
			// E.g. 38 gives value 38 % 13 = 12 (ACE) and suit 38 / 13 = 2 (DIAMOND), the card
			// "AD".
			return new Card((eCardValue)(a_byte % 13), (eCardSuit)(a_byte / 13));
		}

		public static Card FromString(string a_card)
		{
			string l_card = a_card.Trim().ToUpperInvariant();
			// "10H" becomes "TH", so a ten can be written either way.
			if (l_card.StartsWith("10"))
			{
				l_card = "T" + l_card.Substring(2);
			}
			int l_value = kValueLetters.IndexOf(l_card[0]);
			int l_suit = kSuitLetters.IndexOf(l_card[l_card.Length - 1]);
			// After this step a non-empty input must be exactly two characters, a known value
			// letter and a known suit letter, or FormatException is thrown.
			if (l_card.Length != 2 || l_value < 0 || l_suit < 0)
			{
				throw new FormatException("Not a card: " + a_card);
			}
			return new Card((eCardValue)l_value, (eCardSuit)l_suit);
		}

		public string ToStringPretty()
		{
			return (m_value == eCardValue.TEN ? "10" : kValueLetters[(int)m_value].ToString()) + kSuitSymbols[(int)m_suit];
		}

		public override string ToString()
		{
			return kValueLetters[(int)m_value].ToString() + kSuitLetters[(int)m_suit];
		}

		public override bool Equals(object a_other)
		{
			Card l_card = a_other as Card;
			return l_card != null && l_card.m_value == m_value && l_card.m_suit == m_suit;
		}

		public override int GetHashCode()
		{
			// The hash is the same number fromByte reads, so equal cards hash equally.
			return (int)m_suit * 13 + (int)m_value;
		}
	}
}
