// Stands in for the PlayFab SDK's PlayFab.ClientModels: the request and result types of the client calls the game makes.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	/// <summary>
	/// LoginResult carries only these four fields here, while the SDK's LoginResult also has
	/// EntityToken, InfoResultPayload and SettingsForUser.
	/// </summary>
	public class LoginResult
	{
		public string PlayFabId;
		public string SessionTicket;
		public bool NewlyCreated;
		public DateTime? LastLoginTime;
	}

	public class LoginWithCustomIDRequest
	{
		public string CustomId;
		public bool? CreateAccount;
	}

	public class LoginWithAndroidDeviceIDRequest
	{
		public string TitleId;
		public string AndroidDeviceId;
		public string OS;
		public string AndroidDevice;
		public bool? CreateAccount;
	}

	public class LoginWithFacebookRequest
	{
		public string TitleId;
		public string AccessToken;
		public bool? CreateAccount;
	}

	public class UserDataRecord
	{
		public string Value;
		public DateTime LastUpdated;
		public UserDataPermission? Permission;
	}

	public class UserTitleInfo
	{
		public string DisplayName;
		public DateTime Created;
		public DateTime? LastLogin;
		public DateTime? FirstLogin;
		public bool? isBanned;
	}

	public class UserFacebookInfo
	{
		public string FacebookId;
		public string FullName;
	}

	public class UserAccountInfo
	{
		public string PlayFabId;
		public DateTime Created;
		public UserTitleInfo TitleInfo;
		public UserFacebookInfo FacebookInfo;
	}

	/// <summary>
	/// ItemInstance has no members here, while the SDK's class carries the item's id, instance id,
	/// class, display name and more.
	/// </summary>
	public class ItemInstance
	{
	}

	public class GetUserCombinedInfoRequest
	{
		public string PlayFabId;
		public bool GetAccountInfo = true;
		public bool GetInventory = true;
		public bool GetVirtualCurrency = true;
		public bool GetUserData = true;
		public List<string> UserDataKeys;
		public bool GetReadOnlyData = true;
		public List<string> ReadOnlyDataKeys;
	}

	public class GetUserCombinedInfoResult
	{
		public string PlayFabId;
		public UserAccountInfo AccountInfo;
		public List<ItemInstance> Inventory;
		public Dictionary<string, int> VirtualCurrency;
		public Dictionary<string, UserDataRecord> Data;
		public uint DataVersion;
		public Dictionary<string, UserDataRecord> ReadOnlyData;
		public uint ReadOnlyDataVersion;
	}

	public class GetUserDataRequest
	{
		public string PlayFabId;
		public List<string> Keys;
		public int? IfChangedFromDataVersion;
	}

	public class GetUserDataResult
	{
		public Dictionary<string, UserDataRecord> Data;
		public uint DataVersion;
	}

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
		public List<string> KeysToRemove;
		public UserDataPermission? Permission;
	}

	public class UpdateUserDataResult
	{
		public uint DataVersion;
	}

	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName;
	}

	public class UpdateUserTitleDisplayNameResult
	{
		public string DisplayName;
	}

	public class GetTitleDataRequest
	{
		public List<string> Keys;
	}

	public class GetTitleDataResult
	{
		public Dictionary<string, string> Data;
	}

	public class CatalogItemBundleInfo
	{
		public Dictionary<string, uint> BundledVirtualCurrencies;
	}

	public class CatalogItem
	{
		public string ItemId;
		public string DisplayName;
		public string CustomData;
		public CatalogItemBundleInfo Bundle;
		public string ItemImageUrl;
	}

	public class GetCatalogItemsRequest
	{
		public string CatalogVersion;
	}

	public class GetCatalogItemsResult
	{
		public List<CatalogItem> Catalog;
	}

	public class PlayerLeaderboardEntry
	{
		public string PlayFabId;
		public string DisplayName;
		public int StatValue;
		public int Position;
	}

	public class GetLeaderboardRequest
	{
		public string StatisticName;
		public int StartPosition;
		public int? MaxResultsCount;
	}

	public class GetLeaderboardResult
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
	}

	public class GetLeaderboardAroundCurrentUserRequest
	{
		public string StatisticName;
		public int? MaxResultsCount;
	}

	public class GetLeaderboardAroundCurrentUserResult
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
	}

	public class GetFriendLeaderboardRequest
	{
		public string StatisticName;
		public int StartPosition;
		public int? MaxResultsCount;
	}

	public class FriendInfo
	{
		public string FriendPlayFabId;
		public string TitleDisplayName;
		public UserFacebookInfo FacebookInfo;
	}

	public class GetFriendsListRequest
	{
		public bool? IncludeSteamFriends;
		public bool? IncludeFacebookFriends;
	}

	public class GetFriendsListResult
	{
		public List<FriendInfo> Friends;
	}

	public class ExecuteCloudScriptRequest
	{
		public string FunctionName;
		public object FunctionParameter;
		public bool? GeneratePlayStreamEvent;
	}

	public class ScriptExecutionError
	{
		public string Error;
		public string Message;
	}

	public class ExecuteCloudScriptResult
	{
		public string FunctionName;
		public ScriptExecutionError Error;
	}

	public class GetCloudScriptUrlRequest
	{
		public int? Version;
	}

	public class GetCloudScriptUrlResult
	{
		public string Url;
	}

	public class ValidateGooglePlayPurchaseRequest
	{
		public string ReceiptJson;
		public string Signature;
	}

	public class ValidateGooglePlayPurchaseResult
	{
	}
}
