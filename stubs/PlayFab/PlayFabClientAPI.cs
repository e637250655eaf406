// Stands in for the PlayFab SDK's PlayFabClientAPI: each call goes to the in-process backend (PlayFabBackend) and its
// answer comes back like a web reply, on a later frame on the main thread (see PendingCalls), to the result callback or
// the error callback. The session ticket of the last sign-in is kept here and sent with every later call.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
	public delegate void ErrorCallback(PlayFabError error);

	public static class PlayFabClientAPI
	{
		public delegate void ProcessApiCallback<TResult>(TResult result);

		private static string s_sessionTicket;

		/// <summary>
		/// customData is dropped here and by every call below, whereas the PlayFab SDK hands it
		/// back on the result's CustomData.
		/// </summary>
		public static void LoginWithCustomID(LoginWithCustomIDRequest request, ProcessApiCallback<LoginResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Login(() => PlayFabBackend.LoginWithCustomID(request), resultCallback, errorCallback);
		}

		public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, ProcessApiCallback<LoginResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Login(() => PlayFabBackend.LoginWithAndroidDeviceID(request), resultCallback, errorCallback);
		}

		public static void LoginWithFacebook(LoginWithFacebookRequest request, ProcessApiCallback<LoginResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Login(() => PlayFabBackend.LoginWithFacebook(request), resultCallback, errorCallback);
		}

		public static void GetUserCombinedInfo(GetUserCombinedInfoRequest request, ProcessApiCallback<GetUserCombinedInfoResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.GetUserCombinedInfo(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void GetUserReadOnlyData(GetUserDataRequest request, ProcessApiCallback<GetUserDataResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.GetUserReadOnlyData(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void UpdateUserData(UpdateUserDataRequest request, ProcessApiCallback<UpdateUserDataResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.UpdateUserData(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, ProcessApiCallback<UpdateUserTitleDisplayNameResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.UpdateUserTitleDisplayName(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void GetTitleData(GetTitleDataRequest request, ProcessApiCallback<GetTitleDataResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.GetTitleData(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void GetCatalogItems(GetCatalogItemsRequest request, ProcessApiCallback<GetCatalogItemsResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.GetCatalogItems(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void GetLeaderboard(GetLeaderboardRequest request, ProcessApiCallback<GetLeaderboardResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.GetLeaderboard(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void GetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserRequest request, ProcessApiCallback<GetLeaderboardAroundCurrentUserResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.GetLeaderboardAroundCurrentUser(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void GetFriendLeaderboard(GetFriendLeaderboardRequest request, ProcessApiCallback<GetLeaderboardResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.GetFriendLeaderboard(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void GetFriendsList(GetFriendsListRequest request, ProcessApiCallback<GetFriendsListResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.GetFriendsList(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, ProcessApiCallback<ExecuteCloudScriptResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.ExecuteCloudScript(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void GetCloudScriptUrl(GetCloudScriptUrlRequest request, ProcessApiCallback<GetCloudScriptUrlResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.GetCloudScriptUrl(s_sessionTicket, request), resultCallback, errorCallback);
		}

		public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, ProcessApiCallback<ValidateGooglePlayPurchaseResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			Call(() => PlayFabBackend.ValidateGooglePlayPurchase(s_sessionTicket, request), resultCallback, errorCallback);
		}

		private static void Login(Func<LoginResult> a_login, ProcessApiCallback<LoginResult> a_resultCallback, ErrorCallback a_errorCallback)
		{
			Call(() =>
			{
				LoginResult result = a_login();
				s_sessionTicket = result.SessionTicket;
				return result;
			}, a_resultCallback, a_errorCallback);
		}

		private static void Call<TResult>(Func<TResult> a_work, ProcessApiCallback<TResult> a_resultCallback, ErrorCallback a_errorCallback)
		{
			PendingCalls.Enqueue(() =>
			{
				TResult result;
				try
				{
					result = a_work();
				}
				catch (PlayFabBackend.Refusal refusal)
				{
					if (a_errorCallback != null)
						a_errorCallback(refusal.Error);
					return;
				}
				if (a_resultCallback != null)
					a_resultCallback(result);
			});
		}
	}
}
