/*
 * Adapts the player social data cache to the social UI's fetcher and list-operator interfaces,
 * turning cached or freshly updated player records into PlayFab ID lists and UI detail objects.
 * Most fetch methods look up a PlayerSocialData by PlayFab ID, trigger an async update on it when
 * needed, and report through the caller's callback with a success flag. Sorting, filtering and
 * searching work on lists of PlayFab IDs and resolve each ID to its cached record on every
 * comparison. Incoming push notifications and the static invitation setter both mark a player as
 * inviting, and the former also notifies the UI through one registered callback.
 */
using GaltaRio.TexasHoldem.UI;
using static GaltaRio.TexasHoldem.UI.SocialUIConnector;
using GaltaRio.ToolBox;
using System;
using System.Collections.Generic;

namespace GaltaRio.TexasHoldem
{
	public class THSocialDataHandler : SocialDataHandler, SocialUIConnector.ITableRequestFetcher, SocialUIConnector.IPlayerLeadersFetcher, SocialUIConnector.IPlayerRecentFetcher, SocialUIConnector.IPlayerFriendFetcher, SocialUIConnector.IPlayerListOperator, SocialUIConnector.IPlayerDataFetcher
	{
		/// <summary>
		/// Static access point; SetTableInvitationForFriend goes through it, so it must be assigned
		/// before that call or a NullReferenceException follows.
		/// </summary>
		public static THSocialDataHandler Instance { get; set; }


		/// <summary>
		/// Compares two records for one sort criterion and returns a negative value when p1 should
		/// come first, or 0 for an unknown criterion.
		/// </summary>
		private int ComparePlayerData(PlayerSocialData p1, PlayerSocialData p2, ESortOrder criteria)
		{
			int nullCompareResult;
			nullCompareResult = Misc.NullCompare(p1, p2);
			// The null result is negated, so null versus non-null orders the opposite way from
			// Misc.NullCompare's own result.
			if (nullCompareResult != 0) return -nullCompareResult;
			// Reached only when NullCompare reports no difference, so a null p1 here counts as
			// equal.
			if (p1 == null) return 0;
			switch (criteria)
			{
				case ESortOrder.OnlineNess:
					bool p1online;
					p1online = p1.IsOnline && !p1.IsPrivateTable;

					// Negating bool.CompareTo puts players who are online and not at a private
					// table first: p1 visible, p2 offline gives true.CompareTo(false) = 1,
					// returned as -1.
					return -p1online.CompareTo(p2.IsOnline && !p2.IsPrivateTable);

				case ESortOrder.Alphabetical:
					return p1.DisplayName.CompareTo(p2.DisplayName);
				case ESortOrder.RecentlyLogedIn:
					nullCompareResult = Misc.NullCompare(p1.LastOnlineUTC, p2.LastOnlineUTC);
					// Unlike the top-level null check, this result is not negated.
					if (nullCompareResult != 0) return nullCompareResult;
					if (!p1.LastOnlineUTC.HasValue) return 0;
					// Ascending by time, so the earliest last-online time sorts first.
					return p1.LastOnlineUTC.Value.CompareTo(p2.LastOnlineUTC.Value);
				default:
					return 0;
			}
		}

		/// <summary>
		/// Refreshes the player's notification ID and reports whatever ID the record holds
		/// afterwards, even when the refresh failed; an unknown player gets false and an empty ID.
		/// </summary>
		void SocialUIConnector.IPlayerDataFetcher.FetchPlayerNotifID(string PlayFabID, Action<bool, string, string> OnNotifIDFetched)
		{
			var PlayerData = GetPlayerDataByPlayfabID(PlayFabID);
			if (PlayerData != null)
			{
				PlayerData.UpdateOneSignalID(bStatus =>
				{
					OnNotifIDFetched(bStatus, PlayFabID, PlayerData.OneSignalID);
				});
			}
			else
			{
				OnNotifIDFetched(false, PlayFabID, string.Empty);
			}
		}

		void SocialUIConnector.IPlayerDataFetcher.FetchPlayerDetails(string PlayFabID, Action<bool, string, PlayerDetails> OnPlayerDetailsFetched)
		{
			PlayerSocialData PlayerData = GetPlayerDataByPlayfabID(PlayFabID);
			if (PlayerData != null)
			{
				// Shared continuation so the cached path and the refresh path build PlayerDetails
				// the same way.
				Action<bool> OnPlayerTitleDataFetched = bStatus =>
				{
					if (bStatus)
					{
						PlayerDetails Details = new PlayerDetails();

						Details.PlayerID = PlayerData.PlayfabID;
						Details.PlayerName = PlayerData.DisplayName;
						Details.AvatarURL = PlayerData.AvatarURL;
						Details.PlayerLevel = PlayerData.Level;
						Details.DisplayTitle = PlayerData.LevelTitle;
						// The numeric stats are narrowed to int for the UI, so values past int
						// range do not keep their value.
						Details.XP = (int)PlayerData.XP;
						Details.XPForNextLevel = (int)PlayerData.XPforNextLevel;
						Details.AmountInHand = (int)PlayerData.Chips;
						Details.HandsWon = (int)PlayerData.GamesWon;
						Details.HandsPlayed = (int)PlayerData.GamePlayed;
						Details.BiggestPotWinAmount = (int)PlayerData.BiggestWin;
						Details.LastOnlineUTC = PlayerData.LastOnlineUTC;
						OnPlayerDetailsFetched(true, PlayFabID, Details);
					}
					else
					{
						OnPlayerDetailsFetched(false, PlayFabID, null);
					}
				};
				// Title data is fetched only once per record; later calls reuse the cached fields
				// without refreshing.
				if (PlayerData.IsTitleDataFetchedAtleastOnce) OnPlayerTitleDataFetched(true);
				else PlayerData.UpdateTitleData(OnPlayerTitleDataFetched);
			}
			else
			{
				OnPlayerDetailsFetched(false, PlayFabID, null);
			}
		}

		/// <summary>
		/// Starts three independent async lookups whose callbacks may arrive in any order; an
		/// unknown ID invokes none of the callbacks.
		/// </summary>
		void SocialUIConnector.IPlayerDataFetcher.FetchPlayerData(string PlayFabID,
													Action<bool, string, string> OnNameFetched,
													Action<bool, string, string> OnAvatarFetched,
													Action<bool, string, TableDetails> OnTableDetailsFetched,
													Action<bool, string, TableDetails, DateTime?> OnLastOnlineUTCFetched)
		{

			PlayerSocialData p = GetPlayerDataByPlayfabID(PlayFabID);

			if (p != null)
			{
				p.GetDisplayNameAsynch((bStatus, name) => OnNameFetched(bStatus, p.PlayfabID, name));
				p.GetAvatarURLAsynch((bStatus, avatarURL) => OnAvatarFetched(bStatus, p.PlayfabID, avatarURL));
				p.UpdateTableInfo((bStatus) =>
				{
					// TableDetails is built from p.TableInfo even when the update failed; bStatus
					// is passed on to let the UI tell.
					TableDetails td = new TableDetails();
					var data = p.TableInfo;
					td.ID = data.TableID;
					td.SmallBlind = (int)data.SmallBlind;
					td.BigBlind = (short)data.BigBlind;
					td.MaxBuyIn = (int)data.MaxBuyIn;
					td.MinBuyIn = data.MinBuyIn;
					td.GameMode = data.GameType;
					td.OnPrivateTable = (data.GameType == THGame.GameModes.VIP);
					OnTableDetailsFetched(bStatus, PlayFabID, td);
					// Always reports success, since LastOnlineUTC comes from the record and needs
					// no fetch.
					OnLastOnlineUTCFetched(true, p.PlayfabID, td, p.LastOnlineUTC);
				});
			}
		}

		void SocialUIConnector.IPlayerFriendFetcher.FetchPlayerFriends(Action<bool, List<string>> OnFriendFetched)
		{
			// A null list means the friend fetch failed; an empty list still reports success.
			GetFacebookFriends((List<PlayerSocialData> list) =>
			{
				if (list != null)
				{
					List<string> PlayerIDs = new List<string>();
					foreach (var Player in list)
					{
						PlayerIDs.Add(Player.PlayfabID);
					}
					OnFriendFetched(true, PlayerIDs);
				}
				else
				{
					OnFriendFetched(false, null);
				}
			});
		}

		/// <summary>
		/// Sorts in place by the criteria in the given order: the first one giving a nonzero result
		/// decides, so Alphabetical after OnlineNess only orders players within the same online
		/// group. With no criteria every pair compares equal.
		/// </summary>
		void SocialUIConnector.IPlayerListOperator.SortFriendList(ref List<string> FriendsList, params SocialUIConnector.ESortOrder[] SortOrder)
		{
			FriendsList.Sort(delegate (string a, string b)
			{
				// Both IDs are looked up again on every comparison.
				PlayerSocialData PlayerA = GetPlayerDataByPlayfabID(a), PlayerB = GetPlayerDataByPlayfabID(b);
				int returnResult = 0;
				foreach (var SortCriteria in SortOrder)
				{
					returnResult = ComparePlayerData(PlayerA, PlayerB, SortCriteria);
					if (returnResult != 0) break;
				}
				return returnResult;
			});
		}

		/// <summary>
		/// IDs with no cached player data are dropped whatever the filter.
		/// </summary>
		List<string> SocialUIConnector.IPlayerListOperator.FilterFriendList(List<string> friendsList, SocialUIConnector.EOnlineOfflineFilter filter)
		{
			return friendsList.FindAll(strPlayfabID =>
			{
				PlayerSocialData PlayerData = GetPlayerDataByPlayfabID(strPlayfabID);

				if (PlayerData != null)
				{
					switch (filter)
					{
						case SocialUIConnector.EOnlineOfflineFilter.Offline:
							return !PlayerData.IsOnline;
						case SocialUIConnector.EOnlineOfflineFilter.Online:
							return PlayerData.IsOnline;
						case SocialUIConnector.EOnlineOfflineFilter.All:
							return true;
						case SocialUIConnector.EOnlineOfflineFilter.Active:
							return !PlayerData.IsOnline;
						default:
							return true;
					}
				}
				return false;
			});
		}

		/// <summary>
		/// Case-insensitive substring match on display name under the current culture; IDs without
		/// cached data are dropped.
		/// </summary>
		List<string> SocialUIConnector.IPlayerListOperator.SearchFriendList(List<string> FriendsList, string SearchString)
		{
			return FriendsList.FindAll(strPlayfabID =>
			{
				PlayerSocialData PlayerData = GetPlayerDataByPlayfabID(strPlayfabID);

				if (PlayerData != null)
					return PlayerData.DisplayName.Contains(SearchString, StringComparison.CurrentCultureIgnoreCase);

				return false;
			});
		}

		void SocialUIConnector.IPlayerLeadersFetcher.FetchPlayerLeaderboardData(LeaderboardHandler.LeaderboardCriteria leaderboardCriteria,
														int count, LeaderboardHandler.LeaderboardDataByCriteria.AroundMeEnum aroundMe,
														Action<bool, LeaderboardHandler.LeaderboardCriteria, List<LeadersPlayerDetails>> onLeaderboardDataFetched)
		{
			// Entries map one-to-one and in order to LeadersPlayerDetails; a null entries list
			// reports failure with a null list.
			LeaderboardHandler.GetLeaderboardDataRaw(leaderboardCriteria, count, aroundMe,
			(entries) =>
			{
				if (entries != null)
				{
					List<LeadersPlayerDetails> PlayerDetails = new List<LeadersPlayerDetails>();

					foreach (var Entry in entries)
					{
						LeadersPlayerDetails Details = new LeadersPlayerDetails();

						Details.PlayerID = Entry.PlayFabId;
						Details.StatValue = Entry.StatValue.ToString();
						PlayerDetails.Add(Details);
						// Looked up with true, as every place in this class that writes to the
						// record does.
						var PlayerData = GetPlayerDataByPlayfabID(Entry.PlayFabId, true);


						Details.PlayerID = PlayerData.PlayfabID;

						// Writes the leaderboard value into the cached record's matching stat, so
						// later detail lookups show it.
						switch (leaderboardCriteria)
						{
							case LeaderboardHandler.LeaderboardCriteria.GamesPlayed:
								PlayerData.GamePlayed = Entry.StatValue;
								break;
							case LeaderboardHandler.LeaderboardCriteria.GamesWon:
								break;
							case LeaderboardHandler.LeaderboardCriteria.MostChips:
								PlayerData.Chips = Entry.StatValue;
								break;
							case LeaderboardHandler.LeaderboardCriteria.BiggestWin:
								PlayerData.BiggestWin = Entry.StatValue;
								break;
							case LeaderboardHandler.LeaderboardCriteria.MaxLevel:
								PlayerData.Level = Entry.StatValue;
								break;
						}
					}
					onLeaderboardDataFetched(true, leaderboardCriteria, PlayerDetails);
				}
				else
				{
					onLeaderboardDataFetched(false, leaderboardCriteria, null);
				}
			});
		}

		void SocialUIConnector.IPlayerRecentFetcher.FetchRecent(Action<bool, List<string>> onRecentFetched)
		{
			// Reads the cached recent opponents only after a successful refresh.
			UpdateRecentOpponents(bStatus =>
			{
				if (bStatus)
				{
					var Recents = GetCachedRecentOpponents();
					List<string> PlayfabIdList = new List<string>();
					foreach (var item in Recents)
					{
						PlayfabIdList.Add(item.PlayfabID);
					}
					onRecentFetched(true, PlayfabIdList);
				}
				else
				{

					onRecentFetched(false, null);
				}
			});
		}

		/// <summary>
		/// Runs synchronously from the current inviter list and always reports success, possibly
		/// with an empty list.
		/// </summary>
		void SocialUIConnector.ITableRequestFetcher.FetchTableRequest(Action<bool, List<TableRequestDetails>> onTableRequestFetched)
		{
			var inviters = RetrieveTableInviters();
			List<TableRequestDetails> tableRequestDetails = new List<TableRequestDetails>();
			foreach (var item in inviters)
			{
				TableRequestDetails details = new TableRequestDetails();
				details.RequesterPlayerID = item.PlayfabID;
				tableRequestDetails.Add(details);
			}

			onTableRequestFetched(true, tableRequestDetails);
		}

		void SocialUIConnector.ITableRequestFetcher.onTableRequestConsumed(string playfabID)
		{
			PushNotificationManager.Instance.OnTableInviteConsumedForSenderID(playfabID);
		}

		private void SetTableInvitationForFriend_(string playfabID)
		{
			var playerData = GetPlayerDataByPlayfabID(playfabID, true);
			playerData.IsInviting = true;
		}

		internal static void SetTableInvitationForFriend(string playfabID)
		{
			Instance.SetTableInvitationForFriend_(playfabID);
		}

		/// <summary>
		/// Holds at most one callback, because SetUpdateNotificationCallback assigns it with = and
		/// so replaces any earlier one.
		/// </summary>
		private event Action<string> newTableNotificationCallback;

		void SocialUIConnector.ITableRequestFetcher.SetUpdateNotificationCallback(Action<string> newTableRequestNotificationReceived)
		{
			newTableNotificationCallback = newTableRequestNotificationReceived;
		}

		/// <summary>
		/// Looks only at the newest pending notification, the last in the list, so it expects at
		/// least one to be pending.
		/// </summary>
		public void OnNewNotificationReceived()
		{
			var newPushs = PushNotificationManager.Instance.PendingNotifications;
			var data = newPushs[newPushs.Count - 1];
			// Notifications of type NONE are handled the same as table invites.
			if (data.NotificationType == PushNotificationManager.PushNotificationType.NONE || data.NotificationType == PushNotificationManager.PushNotificationType.INVITE_TABLE)
			{
				var playerdata = GetPlayerDataByPlayfabID(data.SenderID, true);
				playerdata.IsInviting = true;
				if (newTableNotificationCallback != null) newTableNotificationCallback(playerdata.PlayfabID);
			}
		}

	}
}
