// Stand-in for the game's own Photon server (part: its settings and the standing HOLDEM tables read
// from 002_GaltaRio/data/holdem_tables.csv for the cities of the title data's config_gameplay).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Linq;
using Photon.PokerParty.Data;

namespace GameServerStandIn
{
	public class GameServerSettings
	{
		/// <summary>The address clients are given (the title data's server_ip).</summary>
		public string Address = "127.0.0.1:5055";
		/// <summary>Empty: any app id; else clients must send this one (the game's bundle id).</summary>
		public string AppId = string.Empty;
		/// <summary>Empty: any version; else clients older than this are refused.</summary>
		public string MinAppVersion = string.Empty;
		/// <summary>Game seconds per real second.</summary>
		public double TimeScale = 1.0;
		public float TurnTimeSlow = 20f;
		public float TurnTimeNormal = 15f;
		public float TurnTimeFast = 10f;
		/// <summary>Pause between hands, and the time given to each deal.</summary>
		public float NewGameDelay = 3f;
		public float CardDealDelay = 1f;
		/// <summary>How long a stand-in opponent thinks.</summary>
		public float BotThinkTime = 1f;
		/// <summary>Missed turns in a row after which a player is kicked for inactivity.</summary>
		public int IdleTurnsBeforeKick = 2;
		/// <summary>Chips a stand-in opponent sits down with, in big blinds.</summary>
		public int BotBuyInBigBlinds = 100;
		/// <summary>Standing HOLDEM tables, one per row of the data file whose city is one of these.</summary>
		public List<HoldemTableRow> HoldemTables = new List<HoldemTableRow>();
		/// <summary>The stakes of a private table created without any (the blinds and buy-ins of the first quick-play table).</summary>
		public HoldemTableRow PrivateTableStakes = new HoldemTableRow { SmallBlind = 50, BigBlind = 100, MinBuyIn = 1000, MaxBuyIn = 10000 };
		/// <summary>A tournament's first prize by its entry fee.</summary>
		public Dictionary<long, long> TournamentFirstPrizes = new Dictionary<long, long>();

		public float TurnTime(TimerType a_timer)
		{
			return a_timer == TimerType.Slow ? TurnTimeSlow : a_timer == TimerType.Fast ? TurnTimeFast : TurnTimeNormal;
		}

		/// <summary>City ids from the title data's config_gameplay ({"cities":[{"id":..},..]}).</summary>
		public static List<int> CityIdsFromConfigGameplay(string a_configGameplayJson)
		{
			var l_ids = new List<int>();
			foreach (JToken l_city in JObject.Parse(a_configGameplayJson)["cities"])
			{
				l_ids.Add((int)l_city["id"]);
			}
			return l_ids;
		}

		/// <summary>Reads holdem_tables.csv (header line, then city,seats,speed,small_blind,big_blind,min_buyin,max_buyin).</summary>
		public static List<HoldemTableRow> ReadHoldemTables(string a_csvPath, ICollection<int> a_cityIds)
		{
			var l_rows = new List<HoldemTableRow>();
			string[] l_lines = File.ReadAllLines(a_csvPath);
			for (int i = 1; i < l_lines.Length; i++)
			{
				string[] l_cells = l_lines[i].Split(',');
				if (l_cells.Length < 7)
				{
					continue;
				}
				var l_row = new HoldemTableRow
				{
					City = int.Parse(l_cells[0], CultureInfo.InvariantCulture),
					Seats = byte.Parse(l_cells[1], CultureInfo.InvariantCulture),
					Speed = (TimerType)Enum.Parse(typeof(TimerType), l_cells[2].Trim(), true),
					SmallBlind = int.Parse(l_cells[3], CultureInfo.InvariantCulture),
					BigBlind = int.Parse(l_cells[4], CultureInfo.InvariantCulture),
					MinBuyIn = long.Parse(l_cells[5], CultureInfo.InvariantCulture),
					MaxBuyIn = long.Parse(l_cells[6], CultureInfo.InvariantCulture),
				};
				if (a_cityIds == null || a_cityIds.Contains(l_row.City))
				{
					l_rows.Add(l_row);
				}
			}
			return l_rows;
		}
	}

	public class HoldemTableRow
	{
		public int City;
		public byte Seats;
		public TimerType Speed;
		public int SmallBlind;
		public int BigBlind;
		public long MinBuyIn;
		public long MaxBuyIn;
	}
}
