// Stand-in for the game's own Photon server (part: one actor of a room, human or stand-in opponent,
// as the project's THTable sees it).
using System;
using ExitGames.Client.Photon;
using GaltaRio.ToolBox.CardUtils;

namespace GameServerStandIn
{
	public class TablePlayer
	{
		public const string kBotPrefix = "POKER-BOT";

		public int Actor;
		public string UserId;
		public string Name = string.Empty;
		public string Avatar = string.Empty;
		public string Title = string.Empty;
		public int Level = 1;
		public int XPCurrent;
		public int XPNextLevel = 100;
		/// <summary>Null for a stand-in opponent.</summary>
		public ServerConnection Connection;

		/// <summary>Chips on the table; Wallet is all the player's chips, the table ones included.</summary>
		public long Balance;
		public long Wallet;
		public long HandStartBalance;
		public long BuyInAmount;
		public bool AutoBuyIn;
		public bool BoughtIn;

		/// <summary>Seat id (the engine's slot id), 0 before seating; Seated once the engine holds the player.</summary>
		public int Seat;
		public bool Seated;
		/// <summary>Left or kicked: out of the room, still held by the engine until it drops the player.</summary>
		public bool Gone;
		public bool InHand;
		public int IdleTurns;
		public Card[] Pocket;

		public Action<TablePlayer, long> PendingAction;
		public long PendingCall;

		public bool IsBot { get { return Connection == null; } }

		public override string ToString()
		{
			return Name + " (" + UserId + ")";
		}
	}
}
