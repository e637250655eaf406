/*
 * Fetches PlayFab leaderboards by statistic and scope (the whole world, around the current user,
 * or friends), then fills each row with the player's nickname, avatar, level and XP. A static
 * table holds one LeaderboardDataByCriteria for each scope and criteria pair, so repeated requests
 * reuse the same object, its subscribers and its cached rows. Fetch sends the request and wraps
 * each returned entry in a LeaderBoardData, which then requests that player's user data. Each
 * reply comes back through SendCallbackForEntry; once every row has answered, the rows are copied
 * into the cache and the subscribers are dropped. FetchRaw skips all of this and returns the bare
 * entries.
 */
using System;
using System.Collections.Generic;
using GaltaRio.ToolBox.Services;

using PlayFab.ClientModels;

namespace GaltaRio.TexasHoldem
{
	public static class LeaderboardHandler
	{
		/// <summary>
		/// Turns a criteria value into the statistic key sent to PlayFab. A value outside the seven
		/// listed cases falls to default and yields string.Empty, which is still forwarded.
		/// </summary>
		private static string getCriteriaString(LeaderboardCriteria a_eCriteria)
		{
			string rVal = string.Empty;
			switch(a_eCriteria)
			{
				case LeaderboardCriteria.GamesPlayed:
					rVal = LeaderboardCriteriaKeys.GAMES_PLAYED;
					break;
				case LeaderboardCriteria.GamesWon:
					rVal = LeaderboardCriteriaKeys.GAMES_WON;
					break;
				case LeaderboardCriteria.GamesLost:
					rVal = LeaderboardCriteriaKeys.GAMES_LOST;
					break;
				case LeaderboardCriteria.MostChips:
					rVal = LeaderboardCriteriaKeys.MOST_CHIPS;
					break;
				case LeaderboardCriteria.BiggestWin:
					rVal = LeaderboardCriteriaKeys.BIGGEST_WIN;
					break;
				case LeaderboardCriteria.BiggestLoss:
					rVal = LeaderboardCriteriaKeys.BIGGEST_LOSS;
					break;
				case LeaderboardCriteria.MaxLevel:
					rVal = LeaderboardCriteriaKeys.MAX_LEVEL;
					break;
				default:
					break;
			}
			return rVal;
		}

		/// <summary>
		/// This and the next two wrappers only translate the criteria into its key. They pass the
		/// count and callback through to PlayFabManager unchanged, and only the around-user call
		/// has a different result type.
		/// </summary>
		public static void GetLeaderboardAroundCurrentUser(LeaderboardCriteria a_eCriteria, int iCount, System.Action<GetLeaderboardAroundCurrentUserResult, PlayFab.PlayFabError> a_resultCallback)
		{
			PlayFabManager.GetLeaderboardAroundCurrentUser(getCriteriaString(a_eCriteria), iCount, a_resultCallback);
		}

		public static void GetFriendLeaderboard(LeaderboardCriteria a_eCriteria, int iCount, System.Action<GetLeaderboardResult, PlayFab.PlayFabError> a_resultCallback)
		{
			PlayFabManager.GetFriendLeaderboard(getCriteriaString(a_eCriteria), iCount, a_resultCallback);
		}

		public static void GetLeaderboard(LeaderboardCriteria a_eCriteria, int iCount, System.Action<GetLeaderboardResult, PlayFab.PlayFabError> a_resultCallback)
		{
			PlayFabManager.GetLeaderboard(getCriteriaString(a_eCriteria), iCount, a_resultCallback);
		}

		/// <summary>
		/// Statistic names as stored in PlayFab. Editing one points every request for that criteria
		/// at a different statistic.
		/// </summary>
		private class LeaderboardCriteriaKeys
		{
			public readonly static string GAMES_PLAYED = "ldrbrd_gamesPlayed";
			public readonly static string GAMES_WON = "ldrbrd_gamesWon";
			public readonly static string GAMES_LOST = "ldrbrd_gamesLost";

			public readonly static string MOST_CHIPS = "ldrbrd_chips";
			public readonly static string BIGGEST_WIN = "ldrbrd_biggestWin";
			public readonly static string BIGGEST_LOSS = "ldrbrd_biggestLoss";

			public readonly static string MAX_LEVEL = "ldrbrd_maxLevel";
		}

		/// <summary>
		/// Keys come from the switch in getCriteriaString, not from the enum order, so reordering
		/// these values does not change which statistic is requested.
		/// </summary>
		public enum LeaderboardCriteria
		{
			GamesPlayed,
			GamesWon,
			GamesLost,
			MostChips,
			BiggestWin,
			BiggestLoss,
			MaxLevel,
		}

		/// <summary>
		/// Builds all 21 objects (three scopes times seven criteria) when the class is first used.
		/// Every defined pair is present, so the lookups in GetLeaderBoardData and
		/// GetLeaderboardDataRaw never miss for a defined enum value.
		/// </summary>
		private static Dictionary<LeaderboardDataByCriteria.AroundMeEnum, Dictionary<LeaderboardCriteria, LeaderboardDataByCriteria>> m_leaderboardData = new Dictionary<LeaderboardDataByCriteria.AroundMeEnum, Dictionary<LeaderboardCriteria, LeaderboardDataByCriteria>>()
		{
			{ 
				LeaderboardDataByCriteria.AroundMeEnum.Me,
				new Dictionary<LeaderboardCriteria, LeaderboardDataByCriteria>()
				{
					{ LeaderboardCriteria.GamesPlayed, new LeaderboardDataByCriteria(LeaderboardCriteria.GamesPlayed, LeaderboardDataByCriteria.AroundMeEnum.Me) },
					{ LeaderboardCriteria.GamesWon, new LeaderboardDataByCriteria(LeaderboardCriteria.GamesWon, LeaderboardDataByCriteria.AroundMeEnum.Me) },
					{ LeaderboardCriteria.GamesLost, new LeaderboardDataByCriteria(LeaderboardCriteria.GamesLost, LeaderboardDataByCriteria.AroundMeEnum.Me) },
					{ LeaderboardCriteria.MostChips, new LeaderboardDataByCriteria(LeaderboardCriteria.MostChips, LeaderboardDataByCriteria.AroundMeEnum.Me) },
					{ LeaderboardCriteria.BiggestWin, new LeaderboardDataByCriteria(LeaderboardCriteria.BiggestWin, LeaderboardDataByCriteria.AroundMeEnum.Me) },
					{ LeaderboardCriteria.BiggestLoss, new LeaderboardDataByCriteria(LeaderboardCriteria.BiggestLoss, LeaderboardDataByCriteria.AroundMeEnum.Me) },
					{ LeaderboardCriteria.MaxLevel, new LeaderboardDataByCriteria(LeaderboardCriteria.MaxLevel, LeaderboardDataByCriteria.AroundMeEnum.Me) },
				}
			},
			{ 
				LeaderboardDataByCriteria.AroundMeEnum.World,
				new Dictionary<LeaderboardCriteria, LeaderboardDataByCriteria>()
				{
					{ LeaderboardCriteria.GamesPlayed, new LeaderboardDataByCriteria(LeaderboardCriteria.GamesPlayed, LeaderboardDataByCriteria.AroundMeEnum.World) },
					{ LeaderboardCriteria.GamesWon, new LeaderboardDataByCriteria(LeaderboardCriteria.GamesWon, LeaderboardDataByCriteria.AroundMeEnum.World) },
					{ LeaderboardCriteria.GamesLost, new LeaderboardDataByCriteria(LeaderboardCriteria.GamesLost, LeaderboardDataByCriteria.AroundMeEnum.World) },
					{ LeaderboardCriteria.MostChips, new LeaderboardDataByCriteria(LeaderboardCriteria.MostChips, LeaderboardDataByCriteria.AroundMeEnum.World) },
					{ LeaderboardCriteria.BiggestWin, new LeaderboardDataByCriteria(LeaderboardCriteria.BiggestWin, LeaderboardDataByCriteria.AroundMeEnum.World) },
					{ LeaderboardCriteria.BiggestLoss, new LeaderboardDataByCriteria(LeaderboardCriteria.BiggestLoss, LeaderboardDataByCriteria.AroundMeEnum.World) },
					{ LeaderboardCriteria.MaxLevel, new LeaderboardDataByCriteria(LeaderboardCriteria.MaxLevel, LeaderboardDataByCriteria.AroundMeEnum.World) },
				}
			},
			{ 
				LeaderboardDataByCriteria.AroundMeEnum.Friends,
				new Dictionary<LeaderboardCriteria, LeaderboardDataByCriteria>()
				{
					{ LeaderboardCriteria.GamesPlayed, new LeaderboardDataByCriteria(LeaderboardCriteria.GamesPlayed, LeaderboardDataByCriteria.AroundMeEnum.Friends) },
					{ LeaderboardCriteria.GamesWon, new LeaderboardDataByCriteria(LeaderboardCriteria.GamesWon, LeaderboardDataByCriteria.AroundMeEnum.Friends) },
					{ LeaderboardCriteria.GamesLost, new LeaderboardDataByCriteria(LeaderboardCriteria.GamesLost, LeaderboardDataByCriteria.AroundMeEnum.Friends) },
					{ LeaderboardCriteria.MostChips, new LeaderboardDataByCriteria(LeaderboardCriteria.MostChips, LeaderboardDataByCriteria.AroundMeEnum.Friends) },
					{ LeaderboardCriteria.BiggestWin, new LeaderboardDataByCriteria(LeaderboardCriteria.BiggestWin, LeaderboardDataByCriteria.AroundMeEnum.Friends) },
					{ LeaderboardCriteria.BiggestLoss, new LeaderboardDataByCriteria(LeaderboardCriteria.BiggestLoss, LeaderboardDataByCriteria.AroundMeEnum.Friends) },
					{ LeaderboardCriteria.MaxLevel, new LeaderboardDataByCriteria(LeaderboardCriteria.MaxLevel, LeaderboardDataByCriteria.AroundMeEnum.Friends) },
				}
			},
		};

		/// <summary>
		/// Each of these properties selects one scope's inner table from m_leaderboardData.
		/// </summary>
		private static Dictionary<LeaderboardCriteria, LeaderboardDataByCriteria> LocalLeaderboards { get { return m_leaderboardData[LeaderboardDataByCriteria.AroundMeEnum.Me]; } }

		private static Dictionary<LeaderboardCriteria, LeaderboardDataByCriteria> GlobalLeaderboards { get { return m_leaderboardData[LeaderboardDataByCriteria.AroundMeEnum.World]; } }

		private static Dictionary<LeaderboardCriteria, LeaderboardDataByCriteria> FriendsLeaderboards { get { return m_leaderboardData[LeaderboardDataByCriteria.AroundMeEnum.Friends]; } }

		/// <summary>
		/// Me picks the local table, Friends the friends table, and any other value the world
		/// table. The shared object is returned after Fetch has run, so the callback can already
		/// have fired once before the caller gets it. The caller can read CachedEntries while
		/// detail replies are still arriving.
		/// </summary>
		public static LeaderboardDataByCriteria GetLeaderBoardData(LeaderboardCriteria a_criteria, int a_iCount, LeaderboardDataByCriteria.AroundMeEnum a_eAroundMe, Action<LeaderboardDataByCriteria, LeaderBoardData> a_callback)
		{
			Dictionary<LeaderboardCriteria, LeaderboardDataByCriteria> leaderboards = (a_eAroundMe == LeaderboardDataByCriteria.AroundMeEnum.Me) ? LocalLeaderboards : (a_eAroundMe == LeaderboardDataByCriteria.AroundMeEnum.Friends) ? FriendsLeaderboards : GlobalLeaderboards;
			LeaderboardDataByCriteria data = leaderboards[a_criteria];
			data.Fetch(a_iCount, a_callback);
			return data;
		}

		/// <summary>
		/// Same table lookup as above, but it changes no fetch state, stores no rows and requests
		/// no per-player details.
		/// </summary>
		public static void GetLeaderboardDataRaw(LeaderboardCriteria a_criteria, int a_iCount, LeaderboardDataByCriteria.AroundMeEnum a_eAroundMe, Action<List<PlayerLeaderboardEntry>> a_callback)
		{
			Dictionary<LeaderboardCriteria, LeaderboardDataByCriteria> leaderboards = (a_eAroundMe == LeaderboardDataByCriteria.AroundMeEnum.Me) ? LocalLeaderboards : (a_eAroundMe == LeaderboardDataByCriteria.AroundMeEnum.Friends) ? FriendsLeaderboards : GlobalLeaderboards;
			LeaderboardDataByCriteria data = leaderboards[a_criteria];
			data.FetchRaw(a_iCount, a_callback);
		}

		public class LeaderboardDataByCriteria
		{
			public LeaderboardDataByCriteria(LeaderboardCriteria a_eCriteria, AroundMeEnum a_eAroundMe)
			{
				AroundMe = a_eAroundMe;
				Criteria = a_eCriteria;
			}

			public enum AroundMeEnum
			{
				Friends,
				Me,
				World,
			}

			/// <summary>
			/// Starts at RequestNotSent, the enum default. It becomes RetrievingEntries when Fetch
			/// sends a request, and AllDone once every row has answered or the request returned no
			/// list.
			/// </summary>
			private FetchState m_eFetchState;

			private FetchState State { get { return m_eFetchState; } set { m_eFetchState = value;} }

			/// <summary>
			/// Set by the first fetch in which every row got a detail reply, and never reset
			/// afterwards.
			/// </summary>
			public bool IsCompletelyCachedAtleastOnce { get; private set; }

			private List<LeaderBoardData> m_lstEntries = new List<LeaderBoardData>();

			/// <summary>
			/// Holds the last complete set of rows. m_lstEntries is cleared at the start of each
			/// new fetch, so this snapshot lets a refresh run without blanking what is shown.
			/// </summary>
			private List<LeaderBoardData> m_cachedEntries = new List<LeaderBoardData>();

			public List<LeaderBoardData> CachedEntries
			{ 
				get
				{
					// Until one fetch has fully completed, this returns the live, possibly partial
					// list instead of the empty snapshot.
					return (!IsCompletelyCachedAtleastOnce) ? Entries : m_cachedEntries;
				}
			}

			/// <summary>
			/// Returns the live list itself rather than a copy, and the next fetch clears and
			/// refills it.
			/// </summary>
			public List<LeaderBoardData> Entries
			{ 
				get
				{
					return m_lstEntries;
				}
			}

			public enum FetchState
			{
				RequestNotSent,
				RequestSent,
				RetrievingEntries,
				AllDone,
			}

			public LeaderboardCriteria Criteria { get; private set; }

			public AroundMeEnum AroundMe { get; private set; }

			/// <summary>
			/// A multicast delegate. Each Fetch call adds its callback, so passing the same
			/// delegate twice makes it run twice per event.
			/// </summary>
			private Action<LeaderboardDataByCriteria, LeaderBoardData> Callback { get; set; }

			/// <summary>
			/// Adds the callback first, then acts on the state. When idle or finished, it clears
			/// the live rows and sends a new request. While a request is running, it sends nothing
			/// new and instantly invokes the subscribers with a null row, and that call's iCount is
			/// not used.
			/// </summary>
			public void Fetch(int iCount, Action<LeaderboardDataByCriteria, LeaderBoardData> a_callback)
			{
				Callback += a_callback;
				if(State == FetchState.AllDone || State == FetchState.RequestNotSent)
				{
					m_lstEntries.Clear();

					// Set before the request goes out, so any Fetch made while waiting for the
					// reply takes the RetrievingEntries branch instead of sending a second
					// request.
					State = FetchState.RetrievingEntries;
					switch(AroundMe)
					{
						case AroundMeEnum.Friends:
							LeaderboardHandler.GetFriendLeaderboard(Criteria, iCount, OnFetchLeaderboard);
							break;
						case AroundMeEnum.Me:
							LeaderboardHandler.GetLeaderboardAroundCurrentUser(Criteria, iCount, OnFetchLeaderboard);
							break;
						case AroundMeEnum.World:
							LeaderboardHandler.GetLeaderboard(Criteria, iCount, OnFetchLeaderboard);
							break;
						default:
							break;
					}
				}
				else if(State == FetchState.RetrievingEntries)
				{
					// Every subscriber, not only the new one, gets this null-row notice.
					Callback(this, null);
				}
			}

			/// <summary>
			/// Two overloads match the two PlayFab result types. Both ignore the error and turn a
			/// null result into a null list.
			/// </summary>
			private void OnFetchLeaderboard(GetLeaderboardResult res, PlayFab.PlayFabError err)
			{
				OnFetchLeaderboard(res == null ? null : res.Leaderboard);
			}

			private void OnFetchLeaderboard(GetLeaderboardAroundCurrentUserResult res, PlayFab.PlayFabError err)
			{
				OnFetchLeaderboard(res == null ? null : res.Leaderboard);
			}

			/// <summary>
			/// Rows are added in the order PlayFab returned them, and each one starts its own
			/// detail request at once, so names and levels fill in later. Subscribers are then
			/// notified with a null row, and are dropped only if the fetch already finished here.
			/// </summary>
			private void OnFetchLeaderboard(List<PlayerLeaderboardEntry> a_entries)
			{
				if(a_entries != null)
				{
					for(int i = 0; i < a_entries.Count; i++)
					{
						PlayerLeaderboardEntry entry = a_entries[i];
	           			LeaderBoardData data = new LeaderBoardData(this, entry);
						Entries.Add(data);
						data.FetchDetails();
	           		}
					// An empty board produces no detail replies to trigger completion.
					// UpdateIfAllDone finds no pending rows, sets AllDone and replaces the
					// snapshot with the empty list.
					if(a_entries.Count == 0)
					{
						UpdateIfAllDone();
					}
				}
				else
				{
					// With no list, the fetch ends without touching the snapshot or
					// IsCompletelyCachedAtleastOnce, so CachedEntries keeps showing the previous
					// complete set, if one exists.
					State = FetchState.AllDone;
				}
				Callback(this, null);
				if(State == FetchState.AllDone)
				{
					Callback = null;
				}
			}

			/// <summary>
			/// Builds a new lambda for each call, which forwards the bare entries, or null when the
			/// result is null, and ignores the error.
			/// </summary>
			internal void FetchRaw(int iCount, Action<List<PlayerLeaderboardEntry>> a_callback)
			{
				switch(AroundMe)
				{
					case AroundMeEnum.Friends:
						LeaderboardHandler.GetFriendLeaderboard(Criteria, iCount, delegate(GetLeaderboardResult res, PlayFab.PlayFabError error) 
						{ 
							a_callback(res == null ? null : res.Leaderboard); 
						}
						);
						break;
					case AroundMeEnum.Me:
						LeaderboardHandler.GetLeaderboardAroundCurrentUser(Criteria, iCount, delegate(GetLeaderboardAroundCurrentUserResult res, PlayFab.PlayFabError error) { a_callback(res == null ? null : res.Leaderboard); }
						);
						break;
					case AroundMeEnum.World:
						LeaderboardHandler.GetLeaderboard(Criteria, iCount, delegate(GetLeaderboardResult res, PlayFab.PlayFabError error) { a_callback(res == null ? null : res.Leaderboard); }
						);
						break;
					default:
						break;
				}
			}

			/// <summary>
			/// Called by each LeaderBoardData once its details reply arrives. Completion is
			/// rechecked before notifying, so the last row's callback already sees AllDone. For
			/// example, with three rows the first two replies notify while RetrievingEntries, and
			/// the third sets AllDone, refreshes the snapshot, notifies and clears the subscribers.
			/// </summary>
			internal void SendCallbackForEntry(LeaderBoardData a_leaderBoardData)
			{
				UpdateIfAllDone();
				// Subscribers may already have been cleared after an earlier completion, so a late
				// reply must not invoke a null delegate.
				if(Callback != null)
				{
					Callback(this, a_leaderBoardData);

					if(State == FetchState.AllDone)
					{
						Callback = null;
					}
				}
			}

			/// <summary>
			/// Stops at the first row still waiting for its reply. Rows whose request failed count
			/// as answered, because OnResult sets IsInfoRetrieved in both branches.
			/// </summary>
			private void UpdateIfAllDone()
			{
				foreach(LeaderBoardData data in Entries)
				{
					if(!data.IsInfoRetrieved)
					{
						//All not fetched yet
						return;
					}
				}
				State = FetchState.AllDone;
				if(State == FetchState.AllDone)
				{
					IsCompletelyCachedAtleastOnce = true;
					m_cachedEntries.Clear();
					// Copies the row references into the snapshot list. Clearing m_lstEntries
					// later leaves the snapshot intact, but both lists share the same
					// LeaderBoardData objects.
					m_cachedEntries.InsertRange(0, m_lstEntries);
				}
			}
		}

		/// <summary>
		/// One leaderboard row. Rank, stat value and PlayFab ID are read from the stored entry,
		/// while nickname, avatar, level and XP are filled in by OnResult.
		/// </summary>
		public class LeaderBoardData
		{
			/// <summary>
			/// Keys requested from both the player's editable data and read-only data.
			/// </summary>
			private static List<string> s_lstUserData = new List<string>()
			{
				"nickname",
				"avatar",
				"level",
				"xp_current",
				"xp_next_level",
			};

			PlayerLeaderboardEntry m_LbdrEntry;
			string Nickname;
			/// <summary>
			/// These stay 0 until details arrive, and also stay 0 when a value is missing or fails
			/// int.TryParse.
			/// </summary>
			public int iProfileLevel;
			public int iProfileXP;
			public int iProfileXPForNextLevel;

			public string Avatar; 

			public string PlayfabID { get { return m_LbdrEntry.PlayFabId; } }
			public int iRank { get { return m_LbdrEntry.Position; } }
			public string strDisplayName { get { return Nickname; } }
			public int iStatValue { get { return m_LbdrEntry.StatValue; } }
			public LeaderboardCriteria LeaderboardCriteria { get { return ParentData.Criteria; } }

			public LeaderboardDataByCriteria ParentData { get; private set; }
			public LeaderboardDataByCriteria.AroundMeEnum AroundUser { get { return ParentData.AroundMe; } }

			public bool IsInfoRetrieved { get; private set; }

			public bool IsErrorInRetrieval { get; private set; }

			public LeaderBoardData(LeaderboardDataByCriteria a_parent, PlayerLeaderboardEntry a_data)
			{
				ParentData = a_parent;
				m_LbdrEntry = a_data;
			}

			/// <summary>
			/// Requests both the user data and the read-only user data for the keys in
			/// s_lstUserData, and the reply goes to OnResult.
			/// </summary>
			internal void FetchDetails()
			{
				PlayFabManager.GetUserCombinedInfoByPlayfabID(PlayfabID, OnResult, ToolBox.Services.PlayFabManager.UserCombinedInfoFlags.UserData | ToolBox.Services.PlayFabManager.UserCombinedInfoFlags.ReadOnlyUserData, s_lstUserData, s_lstUserData);
			}

			/// <summary>
			/// The row is marked as retrieved first, on both success and failure, so the parent can
			/// count it toward completion. Nickname and avatar are read only from Data. Level
			/// prefers ReadOnlyData, then Data.
			/// </summary>
			void OnResult(GetUserCombinedInfoResult result, PlayFab.PlayFabError error)
			{
				IsInfoRetrieved = true;
				if(result != null)
				{
					IsErrorInRetrieval = false;
					
					PlayFab.ClientModels.UserDataRecord current;

					if(result.Data.TryGetValue("nickname", out current) == true)
					{
						Nickname = current.Value;
					}

					// The second lookup runs only when the first one fails, and current is left
					// null when neither dictionary has the key.
					if(result.ReadOnlyData.TryGetValue("level", out current) == false && result.Data.TryGetValue("level", out current) == false)
					{
						current = null;
					}
					if(current != null)
					{
						int out_level = 0;
						if(int.TryParse(current.Value, out out_level))
						{
							iProfileLevel = out_level;
						}
					}

					// Current and next-level XP must come from the same dictionary, picked by
					// where xp_current is found, with read-only data first. For example, read-only
					// "120" and "300" give 120 and 300. If read-only data has xp_current but only
					// Data has xp_next_level, neither value is stored.
					Dictionary<string, UserDataRecord> dataToUse;
					if(result.ReadOnlyData.TryGetValue("xp_current", out current) == true)
					{
						dataToUse = result.ReadOnlyData;
					}
					else if(result.Data.TryGetValue("xp_current", out current) == true)
					{
						dataToUse = result.Data;
					}
					else
					{
						dataToUse = null;
					}

					PlayFab.ClientModels.UserDataRecord temp;
					if(dataToUse != null && dataToUse.TryGetValue("xp_next_level", out temp) == true)
					{
						int iNextXPAmount = 0;
						if( int.TryParse(temp.Value, out iNextXPAmount))
						{
							int iCurXPAmount = 0;
							// current still holds the xp_current record, because the next-level
							// value was read into temp. Both values must parse before either field
							// is written.
							if( int.TryParse(current.Value, out iCurXPAmount))
							{
								iProfileXP = iCurXPAmount;
								iProfileXPForNextLevel = iNextXPAmount;
							}
						}
					}

					if(result.Data.TryGetValue("avatar", out current) == true)
					{
						Avatar = current.Value;
					}
				}
				else
				{
					IsErrorInRetrieval = true;
				}

				// The parent is notified on success and on error alike, so one failed lookup does
				// not stall completion.
				ParentData.SendCallbackForEntry(this);
			}

		}
	}
}
