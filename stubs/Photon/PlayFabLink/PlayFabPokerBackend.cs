// Stand-in for the game's own Photon server (part: its link to the PlayFab stand-in). Session tickets
// are checked against PlayFabBackend, profiles are read from its user data and "CH" chips, and each
// hand's chips, progress and leaderboard statistics are written back to it. Stand-in opponents have
// accounts there too, made when first seated.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using PlayFab;

namespace GameServerStandIn
{
	public class PlayFabPokerBackend : IPokerBackend
	{
		public bool CheckSessionTicket(string a_userId, string a_sessionTicket)
		{
			return a_userId != null && PlayFabBackend.PlayFabIdOfTicket(a_sessionTicket) == a_userId;
		}

		public PokerProfile LoadProfile(string a_userId)
		{
			try
			{
				return new PokerProfile
				{
					Name = PlayFabBackend.GetUserData(a_userId, "nickname") ?? a_userId,
					Avatar = PlayFabBackend.GetUserData(a_userId, "avatar") ?? string.Empty,
					Title = PlayFabBackend.GetUserData(a_userId, "title") ?? string.Empty,
					Chips = PlayFabBackend.GetVirtualCurrency(a_userId, PlayFabBackend.CHIPS),
					Level = Number(a_userId, "level", 0),
					XPCurrent = Number(a_userId, "xp_current", 0),
					XPNextLevel = Number(a_userId, "xp_next_level", 100),
				};
			}
			catch (Exception)
			{
				return null;
			}
		}

		public PokerProfile LoadBot(string a_userId, string a_name, int a_level)
		{
			PlayFabBackend.AddAccount(a_userId, a_name, new Dictionary<string, string> { { "nickname", a_name }, { "last_login", DateTime.UtcNow.ToString() } },
				new Dictionary<string, string> { { "level", a_level.ToString(CultureInfo.InvariantCulture) } });
			return LoadProfile(a_userId);
		}

		private static int Number(string a_userId, string a_key, int a_default)
		{
			int l_value;
			return int.TryParse(PlayFabBackend.GetUserData(a_userId, a_key), NumberStyles.Integer, CultureInfo.InvariantCulture, out l_value) ? l_value : a_default;
		}

		private static int Stat(string a_userId, string a_name)
		{
			return PlayFabBackend.GetStatistic(a_userId, a_name) ?? 0;
		}

		public void ReportHand(string a_userId, PokerHandReport a_report)
		{
			int l_chips = PlayFabBackend.AddChips(a_userId, (int)a_report.ChipsDelta);
			int l_played = Stat(a_userId, "ldrbrd_gamesPlayed") + 1;
			int l_won = Stat(a_userId, "ldrbrd_gamesWon") + (a_report.Won ? 1 : 0);
			int l_biggestWin = Math.Max(Stat(a_userId, "ldrbrd_biggestWin"), a_report.Won ? (int)a_report.AmountWon : 0);
			int l_biggestLoss = Math.Max(Stat(a_userId, "ldrbrd_biggestLoss"), a_report.ChipsDelta < 0 ? (int)-a_report.ChipsDelta : 0);
			PlayFabBackend.UpdateStatistics(a_userId, new Dictionary<string, int>
			{
				{ "ldrbrd_gamesPlayed", l_played },
				{ "ldrbrd_gamesWon", l_won },
				{ "ldrbrd_gamesLost", Stat(a_userId, "ldrbrd_gamesLost") + (a_report.Won ? 0 : 1) },
				{ "ldrbrd_chips", l_chips },
				{ "ldrbrd_biggestWin", l_biggestWin },
				{ "ldrbrd_biggestLoss", l_biggestLoss },
				{ "ldrbrd_maxLevel", Math.Max(Stat(a_userId, "ldrbrd_maxLevel"), a_report.Level) },
			});
			var l_data = new Dictionary<string, string>
			{
				{ "games_played", l_played.ToString(CultureInfo.InvariantCulture) },
				{ "games_won", l_won.ToString(CultureInfo.InvariantCulture) },
				{ "biggest_win", l_biggestWin.ToString(CultureInfo.InvariantCulture) },
				{ "biggest_loss", l_biggestLoss.ToString(CultureInfo.InvariantCulture) },
				{ "level", a_report.Level.ToString(CultureInfo.InvariantCulture) },
				{ "title", a_report.Title ?? string.Empty },
				{ "xp_current", a_report.XPCurrent.ToString(CultureInfo.InvariantCulture) },
				{ "xp_next_level", a_report.XPNextLevel.ToString(CultureInfo.InvariantCulture) },
				{ "xp_total", (Number(a_userId, "xp_total", 0) + a_report.XPGained).ToString(CultureInfo.InvariantCulture) },
			};
			if (a_report.Won && a_report.BestHandCards.Length == 5)
			{
				l_data["best_hand"] = string.Join(",", a_report.BestHandCards);
			}
			PlayFabBackend.UpdateReadOnlyData(a_userId, l_data);
		}

		/// <summary>The player's table as the client reads it (table_name; table_props: mode,speed,min,max buy-in,blinds),
		/// and each other human there added to the recent opponents of both.</summary>
		public void ReportTable(string a_userId, PokerRoom a_room)
		{
			if (LoadProfile(a_userId) == null)
			{
				return;
			}
			PlayFabBackend.UpdateReadOnlyData(a_userId, new Dictionary<string, string>
			{
				{ "table_name", a_room == null ? null : a_room.Name },
				{ "table_props", a_room == null ? null : string.Join(",", a_room.Type == Photon.PokerParty.Data.GameType.HoldEm ? "Holdem" : a_room.Type.ToString(), a_room.Timer,
					a_room.Properties["bmin"] ?? 0, a_room.MaxBuyIn, a_room.SmallBlind, a_room.BigBlind) },
			});
			foreach (TablePlayer l_other in a_room == null ? new TablePlayer[0] : a_room.Humans)
			{
				if (l_other.UserId != a_userId && LoadProfile(l_other.UserId) != null)
				{
					AddRecentOpponent(a_userId, l_other.UserId);
					AddRecentOpponent(l_other.UserId, a_userId);
				}
			}
		}

		private static void AddRecentOpponent(string a_userId, string a_opponentId)
		{
			var l_ids = new List<string>((PlayFabBackend.GetUserData(a_userId, "recent_opponents") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries));
			l_ids.Remove(a_opponentId);
			l_ids.Insert(0, a_opponentId);
			PlayFabBackend.UpdateReadOnlyData(a_userId, new Dictionary<string, string> { { "recent_opponents", string.Join(",", l_ids.Take(20)) } });
		}

		/// <summary>
		/// Starts the game server as the data describes it: its address is the title data's server_ip,
		/// app id and version come from gameconfig.json, and the standing HOLDEM tables from
		/// holdem_tables.csv for the cities of config_gameplay.
		/// </summary>
		public static GameServer StartServer(GameServerSettings a_settings = null)
		{
			string l_data = PlayFabBackend.DataDirectory;
			GameServerSettings l_settings = a_settings ?? new GameServerSettings();
			JObject l_title = JObject.Parse(File.ReadAllText(Path.Combine(l_data, "playfab", "title_data.json")));
			l_settings.Address = (string)l_title["server_ip"];
			JObject l_config = JObject.Parse(File.ReadAllText(Path.Combine(l_data, "content", "gameconfig.json")));
			l_settings.AppId = (string)l_config["appID"] ?? string.Empty;
			l_settings.MinAppVersion = (string)l_config["appVersion"] ?? string.Empty;
			// The tournament tables of the game config: entry fee, first, second and third prize, one table after another.
			long[] l_tournaments = ((string)l_config.SelectToken("tableDataConfig.m_GameModeTableData[?(@.m_GameMode == 'tournament_v3')].m_Tables") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToArray();
			for (int i = 0; i + 1 < l_tournaments.Length; i += 4) l_settings.TournamentFirstPrizes[l_tournaments[i]] = l_tournaments[i + 1];
			JToken l_cities = l_title["config_gameplay"];
			List<int> l_cityIds = GameServerSettings.CityIdsFromConfigGameplay(l_cities.Type == JTokenType.String ? (string)l_cities : l_cities.ToString());
			l_settings.HoldemTables = GameServerSettings.ReadHoldemTables(Path.Combine(l_data, "holdem_tables.csv"), l_cityIds);
			return GameServer.Start(l_settings, new PlayFabPokerBackend());
		}
	}
}
