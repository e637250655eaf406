// Stands in for the PlayFab service itself, in process: accounts signed in by custom id, Android device id or Facebook
// token (the Facebook stand-in says whose token it is), session tickets, user data and read-only data with permissions,
// display names, statistics and the leaderboards ranked from them, Facebook friends, title data and catalogues read from
// 002_GaltaRio/data/playfab (GALTARIO_DATA moves the data folder), virtual currencies. The state lives in a JSON file
// (GALTARIO_PLAYFAB_STATE, or StateFile) so it survives a restart. The public members are the server-side API the
// game-server stand-in calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
	public static class PlayFabBackend
	{
		public const string CHIPS = "CH";

		private class Account
		{
			public string PlayFabId;
			public string CustomId;
			public string AndroidDeviceId;
			public string FacebookId;
			public string DisplayName;
			public DateTime Created;
			public DateTime? LastLogin;
			public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
			public uint DataVersion;
			public Dictionary<string, UserDataRecord> ReadOnlyData = new Dictionary<string, UserDataRecord>();
			public uint ReadOnlyDataVersion;
			public Dictionary<string, int> Statistics = new Dictionary<string, int>();
			public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>();
		}

		private class State
		{
			public List<Account> Accounts = new List<Account>();
			public Dictionary<string, string> Sessions = new Dictionary<string, string>();
		}

		/// <summary>A refused call: carries the error the client's error callback receives.</summary>
		internal class Refusal : Exception
		{
			public readonly PlayFabError Error;
			public Refusal(PlayFabErrorCode a_code, string a_message) : base(a_message) { Error = new PlayFabError(a_code, a_message); }
		}

		private static readonly object s_lock = new object();
		private static readonly Random s_random = new Random();
		private static State s_state;
		private static string s_stateFile;
		private static string s_dataDirectory;

		public static string StateFile
		{
			get
			{
				if (s_stateFile != null)
					return s_stateFile;
				string path = Environment.GetEnvironmentVariable("GALTARIO_PLAYFAB_STATE");
				return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GaltaRio", "playfab_state.json") : path;
			}
			set
			{
				lock (s_lock)
				{
					s_stateFile = value;
					s_state = null;
				}
			}
		}

		public static string DataDirectory
		{
			get
			{
				if (s_dataDirectory != null)
					return s_dataDirectory;
				string dir = Environment.GetEnvironmentVariable("GALTARIO_DATA");
				return !string.IsNullOrEmpty(dir) ? dir : Path.Combine(UnityEngine.EngineLoop.RepositoryRoot ?? Environment.CurrentDirectory, "002_GaltaRio", "data");
			}
			set { s_dataDirectory = value; }
		}

		#region server API (for the game-server stand-in)
		/// <summary>The player a session ticket belongs to, or null for a ticket this backend never issued.</summary>
		public static string PlayFabIdOfTicket(string a_ticket)
		{
			lock (s_lock)
			{
				string id;
				return a_ticket != null && Load().Sessions.TryGetValue(a_ticket, out id) ? id : null;
			}
		}

		/// <summary>Makes the account of one of the game server's own players (a stand-in opponent) under its id, as a first login would, with public
		/// user data and read-only data, when there is none.</summary>
		public static void AddAccount(string a_playFabId, string a_displayName, IDictionary<string, string> a_data, IDictionary<string, string> a_readOnlyData)
		{
			lock (s_lock)
			{
				if (Load().Accounts.Exists(a => a.PlayFabId == a_playFabId))
					return;
				Account account = new Account() { PlayFabId = a_playFabId, DisplayName = a_displayName, Created = DateTime.UtcNow, VirtualCurrency = StartingCurrency() };
				account.LastLogin = account.Created;
				Write(account.Data, a_data, UserDataPermission.Public);
				Write(account.ReadOnlyData, a_readOnlyData, UserDataPermission.Public);
				Load().Accounts.Add(account);
				Save();
			}
		}

		/// <summary>A file that another stand-in keeps beside this state.</summary>
		public static string BesideState(string a_name)
		{
			return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(StateFile)), a_name);
		}

		public static bool IsFacebookAccount(string a_playFabId)
		{
			lock (s_lock)
				return Player(a_playFabId).FacebookId != null;
		}

		public static int AddChips(string a_playFabId, int a_amount)
		{
			return AddVirtualCurrency(a_playFabId, CHIPS, a_amount);
		}

		/// <summary>Adds (or with a negative amount, takes) currency; returns the new balance.</summary>
		public static int AddVirtualCurrency(string a_playFabId, string a_code, int a_amount)
		{
			lock (s_lock)
			{
				Account account = Player(a_playFabId);
				int balance;
				account.VirtualCurrency.TryGetValue(a_code, out balance);
				// No cap is applied to the balance here, while PlayFab keeps virtual currency
				// balances within Int32 and discards any increase beyond that maximum.
				account.VirtualCurrency[a_code] = balance + a_amount;
				Save();
				return balance + a_amount;
			}
		}

		public static int GetVirtualCurrency(string a_playFabId, string a_code)
		{
			lock (s_lock)
			{
				int balance;
				Player(a_playFabId).VirtualCurrency.TryGetValue(a_code, out balance);
				return balance;
			}
		}

		public static void UpdateStatistics(string a_playFabId, IDictionary<string, int> a_statistics)
		{
			lock (s_lock)
			{
				Account account = Player(a_playFabId);
				// Each value simply replaces the stored one. PlayFab statistics also have versions
				// and an aggregation method per statistic, such as keeping the maximum or the sum,
				// and none of that is kept here.
				foreach (KeyValuePair<string, int> stat in a_statistics)
					account.Statistics[stat.Key] = stat.Value;
				Save();
			}
		}

		public static int? GetStatistic(string a_playFabId, string a_name)
		{
			lock (s_lock)
			{
				int value;
				return Player(a_playFabId).Statistics.TryGetValue(a_name, out value) ? value : (int?)null;
			}
		}

		/// <summary>Read-only data is written by the server only; it is public, so other players can read it.</summary>
		public static void UpdateReadOnlyData(string a_playFabId, IDictionary<string, string> a_data)
		{
			lock (s_lock)
			{
				Account account = Player(a_playFabId);
				// PlayFab's server call takes a permission for the keys it writes and defaults to
				// private. No permission can be passed here, so every read-only key is public.
				Write(account.ReadOnlyData, a_data, UserDataPermission.Public);
				account.ReadOnlyDataVersion++;
				Save();
			}
		}

		/// <summary>A player's user data value (read-only data when there is no user data of that key), or null.</summary>
		public static string GetUserData(string a_playFabId, string a_key)
		{
			lock (s_lock)
			{
				Account account = Player(a_playFabId);
				UserDataRecord record;
				if (account.Data.TryGetValue(a_key, out record) || account.ReadOnlyData.TryGetValue(a_key, out record))
					return record.Value;
				return null;
			}
		}
		#endregion

		#region client calls (PlayFabClientAPI)
		internal static LoginResult LoginWithCustomID(LoginWithCustomIDRequest a_request)
		{
			string id = a_request.CustomId;
			if (string.IsNullOrEmpty(id))
				throw new Refusal(PlayFabErrorCode.InvalidParams, "CustomId is required");
			return Login(a => a.CustomId == id, a => a.CustomId = id, a_request.CreateAccount == true);
		}

		internal static LoginResult LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest a_request)
		{
			string id = a_request.AndroidDeviceId;
			if (string.IsNullOrEmpty(id))
				throw new Refusal(PlayFabErrorCode.InvalidParams, "AndroidDeviceId is required");
			return Login(a => a.AndroidDeviceId == id, a => a.AndroidDeviceId = id, a_request.CreateAccount == true);
		}

		internal static LoginResult LoginWithFacebook(LoginWithFacebookRequest a_request)
		{
			string id = FacebookUsers.UserIdOfToken(a_request.AccessToken);
			if (id == null)
				throw new Refusal(PlayFabErrorCode.InvalidFacebookToken, "Facebook did not accept the access token");
			return Login(a => a.FacebookId == id, a => a.FacebookId = id, a_request.CreateAccount == true);
		}

		internal static GetUserCombinedInfoResult GetUserCombinedInfo(string a_ticket, GetUserCombinedInfoRequest a_request)
		{
			lock (s_lock)
			{
				Account me = Authenticated(a_ticket);
				Account target = Target(me, a_request.PlayFabId);
				bool own = target == me;
				GetUserCombinedInfoResult result = new GetUserCombinedInfoResult() { PlayFabId = target.PlayFabId };
				if (a_request.GetAccountInfo)
				{
					result.AccountInfo = new UserAccountInfo()
					{
						PlayFabId = target.PlayFabId,
						Created = target.Created,
						TitleInfo = new UserTitleInfo() { DisplayName = target.DisplayName, Created = target.Created, FirstLogin = target.Created, LastLogin = target.LastLogin, isBanned = false },
						FacebookInfo = FacebookInfo(target.FacebookId)
					};
				}
				if (a_request.GetInventory)
					result.Inventory = new List<ItemInstance>();
				if (a_request.GetVirtualCurrency)
					result.VirtualCurrency = own ? new Dictionary<string, int>(target.VirtualCurrency) : new Dictionary<string, int>();
				if (a_request.GetUserData)
				{
					result.Data = Read(target.Data, a_request.UserDataKeys, own);
					result.DataVersion = target.DataVersion;
				}
				if (a_request.GetReadOnlyData)
				{
					result.ReadOnlyData = Read(target.ReadOnlyData, a_request.ReadOnlyDataKeys, own);
					result.ReadOnlyDataVersion = target.ReadOnlyDataVersion;
				}
				return result;
			}
		}

		internal static GetUserDataResult GetUserReadOnlyData(string a_ticket, GetUserDataRequest a_request)
		{
			lock (s_lock)
			{
				Account me = Authenticated(a_ticket);
				Account target = Target(me, a_request.PlayFabId);
				bool unchanged = a_request.IfChangedFromDataVersion.HasValue && a_request.IfChangedFromDataVersion.Value >= target.ReadOnlyDataVersion;
				return new GetUserDataResult()
				{
					Data = unchanged ? new Dictionary<string, UserDataRecord>() : Read(target.ReadOnlyData, a_request.Keys, target == me),
					DataVersion = target.ReadOnlyDataVersion
				};
			}
		}

		internal static UpdateUserDataResult UpdateUserData(string a_ticket, UpdateUserDataRequest a_request)
		{
			lock (s_lock)
			{
				Account me = Authenticated(a_ticket);
				if (a_request.Data == null && a_request.KeysToRemove == null)
					throw new Refusal(PlayFabErrorCode.InvalidParams, "Data or KeysToRemove is required");
				Write(me.Data, a_request.Data ?? new Dictionary<string, string>(), a_request.Permission ?? UserDataPermission.Private);
				if (a_request.KeysToRemove != null)
					a_request.KeysToRemove.ForEach(k => me.Data.Remove(k));
				me.DataVersion++;
				Save();
				return new UpdateUserDataResult() { DataVersion = me.DataVersion };
			}
		}

		internal static UpdateUserTitleDisplayNameResult UpdateUserTitleDisplayName(string a_ticket, UpdateUserTitleDisplayNameRequest a_request)
		{
			lock (s_lock)
			{
				Account me = Authenticated(a_ticket);
				// Only an empty name is refused here. PlayFab also requires 3 to 25 characters and
				// a name that no other player of the title already holds.
				if (string.IsNullOrEmpty(a_request.DisplayName))
					throw new Refusal(PlayFabErrorCode.InvalidUsername, "DisplayName is required");
				me.DisplayName = a_request.DisplayName;
				Save();
				return new UpdateUserTitleDisplayNameResult() { DisplayName = me.DisplayName };
			}
		}

		internal static GetTitleDataResult GetTitleData(string a_ticket, GetTitleDataRequest a_request)
		{
			lock (s_lock)
				Authenticated(a_ticket);
			Dictionary<string, string> data = new Dictionary<string, string>();
			string file = Path.Combine(DataDirectory, "playfab", "title_data.json");
			if (File.Exists(file))
			{
				foreach (KeyValuePair<string, JToken> entry in JObject.Parse(File.ReadAllText(file)))
				{
					if (a_request.Keys == null || a_request.Keys.Contains(entry.Key))
						data[entry.Key] = (entry.Value.Type == JTokenType.String ? (string)entry.Value : entry.Value.ToString(Formatting.None))
							// The title's pictures are on the game's content server.
							.Replace("{BaseURL}", entry.Value.ToString().Contains("{BaseURL}") ? ContentServer.Server.EnsureStarted().BaseURL : "{BaseURL}");
				}
			}
			return new GetTitleDataResult() { Data = data };
		}

		internal static GetCatalogItemsResult GetCatalogItems(string a_ticket, GetCatalogItemsRequest a_request)
		{
			lock (s_lock)
				Authenticated(a_ticket);
			string file = Path.Combine(DataDirectory, "playfab", "catalog_" + a_request.CatalogVersion + ".json");
			// A missing CatalogVersion is refused here, where PlayFab would use the title's
			// primary catalogue.
			if (string.IsNullOrEmpty(a_request.CatalogVersion) || !File.Exists(file))
				throw new Refusal(PlayFabErrorCode.CatalogNotFound, "No catalog version " + a_request.CatalogVersion);
			JArray items = JArray.Parse(File.ReadAllText(file));
			foreach (JObject item in items)
			{
				// The catalogue keeps CustomData as JSON text; the data file may write it as an object.
				if (item["CustomData"] is JObject)
					item["CustomData"] = item["CustomData"].ToString(Formatting.None);
			}
			return new GetCatalogItemsResult() { Catalog = items.ToObject<List<CatalogItem>>() };
		}

		internal static GetLeaderboardResult GetLeaderboard(string a_ticket, GetLeaderboardRequest a_request)
		{
			lock (s_lock)
			{
				Authenticated(a_ticket);
				List<PlayerLeaderboardEntry> board = Ranked(a_request.StatisticName, Load().Accounts, null);
				return new GetLeaderboardResult() { Leaderboard = board.Skip(a_request.StartPosition).Take(a_request.MaxResultsCount ?? 10).ToList() };
			}
		}

		internal static GetLeaderboardAroundCurrentUserResult GetLeaderboardAroundCurrentUser(string a_ticket, GetLeaderboardAroundCurrentUserRequest a_request)
		{
			lock (s_lock)
			{
				Account me = Authenticated(a_ticket);
				List<PlayerLeaderboardEntry> board = Ranked(a_request.StatisticName, Load().Accounts, me);
				int count = a_request.MaxResultsCount ?? 10;
				int mine = board.FindIndex(e => e.PlayFabId == me.PlayFabId);
				int start = Math.Max(0, Math.Min(mine - count / 2, board.Count - count));
				return new GetLeaderboardAroundCurrentUserResult() { Leaderboard = board.Skip(start).Take(count).ToList() };
			}
		}

		internal static GetLeaderboardResult GetFriendLeaderboard(string a_ticket, GetFriendLeaderboardRequest a_request)
		{
			lock (s_lock)
			{
				Account me = Authenticated(a_ticket);
				List<Account> pool = FacebookFriends(me).Select(f => f.Key).ToList();
				pool.Add(me);
				List<PlayerLeaderboardEntry> board = Ranked(a_request.StatisticName, pool, me);
				return new GetLeaderboardResult() { Leaderboard = board.Skip(a_request.StartPosition).Take(a_request.MaxResultsCount ?? 10).ToList() };
			}
		}

		internal static GetFriendsListResult GetFriendsList(string a_ticket, GetFriendsListRequest a_request)
		{
			lock (s_lock)
			{
				Account me = Authenticated(a_ticket);
				List<FriendInfo> friends = new List<FriendInfo>();
				if (a_request.IncludeFacebookFriends != false)
				{
					foreach (KeyValuePair<Account, FacebookUsers.User> friend in FacebookFriends(me))
					{
						friends.Add(new FriendInfo()
						{
							FriendPlayFabId = friend.Key.PlayFabId,
							TitleDisplayName = friend.Key.DisplayName,
							FacebookInfo = new UserFacebookInfo() { FacebookId = friend.Value.id, FullName = friend.Value.FullName }
						});
					}
				}
				return new GetFriendsListResult() { Friends = friends };
			}
		}

		/// <summary>This title has no cloud script, so every function call reports that the function does not exist.</summary>
		internal static ExecuteCloudScriptResult ExecuteCloudScript(string a_ticket, ExecuteCloudScriptRequest a_request)
		{
			lock (s_lock)
				Authenticated(a_ticket);
			return new ExecuteCloudScriptResult()
			{
				FunctionName = a_request.FunctionName,
				Error = new ScriptExecutionError() { Error = "CloudScriptNotFound", Message = "No function named " + a_request.FunctionName + " was found to execute" }
			};
		}

		internal static GetCloudScriptUrlResult GetCloudScriptUrl(string a_ticket, GetCloudScriptUrlRequest a_request)
		{
			lock (s_lock)
				Authenticated(a_ticket);
			// Every request is refused here, where PlayFab returns the URL of the title's cloud
			// script endpoint.
			throw new Refusal(PlayFabErrorCode.CloudScriptNotFound, "No cloud script revision " + a_request.Version + " is deployed for this title");
		}

		/// <summary>There is no store to ask, so no receipt can be shown to be genuine: every validation is refused.</summary>
		internal static ValidateGooglePlayPurchaseResult ValidateGooglePlayPurchase(string a_ticket, ValidateGooglePlayPurchaseRequest a_request)
		{
			lock (s_lock)
				Authenticated(a_ticket);
			throw new Refusal(PlayFabErrorCode.InvalidReceipt, "The receipt could not be validated");
		}
		#endregion

		#region state
		/// <summary>The virtual currency a new account starts with.</summary>
		private static Dictionary<string, int> StartingCurrency()
		{
			string file = Path.Combine(DataDirectory, "playfab", "virtual_currency.json");
			return File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();
		}

		private static LoginResult Login(Func<Account, bool> a_match, Action<Account> a_link, bool a_create)
		{
			lock (s_lock)
			{
				State state = Load();
				Account account = state.Accounts.Find(a => a_match(a));
				bool created = account == null;
				if (created)
				{
					if (!a_create)
						throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found");
					account = new Account() { PlayFabId = NewPlayFabId(state), Created = DateTime.UtcNow };
					a_link(account);
					account.VirtualCurrency = StartingCurrency();
					state.Accounts.Add(account);
				}
				account.LastLogin = DateTime.UtcNow;
				string ticket = account.PlayFabId + "-" + Guid.NewGuid().ToString("N");
				// Tickets are saved with the state and never expire here, so a ticket stays valid
				// across restarts for as long as the state file keeps it. PlayFab session tickets
				// expire.
				state.Sessions[ticket] = account.PlayFabId;
				Save();
				return new LoginResult() { PlayFabId = account.PlayFabId, SessionTicket = ticket, NewlyCreated = created, LastLoginTime = account.LastLogin };
			}
		}

		private static string NewPlayFabId(State a_state)
		{
			string id;
			do
				id = s_random.Next().ToString("X8") + s_random.Next().ToString("X8");
			while (a_state.Accounts.Exists(a => a.PlayFabId == id));
			return id;
		}

		private static Account Authenticated(string a_ticket)
		{
			if (string.IsNullOrEmpty(a_ticket))
				throw new Refusal(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
			string id;
			if (!Load().Sessions.TryGetValue(a_ticket, out id))
				throw new Refusal(PlayFabErrorCode.InvalidSessionTicket, "The session ticket is not valid");
			return Load().Accounts.Find(a => a.PlayFabId == id);
		}

		private static Account Target(Account a_me, string a_playFabId)
		{
			if (string.IsNullOrEmpty(a_playFabId))
				return a_me;
			Account target = Load().Accounts.Find(a => a.PlayFabId == a_playFabId);
			if (target == null)
				throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found");
			return target;
		}

		private static Account Player(string a_playFabId)
		{
			Account account = Load().Accounts.Find(a => a.PlayFabId == a_playFabId);
			if (account == null)
				throw new ArgumentException("No player " + a_playFabId);
			return account;
		}

		private static UserFacebookInfo FacebookInfo(string a_facebookId)
		{
			if (a_facebookId == null)
				return null;
			FacebookUsers.User user = FacebookUsers.Find(a_facebookId);
			return new UserFacebookInfo() { FacebookId = a_facebookId, FullName = user == null ? null : user.FullName };
		}

		/// <summary>The player's Facebook friends that have an account here.</summary>
		private static List<KeyValuePair<Account, FacebookUsers.User>> FacebookFriends(Account a_me)
		{
			List<KeyValuePair<Account, FacebookUsers.User>> friends = new List<KeyValuePair<Account, FacebookUsers.User>>();
			if (a_me.FacebookId == null)
				return friends;
			foreach (FacebookUsers.User user in FacebookUsers.FriendsOf(a_me.FacebookId))
			{
				Account account = Load().Accounts.Find(a => a.FacebookId == user.id);
				if (account != null)
					friends.Add(new KeyValuePair<Account, FacebookUsers.User>(account, user));
			}
			return friends;
		}

		/// <summary>Players holding the statistic, highest first (earlier accounts first on a tie); a_always is listed even without it.</summary>
		private static List<PlayerLeaderboardEntry> Ranked(string a_statistic, IEnumerable<Account> a_pool, Account a_always)
		{
			if (string.IsNullOrEmpty(a_statistic))
				throw new Refusal(PlayFabErrorCode.InvalidParams, "StatisticName is required");
			return a_pool.Where(a => a.Statistics.ContainsKey(a_statistic) || a == a_always)
				.OrderByDescending(a => a.Statistics.GetValueOrDefault(a_statistic)).ThenBy(a => a.Created)
				.Select((a, i) => new PlayerLeaderboardEntry() { PlayFabId = a.PlayFabId, DisplayName = a.DisplayName, StatValue = a.Statistics.GetValueOrDefault(a_statistic), Position = i })
				.ToList();
		}

		/// <summary>Copies of the records asked for; another player sees only the public ones.</summary>
		private static Dictionary<string, UserDataRecord> Read(Dictionary<string, UserDataRecord> a_data, List<string> a_keys, bool a_own)
		{
			return a_data.Where(r => (a_keys == null || a_keys.Contains(r.Key)) && (a_own || r.Value.Permission == UserDataPermission.Public))
				.ToDictionary(r => r.Key, r => new UserDataRecord() { Value = r.Value.Value, LastUpdated = r.Value.LastUpdated, Permission = r.Value.Permission });
		}

		private static void Write(Dictionary<string, UserDataRecord> a_data, IEnumerable<KeyValuePair<string, string>> a_values, UserDataPermission a_permission)
		{
			foreach (KeyValuePair<string, string> value in a_values)
			{
				if (value.Value == null)
					a_data.Remove(value.Key);
				else
					a_data[value.Key] = new UserDataRecord() { Value = value.Value, LastUpdated = DateTime.UtcNow, Permission = a_permission };
			}
		}

		private static State Load()
		{
			if (s_state == null)
			{
				string file = StateFile;
				s_state = File.Exists(file) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(file)) : new State();
			}
			return s_state;
		}

		private static void Save()
		{
			string file = StateFile;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllText(file, JsonConvert.SerializeObject(s_state, Formatting.Indented));
		}
		#endregion
	}
}
