/*
 * Static wrappers around the PlayFab client API, plus a singleton that holds login and in-app
 * purchase catalogue state. Most wrappers build a request, send it, and report through one
 * callback that gets (result, null) on success or (null, error) on failure. Initialize copies the
 * title ID from the current game profile into PlayFabSettings. The two login methods also set that
 * ID on their own requests. RetrieveCatalogue fills IAPs and sets AreIAPItemsRetrieved, retrying a
 * failed fetch up to three times. GetIAPItemByID needs that fetch to have succeeded first.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using GaltaRio.ToolBox.Framework;
using UnityEngine;

namespace GaltaRio.ToolBox.Services
{
    public class PlayFabManager : SingletonBehaviour<PlayFabManager>
    {
        /// <summary>
        /// Static, so it is shared across the whole process; addListener rejects null and duplicate
        /// entries.
        /// </summary>
        private static List<IListener> _listeners = new List<IListener>();

        #region - PlayFab AppID -
		/// <summary>
		/// Read from the current game profile on every access, so a profile switch changes the ID
		/// used by later logins.
		/// </summary>
		string _kTitleID
        {
            get
            {
                return GameProfileHandler.CurrentGameProfile.PlayFabAppID;
            }
        }
        #endregion
        const string _kPublisherID = "";
        /// <summary>
        /// Catalogue version used by the parameterless RetrieveCatalogue and by every retry after a
        /// failure.
        /// </summary>
        const string CATALOGUE_DEFAULT = "Chips";

        public static void addListener(IListener aListener)
        {
            if (aListener != null && !_listeners.Contains(aListener))
            {
                _listeners.Add(aListener);
            }
        }

        public static void removeListener(IListener aListener)
        {
            if (aListener != null)
            {
                _listeners.Remove(aListener);
            }
        }

        /// <summary>
        /// Calls listeners in the order they were added; removing a listener from inside its own
        /// callback would modify the list during the foreach.
        /// </summary>
        private static void _broadcastTitleDataRetrieved(PlayFabError a_error)
        {
            foreach (IListener l in _listeners)
            {
                l.onPlayFabTitleDataRetrieved(a_error);
            }
        }

        /// <summary>
        /// With a null callback it returns before any request is sent, so no network call is made.
        /// </summary>
        public static void GetFriendLeaderboard(string a_strStatisticName, int iCount, Action<GetLeaderboardResult, PlayFabError> a_resultCallback)
        {
            if (a_resultCallback == null)
                return;

            PlayFabClientAPI.GetFriendLeaderboard(
                new GetFriendLeaderboardRequest() { StatisticName = a_strStatisticName, MaxResultsCount = iCount },
                (GetLeaderboardResult result) =>
                {
                    a_resultCallback.Invoke(result, null);
                },
                (PlayFabError error) =>
                {
                    a_resultCallback.Invoke(null, error);
                }, null);
        }

        /// <summary>
        /// Same null-callback early return and (result, null) / (null, error) convention as
        /// GetFriendLeaderboard.
        /// </summary>
        public static void GetLeaderboardAroundCurrentUser(string a_strStatisticName, int iCount, Action<GetLeaderboardAroundCurrentUserResult, PlayFabError> a_resultCallback)
        {
            if (a_resultCallback == null)
                return;

            PlayFabClientAPI.GetLeaderboardAroundCurrentUser(new GetLeaderboardAroundCurrentUserRequest()
            {
                StatisticName = a_strStatisticName,
                MaxResultsCount = iCount
            },
            (GetLeaderboardAroundCurrentUserResult result) =>
            {
                a_resultCallback.Invoke(result, null);
            },
            (PlayFabError error) =>
            {
                a_resultCallback.Invoke(null, error);
            }, null);
        }

        public static void GetLeaderboard(string a_strStatisticName, int iCount, Action<GetLeaderboardResult, PlayFabError> a_resultCallback)
        {
            if (a_resultCallback == null)
                return;

            PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest() { StatisticName = a_strStatisticName, MaxResultsCount = iCount },
                (GetLeaderboardResult result) =>
                {
                    a_resultCallback.Invoke(result, null);
                },
                (PlayFabError error) =>
                {
                    a_resultCallback.Invoke(null, error);
                }, null);
        }

        /// <summary>
        /// Forwarded from the FacebookManager singleton; PlayFabManager keeps no readiness state of
        /// its own.
        /// </summary>
        public bool m_isReady
        {
            get
            {
                return SingletonBehaviour<FacebookManager>.Instance.m_isReady;
            }
        }

        public enum AccountType
        {
            UNKNOWN,
            GUEST,
            FACEBOOK
        }

        /// <summary>
        /// Contract for objects registered through addListener.
        /// </summary>
        public interface IListener
        {
            void onPlayFabUserDataUpdateComplete(PlayFabErrorCode aCode);
            void onPlayFabDisplayNameUpdateComplete(PlayFabErrorCode aCode);
            void onPlayFabTitleDataRetrieved(PlayFabError a_error);
            void OnNotification(string a_strNotificationText);
        }

        private string m_strDeviceToken = string.Empty;

        public PlayFabManager()
        {
        }

        /// <summary>
        /// Starts as an empty string; only this class can assign it.
        /// </summary>
        public string DeviceToken
        {
            get
            {
                return m_strDeviceToken;
            }
            private set
            {
                m_strDeviceToken = value;
            }
        }

        /// <summary>
        /// In debug builds PlayFab logging is raised to All; release builds keep the SDK's own log
        /// level.
        /// </summary>
        protected override void Initialize()
        {
            PlayFabSettings.TitleId = _kTitleID;

            if (Debug.isDebugBuild)
            {
                PlayFabSettings.LogLevel = PlayFabLogLevel.All;
            }
        }

        /// <summary>
        /// Logs the HTTP code and status, then the PlayFab error code and message, then one line
        /// per detail message under each detail key. aError is dereferenced directly, so it must
        /// not be null.
        /// </summary>
        public static void DumpError(PlayFabError aError, string aPrefix)
        {
            Debug.LogError("PlayFabManager: " + aPrefix + ": HTTP: " + aError.HttpCode + " (" + aError.HttpStatus + ")");
            Debug.LogError("PlayFabManager: " + aPrefix + ": Error: " + aError.Error.ToString() + " (" + aError.ErrorMessage + ")");

            if (aError.ErrorDetails != null)
            {
                foreach (var pair in aError.ErrorDetails)
                {
                    foreach (var msg in pair.Value)
                    {
                        Debug.LogError("PlayFabManager: " + aPrefix + ": " + pair.Key + ": " + msg);
                    }
                }
            }
        }

        /// <summary>
        /// Always asks PlayFab to generate a PlayStream event. aCallback is invoked without a null
        /// check, so callers must supply one.
        /// </summary>
        public static void ExecuteCloudScript(string aFunctionName, Dictionary<string, object> aParams, Action<ExecuteCloudScriptResult, PlayFabError> aCallback)
        {
            PlayFabClientAPI.ExecuteCloudScript(
                new ExecuteCloudScriptRequest() { FunctionName = aFunctionName, FunctionParameter = aParams, GeneratePlayStreamEvent = true },
                (ExecuteCloudScriptResult aResult) =>
                {
                    aCallback.Invoke(aResult, null);
                },
                (PlayFabError aError) =>
                {
                    aCallback.Invoke(null, aError);
                },
                null
            );
        }

        /// <summary>
        /// Each bit turns on one Get* switch in GetUserCombinedInfoByPlayfabID. For example,
        /// AccountInfo | VirtualCurrency = 1 | 4 = 5 sets GetAccountInfo and GetVirtualCurrency and
        /// leaves the other three false.
        /// </summary>
        [Flags]
        public enum UserCombinedInfoFlags
        {
            None = 0,
            AccountInfo = 1 << 0,
            Inventory = 1 << 1,
            VirtualCurrency = 1 << 2,
            UserData = 1 << 3,
            ReadOnlyUserData = 1 << 4,

            All = AccountInfo | Inventory | VirtualCurrency | UserData | ReadOnlyUserData
        }

        /// <summary>
        /// Each flag is tested with a bitwise AND, and the two key lists are passed through
        /// unchanged, null included. A null callback returns before the request is built.
        /// </summary>
        public static void GetUserCombinedInfoByPlayfabID (string a_strPlayfabID, Action<GetUserCombinedInfoResult, PlayFabError> a_callabck, UserCombinedInfoFlags a_flags = UserCombinedInfoFlags.All, List<string> a_lstUserData = null, List<string> a_lstUserDataReadOnly = null)
        {
            if (a_callabck == null)
                return;

            var request = new GetUserCombinedInfoRequest() 
            { 
                PlayFabId = a_strPlayfabID, 
                UserDataKeys = a_lstUserData, 
                ReadOnlyDataKeys = a_lstUserDataReadOnly, 
                GetAccountInfo = (a_flags & UserCombinedInfoFlags.AccountInfo) != 0, 
                GetInventory = (a_flags & UserCombinedInfoFlags.Inventory) != 0, 
                GetVirtualCurrency = (a_flags & UserCombinedInfoFlags.VirtualCurrency) != 0, 
                GetUserData = (a_flags & UserCombinedInfoFlags.UserData) != 0, 
                GetReadOnlyData = (a_flags & UserCombinedInfoFlags.ReadOnlyUserData) != 0 
            };

            PlayFabClientAPI.GetUserCombinedInfo(request, (GetUserCombinedInfoResult a_result) => 
            {
                a_callabck.Invoke(a_result, null);
            },
                (PlayFabError a_error) => 
                {
                    a_callabck.Invoke(null, a_error);
                }, null);
        }
        
        /// <summary>
        /// All arguments except the callback are optional and go into the request as given;
        /// a_callabck has no null check.
        /// </summary>
        public static void GetUserReadonlyData(Action<GetUserDataResult, PlayFabError> a_callabck, string a_userID = null, int? a_iVersion = null, List<string> a_keys = null)
        {
            PlayFabClientAPI.GetUserReadOnlyData(new GetUserDataRequest() { PlayFabId = a_userID, IfChangedFromDataVersion = a_iVersion, Keys = a_keys }, (GetUserDataResult result) =>
                {
                    a_callabck.Invoke(result, null);
                }, (PlayFabError a_error) =>
                    {
                        a_callabck.Invoke(null, a_error);
                    }, null);
        }

        private void _doCommonPostLoginTasks(LoginResult aResult)
        {
        }

        #region - IAP Listing -
        /// <summary>
        /// Retrieve the current version of the catelogue currently in use.
        /// </summary>
        public void RetrieveCatalogue()
        {
            // Goes through the named overload with the default catalogue name.
            RetrieveCatalogue(CATALOGUE_DEFAULT);
        }

        /// <summary>
        /// Both outcomes land in instance handlers, so the retry counter and IAP list live on this
        /// singleton.
        /// </summary>
        public void RetrieveCatalogue(string a_strCatalogueName)
        {
            PlayFabClientAPI.GetCatalogItems(new PlayFab.ClientModels.GetCatalogItemsRequest() { CatalogVersion = a_strCatalogueName },
            onRetrieveCatalogueSuccess, OnRetrieveCatalogueError, null);
        }

        /// <summary>
        /// A few number of extra retries until we give up.
        /// </summary>
        const int IAPListingRetryMaxCount = 3;
        /// <summary>
        /// Reset to 0 on success and after the last retry fails.
        /// </summary>
        int IAPListingRetryCurrentCount = 0;
      
        /// <summary>
        /// Retries always fetch the default catalogue, even if the failed call asked for another
        /// name. Trace: failures with the counter at 0, 1 and 2 each bump it and retry. The fourth
        /// failure finds it at 3 and falls to the else branch, so at most four requests are made.
        /// </summary>
        private void OnRetrieveCatalogueError(PlayFabError error)
        {
            if (IAPListingRetryCurrentCount < IAPListingRetryMaxCount)
            {
                IAPListingRetryCurrentCount++;
                RetrieveCatalogue();
            }

            // When the third retry also fails, the error is logged and the counter drops back to
            // 0, so a later explicit retrieval starts a new round of 3 retries.
            else
            {
                DumpError(error, "catalogue");
                IAPListingRetryCurrentCount = 0;
            }
        }

        /// <summary>
        /// Builds a fresh list instead of clearing the old one, so a list reference taken earlier
        /// keeps the previous items.
        /// </summary>
        private void onRetrieveCatalogueSuccess(GetCatalogItemsResult result)
        {
            IAPListingRetryCurrentCount = 0;
            IAPs = new List<IAPItem>();

            foreach (CatalogItem catalogItem in result.Catalog)
            {
                // Goes through the virtual factory so a subclass can fill the list with its own
                // IAPItem type; LoadCustomData runs only after CatalogItem is assigned.
                IAPItem RetrivedIAP = CreateIAPItem();
                RetrivedIAP.CatalogItem = catalogItem;
                RetrivedIAP.LoadCustomData();
                IAPs.Add(RetrivedIAP);
            }

            AreIAPItemsRetrieved = true;
        }

        /// <summary>
        /// Override point for subclasses that need a derived IAPItem.
        /// </summary>
        protected virtual IAPItem CreateIAPItem()
        {
            return new IAPItem();
        }

        #endregion

        /// <summary>
        /// Stays false, and IAPs stays null, until the first successful catalogue fetch.
        /// </summary>
        public bool AreIAPItemsRetrieved { get; private set; }
        public List<IAPItem> IAPs { get; private set; }

        /// <summary>
        /// Sign in to playfab with the current device ID.
        /// </summary>
        /// <param name="OnPlayfabLoginCallback">Callback executed when playfab sign-in is done (successfull or not).</param>
        public void LoginAsGuest(Action<LoginResult, PlayFabError> OnPlayfabLoginCallback)
        {
            // Logs in by the Android device-ID call using SystemInfo.deviceUniqueIdentifier.
            // CreateAccount = true makes PlayFab create an account when this ID has none.
            LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest();
            request.TitleId = _kTitleID;
            request.AndroidDeviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            request.AndroidDevice = UnityEngine.SystemInfo.deviceModel;
            request.OS = UnityEngine.SystemInfo.operatingSystem;
            request.CreateAccount = true;

            PlayFabClientAPI.ProcessApiCallback<LoginResult> callback = delegate(LoginResult loginResult)
                {
                    if (OnPlayfabLoginCallback != null)
                    {
                        OnPlayfabLoginCallback(loginResult, null);
                    }
                };

            // On failure the error is logged through DumpError before the optional callback gets
            // (null, error).
            PlayFabClientAPI.LoginWithAndroidDeviceID(request,
                callback,
                delegate(PlayFabError error)
                {
                    DumpError(error, "login");

                    if (OnPlayfabLoginCallback != null)
                    {
                        OnPlayfabLoginCallback(null, error);
                    }
                }, null
            );
        }

        /// <summary>
        /// Unlike LoginAsGuest, a failure is not logged here; it only reaches the optional
        /// callback.
        /// </summary>
        public void LoginAsFacebook(string a_facebookAccessToken, Action<LoginResult, PlayFabError> a_onLogin)
        {
            PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest() { AccessToken = a_facebookAccessToken, TitleId = _kTitleID, CreateAccount = true }, (LoginResult a_result) =>
                {
                    if (a_onLogin != null)
                        a_onLogin.Invoke(a_result, null);
                }, (PlayFabError a_error) =>
                    {
                        if (a_onLogin != null)
                            a_onLogin.Invoke(null, a_error);
                    }, null);
        }

        /// <summary>
        /// Exact, case-sensitive match on the catalogue ItemId; returns null when nothing matches.
        /// IAPs is null before the catalogue arrives, so calling this earlier throws.
        /// </summary>
        internal IAPItem GetIAPItemByID(string a_strItemID)
        {
            return IAPs.Find(a_item => string.Equals(a_item.CatalogItem.ItemId, a_strItemID));
        }
    }
}
