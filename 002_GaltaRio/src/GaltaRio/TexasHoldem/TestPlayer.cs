/*
 * Holds a test player's name, buy-in, preferred slot and per-turn UI state. BalanceAmount reads
 * and writes the buy-in field itself, truncating long to int, so the balance and the shown buy-in
 * are one value.
 */
namespace GaltaRio.TexasHoldem
{
	using GaltaRio.ToolBox.CardUtils;
	using System;

	[Serializable]
	class
		TestPlayer
	{
		public string m_name = string.Empty;
		public int m_buyInAmount;
		public int PreferredSlot;

		internal long BalanceAmount
		{
			get
			{
				return m_buyInAmount;
			}
			set
			{
				m_buyInAmount = (int)value;
			}
		}

		public Action<TestPlayer, long
	> ActionCallback {
			get;
			set;
		}


		public long AmountToCall
		{
			get;
			set;
		}

		public bool IsFolded
		{
			get;
			set;
		}

		public int ActAmount;

		public override string ToString()
		{
			return m_name;
		}
	}
}
