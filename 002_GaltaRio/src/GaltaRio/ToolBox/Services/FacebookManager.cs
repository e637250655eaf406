/*
 * Wraps the Facebook Unity SDK in a scene singleton. Initialize starts the SDK with the app ID
 * from the current game profile, and the other methods make login, Graph API and app-request calls
 * whose results arrive later through the delegates declared here. Login is deferred: login stores
 * the permissions and callback in fields, and the next OnGUI call runs PerformLogin, which reports
 * through that stored callback. getProfile and getFriends fill the shared m_user record, and its
 * ID also keys the cached InvitableFriendsData. That object follows the Graph paging links by
 * itself and exposes a Status that callers poll instead of receiving a callback.
 */
using UnityEngine;
using System.Collections.Generic;

using Facebook;
using Facebook.Unity;

using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.Utilities;

namespace GaltaRio.ToolBox.Services
{
    public sealed class FacebookManager : SingletonBehaviour<FacebookManager>
    {
        public enum ResultCode { OK = 0, FAILED, USER_CANCEL, BAD_PARAMS };
        /// <summary>
        /// Every result delegate has this shape, and calls in this class pass only the code, so
        /// aError stays null.
        /// </summary>
        public delegate void CallbackLogin(FacebookManager.ResultCode aCode, string aError = null);
        public delegate void CallbackFriends(FacebookManager.ResultCode aCode, string aError = null);
        public delegate void CallbackProfile(FacebookManager.ResultCode aCode, string aError = null);
        public delegate void CallbackFacebookAppRequest(FacebookManager.ResultCode aCode, string aError = null);
        public delegate void CallbackFacebookPostFeed(FacebookManager.ResultCode aCode, string aError = null);
        private delegate void CallbackProfilePicURL(FacebookManager.ResultCode aCode, string aURL, string aError = null);

        /// <summary>
        /// Plain record for the signed-in player and, inside m_friendList, for each friend. Fields
        /// start as empty strings, so a key missing from a response leaves an empty string rather
        /// than null.
        /// </summary>
        public class User
        {
            public string       m_id            = string.Empty;
            public string       m_bizToken      = string.Empty;
            public string       m_nameFirst     = string.Empty;
            public string       m_nameLast      = string.Empty;
            public string       m_gender        = string.Empty;
            public string       m_avatarURL     = string.Empty;
            public List<User>   m_friendList    = new List<User>();
        }
        /// <summary>
        /// Collects invitable friends across Graph result pages. It is returned to the caller
        /// before any page arrives, so Status starts as fetching and changes to Success or Error
        /// only when paging ends.
        /// </summary>
        public class InvitableFriendsData
        {
            public enum RequestStatus { fetching, Success, Error };
            public class InvitableFriendEntry
            {
                public bool IsInvited { get; set; }
                public string FirstName = string.Empty;
                public string LastName = string.Empty;
                /// <summary>
                /// Joins the names with one space, so an entry that has neither name yields a lone
                /// space.
                /// </summary>
                public string FullName { get { return FirstName + " " + LastName; } }
                public string FBID = string.Empty;

                public string AavatarURL = string.Empty;

                /// <summary>
                /// Copies id, first_name, last_name and the nested picture.data.url into a new
                /// entry; each missing key keeps the field's empty default.
                /// </summary>
                public static InvitableFriendEntry CreateFromDictionary(Dictionary<string, object> a_data)
                {
                    InvitableFriendEntry newEntry = new InvitableFriendEntry();
                    object value = null;
                    if (a_data.TryGetValue("id", out value))
                    {
                        newEntry.FBID = value.ToString();
                    }
                    if (a_data.TryGetValue("first_name", out value))
                    {
                        newEntry.FirstName = value.ToString();
                    }
                    if (a_data.TryGetValue("last_name", out value))
                    {
                        newEntry.LastName = value.ToString();
                    }
                    if (a_data.TryGetValue("picture", out value))
                    {
                        if (((Dictionary<string, object>)value).TryGetValue("data", out value))
                        {
                            if (((Dictionary<string, object>)value).TryGetValue("url", out value))
                            {
                                newEntry.AavatarURL = value.ToString();
                            }
                        }
                    }
                    return newEntry;
                }
            }
            private RequestStatus status = RequestStatus.fetching;
            public RequestStatus Status { get { return status; } private set { status = value; } }

            public string PlayerID { get; set; }
            /// <summary>
            /// Grows by one entry per friend on every page and is never cleared, so a fresh fetch
            /// needs a new InvitableFriendsData.
            /// </summary>
            public List<InvitableFriendEntry> FriendList = new List<InvitableFriendEntry>();

            private bool PageSizeModified { get; set; }
            private int pageSize = 10;
            /// <summary>
            /// Setting a different value flags PageSizeModified, so the next paging URL is
            /// rewritten with the new size. For example, changing the default 10 to 100 sets the
            /// flag, but setting 100 a second time does not.
            /// </summary>
            public int PageSize { get { return pageSize; } set { if (pageSize != value) { PageSizeModified = true; pageSize = value; } } }

            /// <summary>
            /// Only the most recent instance that started a first-page request is current; pages
            /// that arrive for any older instance are discarded.
            /// </summary>
            private static InvitableFriendsData currentInstance = null;
            public bool isValid{ get { return currentInstance == this; } }

            /// <summary>
            /// A null or empty URL starts a first-page request and makes this instance current. Any
            /// other URL is a follow-up page, and it is requested only while this instance is still
            /// current.
            /// </summary>
            internal void GetInvitableFriends(string a_NextURL)
            {
                if(string.IsNullOrEmpty(a_NextURL))
                {
                    currentInstance = this;
                    // The first page asks for PageSize entries, with pictures sized by
                    // PROFILE_PIC_WIDTH and PROFILE_PIC_HEIGHT.
                    FB.API("/me/invitable_friends?fields=id,first_name,last_name,picture.width(" + PROFILE_PIC_WIDTH + ").height(" + PROFILE_PIC_HEIGHT + "),gender&limit="+PageSize+"&offset=0", HttpMethod.GET, (IGraphResult aResponse) =>
                    {
                        OnFBInviteResult(aResponse);
                    });
                }
                else if(isValid)
                {
                    FB.API(a_NextURL, HttpMethod.GET, (IGraphResult aResponse) =>
                    {
                        OnFBInviteResult(aResponse);
                    });
                }
            }

            private void OnFBInviteResult(IGraphResult aResponse)
            {
                // Drops the response when another instance has started since, so a stale fetch
                // neither adds entries nor changes Status.
                if (!isValid)
                {
                    return;
                }
                // An error ends paging with Status Error, and entries from earlier pages stay in
                // FriendList.
                if (!string.IsNullOrEmpty(aResponse.Error))
                {
                    Debug.LogError("FBAPI: getFriends: Error: " + aResponse.Error);
                    Status = RequestStatus.Error;
                    return;
                }
                IDictionary<string, object> dict = aResponse.ResultDictionary;
                if (dict.ContainsKey("data"))
                {
                    List<object> friendList = dict["data"] as List<object>;
                    if (friendList != null)
                    {
                        foreach (var friend in friendList)
                        {
                            Dictionary<string, object> friendDictionary = friend as Dictionary<string, object>;
                            if (friendDictionary != null)
                            {
                                FriendList.Add(InvitableFriendEntry.CreateFromDictionary(friendDictionary));
                            }
                        }
                    }
                }
                // A next link means more pages: it is requested here and Status stays fetching.
                // Without a next link, or without a paging block at all, the fetch is complete.
                if (dict.ContainsKey("paging"))
                {
                    Dictionary<string, object> paging = dict["paging"] as Dictionary<string, object>;
                    object value = null;
                    if (paging.TryGetValue("next", out value))
                    {
                        string url = value.ToString();
                        // We need to Modify URL if page size is modified
                        if(PageSizeModified)
                        {
                            PageSizeModified = false;
                            // Keeps everything before limit=, inserts the new PageSize, and
                            // resumes at &after=, so anything between the two is dropped. For
                            // example, ...&limit=10&after=abc with PageSize 25 becomes
                            // ...&limit=25&after=abc. When either marker is missing the link is
                            // followed unchanged, and the flag is cleared in both cases.
                            int limitPos = url.IndexOf("limit=");
                            int afterPos = url.IndexOf("&after=");
                            if(limitPos != -1 && afterPos != -1)
                            {
                                string limitSubstr = url.Substring(0, limitPos);
                                limitSubstr += "limit=" + PageSize;
                                limitSubstr += url.Substring(afterPos);
                                GetInvitableFriends(limitSubstr);
                            }
                            else
                            {
                                GetInvitableFriends(url);
                            }
                        }
                        else
                        {
                            GetInvitableFriends(url);
                        }
                    }
                    else
                    {
                        Status = RequestStatus.Success;
                    }
                }
                else
                {
                    Status = RequestStatus.Success;
                }
            }
        }

        /// <summary>
        /// Version segment that getProfilePictureURLByFBID puts into the picture URLs it builds.
        /// </summary>
        const string kGraphAPIVersion = "v2.6";
        const int PROFILE_PIC_WIDTH = 200;
        const int PROFILE_PIC_HEIGHT = 200;
        public const int GET_FRIENDS_PAGESIZE = 100;
        public const int MAXIMUM_INVITES_AT_A_TIME = 50;
        //////////////////////////////////////////////////////////////////////////
        // We'll assign our Premissions here.
        //////////////////////////////////////////////////////////////////////////
        public static readonly List<string> _kFBRequiredPermissions = new List<string>() {
            "public_profile"
           ,"user_friends"
        };
        //////////////////////////////////////////////////////////////////////////
        private static string _kFBAppID
        { 
            get
            {
                // Reads the current profile on every access. CurrentGameProfile returns null when
                // no GameProfileHandler exists in the scene, so a handler has to be present before
                // Initialize runs.
                return GameProfileHandler.CurrentGameProfile.FacebookAppID; 
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public User     m_user = new User();

        /// <summary>
        /// Set by login and consumed by the next OnGUI call, which starts the actual login from
        /// Unity's GUI callback.
        /// </summary>
        private bool    m_bInitiateLoginSequence;

        /// <summary>
        /// Permissions and callback from the latest login call. PerformLogin's response handler
        /// reads m_aCallback only when the SDK answers, so a second login before then replaces the
        /// callback that receives the result.
        /// </summary>
        private IEnumerable<string>             m_aPermissions;
        private FacebookManager.CallbackLogin   m_aCallback;
        //////////////////////////////////////////////////////////////////////////

        public string   m_accessToken { get { if (AccessToken.CurrentAccessToken != null){ return AccessToken.CurrentAccessToken.TokenString; } return null; } }
        public bool     m_isReady { get { return Facebook.Unity.FB.IsInitialized; } }
        public bool     m_isLoggedIn { get { return FB.IsLoggedIn; } }

        private void OnInitComplete()
        {
        }
        //////////////////////////////////////////////////////////////////////////

        protected override void Initialize()
        {
            base.Initialize();

            // On WebGL the SDK is not started here; Init is public and can start it with an
            // explicit app ID.
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                Instance.Init(_kFBAppID);
            }
        }

        //////////////////////////////////////////////////////////////////////////

        public void Init(string aAppID)
        {
            // Passes fixed SDK options, the en_US locale and OnInitComplete as the completion
            // callback; m_isReady reports when initialization has finished.
            FB.Init(aAppID
                , true
                , true
                , true
                , false
                , true
                , null
                , "en_US"
                , null
                , OnInitComplete
                );
        }

        public void OnGUI()
        {
            // The flag is cleared before PerformLogin, so the login starts only once even though
            // OnGUI can run several times per frame.
            if (m_bInitiateLoginSequence)
            {
                m_bInitiateLoginSequence = false;
                PerformLogin();
            }
        }

        //////////////////////////////////////////////////////////////////////////

        private void PerformLogin()
        {
            // An existing session is reported as OK at once, without requesting m_aPermissions
            // again; only the user ID is copied from the current token.
            if (FB.IsLoggedIn)
            {
                m_user.m_id = AccessToken.CurrentAccessToken.UserId;

                foreach (string aPermission in AccessToken.CurrentAccessToken.Permissions)
                {
                }
                m_aCallback(ResultCode.OK);
                return;
            }

            FB.LogInWithReadPermissions(m_aPermissions,
            delegate(ILoginResult aResult)
            {
                if (aResult == null)
                {
                    Debug.LogError("FBAPI: Login: Null response from FB SDK! Aborting!");
                    m_aCallback(ResultCode.FAILED);
                    return;
                }

                if (!string.IsNullOrEmpty(aResult.Error))
                {
                    Debug.LogError("FBAPI: Login: Failed!");
                    Debug.LogError("FBAPI: Login: Error: " + aResult.Error);
                    // A failed login that still left a token behind is logged out before FAILED is
                    // reported.
                    if (AccessToken.CurrentAccessToken != null)
                    {
                        FB.LogOut();
                    }
                    m_aCallback(ResultCode.FAILED);
                }
                else if (aResult.Cancelled)
                {
                    m_aCallback(ResultCode.USER_CANCEL);
                    return;
                }
                else
                {
                    // A result with neither an error nor a cancel counts as success only if the
                    // SDK also reports a logged-in session.
                    if (FB.IsLoggedIn)
                    {
                        m_user.m_id = AccessToken.CurrentAccessToken.UserId;

                        foreach (string aPermission in AccessToken.CurrentAccessToken.Permissions)
                        {
                        }

                        m_aCallback(ResultCode.OK);
                    }
                    else
                    {
                        Debug.LogError("FBAPI: Login: Failed!");
                        Debug.LogError("FBAPI: Login: Error: " + aResult.Error);
                        m_aCallback(ResultCode.FAILED);
                        return;
                    }
                }
            });
        }
        //////////////////////////////////////////////////////////////////////////

        public void logout()
        {
            FB.LogOut();
        }

        /// <summary>
        /// Only records the request, and nothing happens until the next OnGUI. With a null callback
        /// the permissions are still stored, but no login is started.
        /// </summary>
        public void login(IEnumerable<string> aPermissions, CallbackLogin aCallback)
        {
            m_aPermissions  = aPermissions;
            m_aCallback     = aCallback;

            if (m_aCallback != null)
            {
                m_bInitiateLoginSequence = true;
            }
        }

        //////////////////////////////////////////////////////////////////////////

        private string cleanupFBResponseString(string aInput)
        {
            // Decodes escape sequences with TextUtil.decodeUnicode, then turns escaped slashes
            // back into plain ones; for example, a\/b becomes a/b.
            return TextUtil.decodeUnicode(aInput).Replace("\\/", "/");
        }

        /// <summary>
        /// Builds a Graph picture URL from kGraphAPIVersion, the ID and the size. With ID 123 and
        /// the default sizes, the path ends in /123/picture?width=200&amp;height=200.
        /// </summary>
        public static string getProfilePictureURLByFBID(string aFacebookID, int aW = PROFILE_PIC_WIDTH, int aH = PROFILE_PIC_HEIGHT)
        {
            return string.Format("https://graph.facebook.com/{0}/{1}/picture?width={2}&height={3}", kGraphAPIVersion,
                aFacebookID, aW, aH);
        }

        public void getProfile(CallbackProfile aCallback)
        {
            // picture is not among the requested fields, so the nested picture branch applies only
            // if the response carries it anyway. Otherwise the avatar URL is built from the ID
            // stored just above, or from the earlier m_id when the response has no id.
            FB.API("/me?fields=id,token_for_business,first_name,last_name,gender", HttpMethod.GET, (IGraphResult aResponse) =>
            {
                if (!string.IsNullOrEmpty(aResponse.Error))
                {
                    Debug.LogError("FBAPI: getProfile: Error: " + aResponse.Error);
                    aCallback(ResultCode.FAILED);
                }
                else
                {
                    IDictionary<string, object> dict = aResponse.ResultDictionary;
                    object value = null;
                    if (dict.TryGetValue("id", out value))
                    {
                        m_user.m_id = value.ToString();
                    }
                    if (dict.TryGetValue("token_for_business", out value))
                    {
                        m_user.m_bizToken = value.ToString();
                    }
                    if (dict.TryGetValue("first_name", out value))
                    {
                        m_user.m_nameFirst = value.ToString();
                    }
                    if (dict.TryGetValue("last_name", out value))
                    {
                        m_user.m_nameLast = value.ToString();
                    }
                    if (dict.TryGetValue("gender", out value))
                    {
                        m_user.m_gender = value.ToString();
                    }
                    if (dict.TryGetValue("picture", out value))
                    {
                        if (((Dictionary<string, object>)value).TryGetValue("data", out value))
                        {
                            if (((Dictionary<string, object>)value).TryGetValue("url", out value))
                            {
                                m_user.m_avatarURL = value.ToString();
                            }
                        }
                    }
                    else
                    {
                        m_user.m_avatarURL = getProfilePictureURLByFBID(m_user.m_id);
                    }
                    aCallback(ResultCode.OK);
                }
            });
        }

        public void getFriends(CallbackFriends aCallback)
        {
            // Fetches up to 1000 friends in one request and does not follow paging links.
            FB.API("/me/friends?fields=id,first_name,last_name,gender&limit=1000&offset=0", HttpMethod.GET, (IGraphResult aResponse) =>
            {
                if (!string.IsNullOrEmpty(aResponse.Error))
                {
                    Debug.LogError("FBAPI: getFriends: Error: " + aResponse.Error);
                    aCallback(ResultCode.FAILED);
                    return;
                }
                IDictionary<string, object> dict = aResponse.ResultDictionary;
                // The old friend list is cleared only once a data list is present. If the response
                // has no data list, neither the list nor the callback is touched.
                if (dict.ContainsKey("data"))
                {
                    List<object> friendList = dict["data"] as List<object>;
                    if (friendList != null)
                    {
                        m_user.m_friendList.Clear();
                        foreach (var friend in friendList)
                        {
                            Dictionary<string, object> friendDictionary = friend as Dictionary<string, object>;
                            User aUser = new User();
                            object value = null;
                            if (friendDictionary.TryGetValue("id", out value))
                            {
                                aUser.m_id = value.ToString();
                            }
                            if (friendDictionary.TryGetValue("first_name", out value))
                            {
                                aUser.m_nameFirst = value.ToString();
                            }
                            if (friendDictionary.TryGetValue("last_name", out value))
                            {
                                aUser.m_nameLast = value.ToString();
                            }
                            if (friendDictionary.TryGetValue("gender", out value))
                            {
                                aUser.m_gender = value.ToString();
                            }

                            // Like getProfile, falls back to a built picture URL when the entry
                            // has no picture key.
                            if (friendDictionary.TryGetValue("picture", out value))
                            {
                                if (((Dictionary<string, object>)value).TryGetValue("data", out value))
                                {
                                    if (((Dictionary<string, object>)value).TryGetValue("url", out value))
                                    {
                                        aUser.m_avatarURL = value.ToString();
                                    }
                                }
                            }
                            else
                            {
                                aUser.m_avatarURL = getProfilePictureURLByFBID(aUser.m_id);
                            }
                            m_user.m_friendList.Add(aUser);
                        }
                        aCallback(ResultCode.OK);
                    }
                }
            });
        }
        /// <summary>
        /// Cached fetch, reused across calls while it belongs to the same player and has not
        /// failed.
        /// </summary>
        private InvitableFriendsData m_invitableFriendsData = null;
        public InvitableFriendsData GetInvitableFriends(int a_iLimit = 100)
        {
            // A new fetch starts when nothing is cached, the last fetch failed, or m_user.m_id
            // changed. A fetch that is still running or already finished is returned as it is;
            // only its PageSize is updated, which affects later page requests only. For example, a
            // first call with 100 changes the size from 10, so the first next link is rewritten
            // with limit=100.
            if (m_invitableFriendsData == null || m_invitableFriendsData.Status == InvitableFriendsData.RequestStatus.Error || m_invitableFriendsData.PlayerID != m_user.m_id)
            {
                m_invitableFriendsData = new InvitableFriendsData();
                m_invitableFriendsData.PlayerID = m_user.m_id;
                m_invitableFriendsData.PageSize = a_iLimit;
                m_invitableFriendsData.GetInvitableFriends(null);
            }
            else
            {
                m_invitableFriendsData.PageSize = a_iLimit;
            }
            return m_invitableFriendsData;
        }

        public void AppRequest(string a_Message,
                                IEnumerable<string> a_To = null,
                                IEnumerable<object> a_Filters = null,
                                IEnumerable<string> a_ExcludeIds = null,
                                int? a_MaxRecipients = null,
                                string a_Data = "",
                                string a_Title = "",
                                CallbackFacebookAppRequest a_Callback = null)
        {
            FB.AppRequest(a_Message, a_To, a_Filters, a_ExcludeIds, a_MaxRecipients, a_Data, a_Title, delegate (IAppRequestResult result)
            {
                // Any error reports FAILED. Otherwise a cancelled value of true reports
                // USER_CANCEL, and false or a missing key reports OK. a_Callback is optional in
                // every branch.
                if (result.Error != null)
                {
                    Debug.LogError("FBAPI: AppRequest: Error: " + result.Error);
                    if (a_Callback != null)
                    {
                        a_Callback(ResultCode.FAILED);
                    }                    
                }
                else
                {
                    object isCanceled;
                    if (result.ResultDictionary.TryGetValue("cancelled", out isCanceled))
                    {
                        if ((bool)isCanceled)
                        {
                            if (a_Callback != null)
                            {
                                a_Callback(ResultCode.USER_CANCEL);
                            }
                        }
                        else
                        {
                            if (a_Callback != null)
                            {
                                a_Callback(ResultCode.OK);
                            }
                        }
                    }
                    else
                    {
                        if (a_Callback != null)
                        {
                            a_Callback(ResultCode.OK);
                        }
                    }
                }
            }
            );
        }

        public void PostFeed(string a_ToId = "",
                                string a_Link = "",
                                string a_LinkName = "",
                                string a_LinkCaption = "",
                                string a_LinkDescription = "",
                                string a_Picture = "",
                                string a_MediaSource = "",
                                string a_ActionName = "",
                                string a_ActionLink = "",
                                string a_Reference = "",
                                Dictionary<string, string[]> a_FeedProperties = null,
                                CallbackFacebookPostFeed a_Callback = null)
        {
        }
    }
}
