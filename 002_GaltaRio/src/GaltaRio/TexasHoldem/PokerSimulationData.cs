/*
 * Holds serialized setup for a simulated poker session on top of the TestDeckHandler base: the
 * players to seat and a list of actions, each with a delay and an amount.
 */
using UnityEngine;
using System.Collections.Generic;
using GaltaRio.ToolBox.Framework;

namespace GaltaRio.TexasHoldem
{
	public class PokerSimulationData : TestDeckHandler
	{
		[SerializeField]
		public List<PlayerEntry> m_players;
		[SerializeField]
		List<PlayerAction> m_playerActions;

		List<PlayerAction> m_executableActions;

		/// <summary>
		/// Built from m_playerActions on first read, so changes to this list leave the serialized
		/// list as it was.
		/// </summary>
		public List<PlayerAction> ExecutionList
		{
			get
			{
				if (m_executableActions == null)
				{
					m_executableActions = new List<PlayerAction>(m_playerActions);
				}
				return m_executableActions;
			}
		}
	}

	[System.Serializable]
	public class PlayerAction
	{
		public float delay;
		public int amount;
	}

	[System.Serializable]
	public class PlayerEntry
	{
		public int PlayerIndex;
		public int BuyInAmount;
		public int PreferredSlot;
	}
}
