// Part of the content server stand-in: the bonus login. The POSTed form (game_id, session_ticket) names the player
// through the session ticket; the reply gives the daily bonus, whose streak grows on consecutive days and starts again
// at 1 after a missed day (amounts: dailyBonuses of gameconfig.json, the last one for longer streaks), once per player
// the first Facebook login bonus and the rating bonus (once the player has rated: "hasRated" in the user data), and the
// referral bonuses of referralBonusAmount: once to a referred player, and to the sharer for each player referred since.
// Each player's state is kept in a file of its own. Players, their sign-in, user data and chips are the PlayFab
// stand-in's, referrals the Branch stand-in's (the hooks below can be pointed elsewhere).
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
		public const long RatingBonus = 5000;

		private readonly string m_gameConfigFile;
		private readonly string m_stateDir;

		public BonusLogin(string a_gameConfigFile, string a_stateDir)
		{
			m_gameConfigFile = a_gameConfigFile;
			m_stateDir = a_stateDir;
			PlayerOfTicket = PlayFab.PlayFabBackend.PlayFabIdOfTicket;
			IsFacebookPlayer = PlayFab.PlayFabBackend.IsFacebookAccount;
			GrantChips = (a_player, a_amount) => PlayFab.PlayFabBackend.AddChips(a_player, (int)a_amount);
			HasRated = a_player => !string.IsNullOrEmpty(PlayFab.PlayFabBackend.GetUserData(a_player, "hasRated"));
			Referrals = Branch.Referrals;
		}

		/// <summary>Session ticket to player id, null when the ticket is not valid.</summary>
		public Func<string, string> PlayerOfTicket { get; set; }
		/// <summary>Whether the player signs in with Facebook.</summary>
		public Func<string, bool> IsFacebookPlayer { get; set; }
		/// <summary>Credits the chips the bonuses give to the player.</summary>
		public Action<string, long> GrantChips { get; set; }
		/// <summary>Whether the player has rated the game.</summary>
		public Func<string, bool> HasRated { get; set; }
		/// <summary>The referred players, each with the player who shared the link.</summary>
		public Func<IDictionary<string, string>> Referrals { get; set; }
		public Func<DateTime> UtcNow { get; set; } = () => DateTime.UtcNow;

		private class PlayerState
		{
			public DateTime? LastDailyBonus;
			public int Streak;
			public bool FacebookBonusGiven;
			public bool RatingBonusGiven;
			public bool ReferredBonusGiven;
			public int ReferralsCredited;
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
				var config = JObject.Parse(File.ReadAllText(m_gameConfigFile));
				DateTime today = UtcNow().Date;
				if (state.LastDailyBonus != today)
				{
					state.Streak = state.LastDailyBonus == today.AddDays(-1) ? state.Streak + 1 : 1;
					state.LastDailyBonus = today;
					long[] amounts = config["dailyBonuses"].ToObject<long[]>();
					bonus["daily"] = new JObject { ["amount"] = amounts[Math.Min(state.Streak, amounts.Length) - 1], ["streak"] = state.Streak };
				}
				if (!state.FacebookBonusGiven && IsFacebookPlayer != null && IsFacebookPlayer(player))
				{
					state.FacebookBonusGiven = true;
					bonus["fb_login"] = new JObject { ["amount"] = FacebookLoginBonus };
				}
				if (!state.RatingBonusGiven && HasRated != null && HasRated(player))
				{
					state.RatingBonusGiven = true;
					bonus["rate_us"] = new JObject { ["amount"] = RatingBonus };
				}
				var referrals = Referrals != null ? Referrals() : new Dictionary<string, string>();
				long referralBonus = (long)config["referralBonusAmount"];
				var referral = new JObject();
				if (!state.ReferredBonusGiven && referrals.ContainsKey(player))
				{
					state.ReferredBonusGiven = true;
					referral["referred"] = referralBonus;
				}
				int referred = referrals.Values.Count(r => r == player);
				if (referred > state.ReferralsCredited)
				{
					referral["referrer"] = (referred - state.ReferralsCredited) * referralBonus;
					state.ReferralsCredited = referred;
				}
				if (referral.Count > 0) bonus["referrals"] = referral;
				Directory.CreateDirectory(m_stateDir);
				File.WriteAllText(file, JsonConvert.SerializeObject(state));
			}
			long total = bonus.Properties().Sum(p => p.Name == "referrals" ? p.Value.Children<JProperty>().Sum(r => (long)r.Value) : (long)p.Value["amount"]);
			if (total > 0 && GrantChips != null) GrantChips(player, total);
			return new JObject { ["status"] = "ok", ["status_desc"] = "ok", ["player_id"] = player, ["bonus"] = bonus }.ToString(Formatting.None);
		}

		private static string Error(string a_description)
		{
			return new JObject { ["status"] = "error", ["status_desc"] = a_description }.ToString(Formatting.None);
		}
	}
}
