// Stand-in for the game's own Photon server (part: its link to the player backend). The server asks
// the backend to check session tickets, to load a player's profile and chips, and sends it each
// hand's result. The PlayFab stand-in is plugged in through IPokerBackend; MemoryPokerBackend
// serves when nothing else is plugged in.
using System.Collections.Generic;

namespace GameServerStandIn
{
	public class PokerProfile
	{
		public string Name = string.Empty;
		public string Avatar = string.Empty;
		public string Title = string.Empty;
		public long Chips;
		public int Level = 1;
		public int XPCurrent;
		public int XPNextLevel = 100;
	}

	/// <summary>One human player's outcome of one hand, with progress after it.</summary>
	public class PokerHandReport
	{
		public string TableName;
		public long ChipsDelta;
		public long ChipsAfter;
		public bool Won;
		public long AmountWon;
		public string HandName;
		public string[] BestHandCards = new string[0];
		public int XPGained;
		public int Level;
		public int XPCurrent;
		public int XPNextLevel;
		public string Title;
	}

	public interface IPokerBackend
	{
		bool CheckSessionTicket(string a_userId, string a_sessionTicket);
		/// <summary>Null when the profile cannot be read.</summary>
		PokerProfile LoadProfile(string a_userId);
		/// <summary>A stand-in opponent's profile; its account is made (its name, level and last login) when it has none.</summary>
		PokerProfile LoadBot(string a_userId, string a_name, int a_level);
		void ReportHand(string a_userId, PokerHandReport a_report);
		/// <summary>The player sits down in the room (its other humans become recent opponents), or leaves it (null).</summary>
		void ReportTable(string a_userId, PokerRoom a_room);
	}

	/// <summary>Accounts kept in memory: the default backend until one is plugged in.</summary>
	public class MemoryPokerBackend : IPokerBackend
	{
		private readonly Dictionary<string, string> m_tickets = new Dictionary<string, string>();
		private readonly Dictionary<string, PokerProfile> m_profiles = new Dictionary<string, PokerProfile>();
		public readonly List<KeyValuePair<string, PokerHandReport>> Reports = new List<KeyValuePair<string, PokerHandReport>>();

		public void AddAccount(string a_userId, string a_sessionTicket, string a_name, long a_chips)
		{
			m_tickets[a_userId] = a_sessionTicket;
			m_profiles[a_userId] = new PokerProfile { Name = a_name, Chips = a_chips };
		}

		public bool CheckSessionTicket(string a_userId, string a_sessionTicket)
		{
			string l_ticket;
			return a_userId != null && m_tickets.TryGetValue(a_userId, out l_ticket) && l_ticket == a_sessionTicket;
		}

		public PokerProfile LoadProfile(string a_userId)
		{
			PokerProfile l_profile;
			return m_profiles.TryGetValue(a_userId, out l_profile) ? l_profile : null;
		}

		public PokerProfile LoadBot(string a_userId, string a_name, int a_level)
		{
			if (!m_profiles.ContainsKey(a_userId))
			{
				m_profiles[a_userId] = new PokerProfile { Name = a_name, Level = a_level };
			}
			return m_profiles[a_userId];
		}

		public void ReportTable(string a_userId, PokerRoom a_room)
		{
		}

		public void ReportHand(string a_userId, PokerHandReport a_report)
		{
			PokerProfile l_profile = LoadProfile(a_userId);
			if (l_profile != null)
			{
				l_profile.Chips = a_report.ChipsAfter;
				l_profile.Level = a_report.Level;
				l_profile.XPCurrent = a_report.XPCurrent;
				l_profile.XPNextLevel = a_report.XPNextLevel;
				l_profile.Title = a_report.Title;
			}
			Reports.Add(new KeyValuePair<string, PokerHandReport>(a_userId, a_report));
		}
	}
}
