// Part of the content server stand-in: the bonus login. The POSTed form (game_id, session_ticket) names the player
// through the session ticket; the reply gives the daily bonus, whose streak grows on consecutive days and starts again
// at 1 after a missed day (amounts: dailyBonuses of gameconfig.json, the last one for longer streaks), and once per
// player the first Facebook login bonus. Each player's state is kept in a file of its own. Players, their sign-in and
// their chips are the PlayFab stand-in's (the hooks below can be pointed elsewhere).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ContentServer
{
	public class BonusLogin
	{
		public const long FacebookLoginBonus = 10000;

		private readonly string m_gameConfigFile;
		private readonly string m_stateDir;

		public BonusLogin(string a_gameConfigFile, string a_stateDir)
		{
			m_gameConfigFile = a_gameConfigFile;
			m_stateDir = a_stateDir;
			PlayerOfTicket = PlayFab.PlayFabBackend.PlayFabIdOfTicket;
			IsFacebookPlayer = PlayFab.PlayFabBackend.IsFacebookAccount;
			GrantChips = (a_player, a_amount) => PlayFab.PlayFabBackend.AddChips(a_player, (int)a_amount);
		}

		/// <summary>Session ticket to player id, null when the ticket is not valid.</summary>
		public Func<string, string> PlayerOfTicket { get; set; }
		/// <summary>Whether the player signs in with Facebook.</summary>
		public Func<string, bool> IsFacebookPlayer { get; set; }
		/// <summary>Credits the chips the bonuses give to the player.</summary>
		public Action<string, long> GrantChips { get; set; }
		public Func<DateTime> UtcNow { get; set; } = () => DateTime.UtcNow;

		private class PlayerState
		{
			public DateTime? LastDailyBonus;
			public int Streak;
			public bool FacebookBonusGiven;
		}

		public string Answer(string a_form)
		{
			var fields = a_form.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split('=', 2))
				.ToDictionary(f => WebUtility.UrlDecode(f[0]), f => f.Length > 1 ? WebUtility.UrlDecode(f[1]) : string.Empty);
			fields.TryGetValue("game_id", out string gameId);
			fields.TryGetValue("session_ticket", out string ticket);
			if (string.IsNullOrEmpty(gameId)) return Error("game_id missing");
			string player = string.IsNullOrEmpty(ticket) || PlayerOfTicket == null ? null : PlayerOfTicket(ticket);
			if (player == null) return Error("invalid session ticket");

			var bonus = new JObject();
			lock (this)
			{
				string file = Path.Combine(m_stateDir, string.Concat(player.Split(Path.GetInvalidFileNameChars())) + ".json");
				var state = File.Exists(file) ? JsonConvert.DeserializeObject<PlayerState>(File.ReadAllText(file)) : new PlayerState();
				DateTime today = UtcNow().Date;
				if (state.LastDailyBonus != today)
				{
					state.Streak = state.LastDailyBonus == today.AddDays(-1) ? state.Streak + 1 : 1;
					state.LastDailyBonus = today;
					long[] amounts = JObject.Parse(File.ReadAllText(m_gameConfigFile))["dailyBonuses"].ToObject<long[]>();
					bonus["daily"] = new JObject { ["amount"] = amounts[Math.Min(state.Streak, amounts.Length) - 1], ["streak"] = state.Streak };
				}
				if (!state.FacebookBonusGiven && IsFacebookPlayer != null && IsFacebookPlayer(player))
				{
					state.FacebookBonusGiven = true;
					bonus["fb_login"] = new JObject { ["amount"] = FacebookLoginBonus };
				}
				Directory.CreateDirectory(m_stateDir);
				File.WriteAllText(file, JsonConvert.SerializeObject(state));
			}
			long total = bonus.Properties().Sum(p => (long)p.Value["amount"]);
			if (total > 0 && GrantChips != null) GrantChips(player, total);
			return new JObject { ["status"] = "ok", ["status_desc"] = "ok", ["player_id"] = player, ["bonus"] = bonus }.ToString(Formatting.None);
		}

		private static string Error(string a_description)
		{
			return new JObject { ["status"] = "error", ["status_desc"] = a_description }.ToString(Formatting.None);
		}
	}
}
