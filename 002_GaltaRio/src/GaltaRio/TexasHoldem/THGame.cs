/*
 * Runs the poker app's top-level flow and the state that several screens share. Init sets up
 * message boxes, purchases and a Photon client that a coroutine polls, then subscribes to the
 * title-data event and enters the first state. After the splash screen, the maintenance and build
 * checks lead to login. A successful login starts push, ad, Pandora and Facebook work, replays
 * pending notifications and passes through the terms screen to the main menu. Per-mode table
 * options, the 60-second profile cache, notification dialogs, table joins and purchase validation
 * all depend on the state objects and flags kept here.
 */
using System;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.SimpleJson;
using GaltaRio.PokerParty;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Framework;
using GaltaRio.TexasHoldem.UI;
using GaltaRio.ToolBox.CardUtils;
using static GaltaRio.ToolBox.PokerUtils.Poker;
using GaltaRio.ToolBox.Services;
using GaltaRio.ToolBox.Utilities;
using GaltaRio.TexasHoldem.Localization;
using Unibill;
using Unibill.Impl;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace GaltaRio.TexasHoldem
{
    /// <summary>
    /// Serializable so that the inspector-set fields below, such as the message box prefab, cache
    /// size and default Holdem data, are stored with the object. The static accessors reach this
    /// object only through Instance, so it must be the registered Game instance.
    /// </summary>
    [System.Serializable]
    public class THGame : Game, PushNotificationManager.IListener
    {
        /// <summary>
        /// Lifetime in seconds of a cached profile, measured against Time.time in FetchProfile.
        /// Older entries are fetched again and overwritten, not removed.
        /// </summary>
        const float PROFILE_CACHE_EXPIRY = 60f;

        /// <summary>
        /// Besides picking the play flow, these values key m_tableData, and their ToString names
        /// are the player vault keys in SaveTableOptionsData and RetrieveTableOptionsData. Renaming
        /// a member changes which vault entry is read.
        /// </summary>
        public enum GameModes
        {
            None,
            QuickPlay,
            VIP,
            Tournament,
            Holdem
        }
        /// <summary>
        /// Backing field for GameMode. Every On*Game / OnJoinVipTable entry point writes it just
        /// before moving to StateQuickPlay.
        /// </summary>
        GameModes _gameMode;
        /// <summary>
        /// Game type of the table being joined by invitation. OnJoinVipTable copies it from its
        /// argument, and an invitation accepted during a game sets it from the sender's table
        /// properties.
        /// </summary>
        public GameModes InvitedTableGameMode;

        /// <summary>
        /// Inspector defaults for city data. LoadHoldemData overwrites the fields of this same
        /// object with remote JSON rather than replacing it.
        /// </summary>
        [SerializeField]
        private HoldemData m_holdemData;

        [SerializeField]
        private MessageBoxUI m_messageBoxPrefab;

        /// <summary>
        /// Passed with the prefab to MessageBox.Init. It takes effect only when a prefab is
        /// assigned.
        /// </summary>
        [SerializeField]
        private int m_messageBoxCacheSize = 3;

        /// <summary>
        /// Per-mode table preferences and table lists. FillTableOptionsData fills only QuickPlay
        /// and Tournament, so indexing any other mode through the accessors below throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<GameModes, TableOptionData> m_tableData = new Dictionary<GameModes, TableOptionData>();

        /// <summary>
        /// Set by OnPlayVipGame and reset to empty by OnJoinVipTable, which joins by table ID
        /// instead of by code.
        /// </summary>
        private string _gameVipCode = string.Empty;

        /// <summary>
        /// Result of IsApplicationValid. onClientVersionMismatch handles Invalid_ID one way and
        /// every other non-valid value as a version problem.
        /// </summary>
        private enum ApplicationValidity
        {
            Valid,
            Invalid_ID,
            Invalid_Version
        }

        /// <summary>
        /// Remote-driven settings. The static config shortcuts below read through
        /// Instance.GameConfig on each access, so they fail until this is assigned.
        /// </summary>
        public GameConfig GameConfig { get; set; }

        /// <summary>
        /// Cuts the profile's base URL just before the first "api/". For example, "X/api/Y" gives
        /// "X/". If "api/" is absent, IndexOf returns -1 and Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string getStaticContentURL()
        {
			string lstrBaseURL = GameProfileHandler.CurrentGameProfile.BaseURL;
            string baseURLWithoutServerURL = lstrBaseURL.Substring(0, lstrBaseURL.IndexOf("api/"));
            return baseURLWithoutServerURL;
        }


		/// <summary>
		/// These private shortcuts return the current GameConfig value on every read rather than a
		/// copy taken at startup.
		/// </summary>
		private static string IOSProductID { 
			get { return THGame.Instance.GameConfig.IOSProductID; } 
		}

		private static long ReferralBonusAmount { get { return Instance.GameConfig.ReferralBonusAmount; } }

		/// <summary>
		/// The Constant for the number of Facebook Friends fetched per page.
		/// This number should be as high as possible, for more-or-less load on user'd device and bandwidth
		/// </summary>
		private static int FriendsFetchedPerPage { get { return Instance.GameConfig.FriendsFetchedPerPage; } }

        /// <summary>
        /// The interval lists are handed out by reference, so callers that change them change the
        /// config's lists. NewUserRateUsCampaignEnabled returns the config's
        /// IsRateCampaignOnForAndroid flag.
        /// </summary>
        public static List<int> RateDialogIntervals { get { return Instance.GameConfig.RateDialogIntervals; } }

        public static List<int> V4VCAutoDialogIntervals { get { return Instance.GameConfig.V4VCAutoDialogIntervals; } }

        public static bool NewUserRateUsCampaignEnabled { get { return Instance.GameConfig.IsRateCampaignOnForAndroid; } }

        /// <summary>
        /// Asks the referral service for a link tagged with the "whatsapp" channel. The share
        /// happens only inside the callback and only when the link is non-empty, so a failed link
        /// request leaves the user where they are.
        /// </summary>
        public void onClickReferralInviteWhatsApp()
        {
            ToolBox.Framework.SingletonBehaviour<BranchIOManager>.Instance.getReferralLink("whatsapp", (string aURL) =>
            {

                if (!string.IsNullOrEmpty(aURL))
                {
                    //This will open whatsapp with the share string
                    Uri uri = new Uri("whatsapp" + "://" + "send?text=" + aURL);
                    Application.OpenURL(uri.AbsoluteUri);
                }
            }); 
        }
        /// <summary>
        /// Same referral flow as the WhatsApp button, but the link is tagged "facebook" and handed
        /// to the Facebook SDK share dialog.
        /// </summary>
        public void onClickReferralInviteFacebook()
        {
            ToolBox.Framework.SingletonBehaviour<BranchIOManager>.Instance.getReferralLink("facebook", (string aURL) =>
            {

                if (!string.IsNullOrEmpty(aURL))
                {
                    FB.ShareLink(new Uri(aURL));
                }
            });
        }
        /// <summary>
        /// Referral link tagged "other", sent to the native share sheet as plain text.
        /// </summary>
        internal void onClickReferralInviteOther()
        {
            ToolBox.Framework.SingletonBehaviour<BranchIOManager>.Instance.getReferralLink("other", (string aURL) =>
           {

               if (!string.IsNullOrEmpty(aURL))
               {
                    MobileNative.ShareMessage(aURL);
               }
           });
        }
        /// <summary>
        /// The custom event is sent before the store opens, because opening the store may move the
        /// app to the background.
        /// </summary>
        internal void onClickRateUs()
        {
            ToolBox.Framework.SingletonBehaviour<BranchIOManager>.Instance.sendCustomEvent("rate_us_clicked", null);

            openInAppStore();
        }

        private void openInAppStore()
        {
			Application.OpenURL("market://details?id=" + Application.bundleIdentifier);		
        }
        public void OnClickOpenAndroidWebLink()
        {
        }

        public void OnClickOpeniOSWebLink()
        {
        }

        /// <summary>
        /// Opens the config's AppUniqueURL, so the target can change without a new build.
        /// </summary>
        public void OnClickOpenWebLink()
        {
            Application.OpenURL(AppUniqueURL);
        }

        /// <summary>
        /// Used after a too-old build is reported: the store page is opened first, then the app
        /// quits.
        /// </summary>
        private void RedirectToAppStoreAndQuit()
        {
            this.openInAppStore();
            this.QuitGame();
        }

        public static string AppUniqueURL
        {
            get
            {
                return THGame.Instance.GameConfig.AppUniqueURL;
            }
        }

        public static int GotInToTheGameCount { get; set; }
        /// <summary>
        /// Read-through to AccountManager; nothing is cached here.
        /// </summary>
        public static bool IsLoginNewlyCreated { get {return SingletonBehaviour<AccountManager>.Instance.IsLoginNewlyCreated ; }}

        /// <summary>
        /// Static guard for the one-time work in EnterMainMenuFirstTime. Nothing in this class
        /// resets it, so later logins in the same process skip reloading the table options.
        /// </summary>
        private static bool m_bMainMenuEnterCalled = false;

        //MonoBehaviour dependency
        internal THBehaviour THBehaviour { get; set; }

        /// <summary>
        /// Loop condition for UpdatePhotonClient. Setting it false ends polling after the current
        /// wait.
        /// </summary>
        private bool m_bUpdatePhotonClient = true;

        /// <summary>
        /// Profile cache keyed by PlayFab ID. Each value holds the fetched result and the Time.time
        /// at which it was stored.
        /// </summary>
        private static Dictionary<string, UserProfileData> s_dictUserCombinedInfoCache = new Dictionary<string, UserProfileData>();

        /// <summary>
        /// Keys requested for editable and read-only user data. PlayerProfiledFetched reads these
        /// names, so a newly displayed stat needs its key added here as well.
        /// </summary>
        private static readonly List<string> ProfileFieldsToRetrive = new List<string>() { "avatar", "nickname" };
        private static readonly List<string> ProfileFieldsToRetriveReadOnly = new List<string>() { "level", "title", "xp_current", "xp_next_level", "games_played", "games_won", "best_hand", "biggest_loss", "biggest_win" };

        /// <summary>
        /// Looks up the terms URL in the localized text table under "tnc_url", with an empty string
        /// as the fallback.
        /// </summary>
        public static string TermAndConditionsURL
        {
            get
            {
                string lstrTNCUrlKey = "tnc_url";
                string lstrTNCUrlDefault = "";

                string lstrTNCUrl = LocalizationBase<string, TextData>.Get(lstrTNCUrlKey, lstrTNCUrlDefault);
                return lstrTNCUrl;
            }
        }

        /// <summary>
        /// Casts the base singleton, which throws InvalidCastException if the registered Game is
        /// another subclass.
        /// </summary>
        public static THGame Instance
        {
            get
            {
                return (THGame)Game.Instance;
            }
        }

        #region Initialization
        /// <summary>
        /// Order matters here. The message box prefab is installed before anything can show a
        /// dialog, and the Photon client is created and initialized before the coroutine starts
        /// calling Service on it. The title-data handler is attached before the first state runs.
        /// Each call adds another handler to onTitleDataRetrieveComplete, so calling Init twice
        /// loads the title data twice.
        /// </summary>
        internal void Init()
        {
            // Messagebox size issue resolve
            if (m_messageBoxPrefab != null)
            {
                MessageBox.Init(m_messageBoxPrefab, m_messageBoxCacheSize);
            }

            SingletonBehaviour<IAPManager>.Instance.Init(null);
            PhotonClient = new PhotonClient();
            PhotonClient.initialize();

			// Starts servicing the Photon client about every 0.05 s for as long as
			// m_bUpdatePhotonClient stays true.
			THBehaviour.StartCoroutine(UpdatePhotonClient());

            PushNotificationManager.Instance.Listener = this;
            THSocialDataHandler.Instance = new THSocialDataHandler();
            // Runs on every title-data retrieval. Only a successful one loads the Holdem city
            // config and game stats and then notifies the main menu, so a failure leaves the
            // previous data in place.
            AccountManager.onTitleDataRetrieveComplete += (a_success) =>
            {
                if (a_success)
                {
                    LoadHoldemData();
                    LoadGameStatsData();
                    StateMainMenu.onTitleDataRetrievedAndFetched();
                }
            };

            // The first state is entered last, once every service above exists.
            TransitionTo(InitialState);	
        }
        #endregion

        #region Login And Client Validity

        /// <summary>
        /// An empty AppID turns off all checks. A bundle identifier that differs from AppID gives
        /// Invalid_ID. An empty AppVersion turns off the version check. Otherwise both versions are
        /// parsed with System.Version, and the build is rejected when it is lower. For example,
        /// expected "1.4" and running "1.3.9" gives Invalid_Version. Expected "1.4.0" and running
        /// "1.4" is also rejected, because an absent build number sorts below 0.
        /// </summary>
        private ApplicationValidity IsApplicationValid()
        {
            string lstrExpectedAppIdStr = this.GameConfig.AppID;

            if (string.IsNullOrEmpty(lstrExpectedAppIdStr))
            {
                return ApplicationValidity.Valid;
            }
            else
            {
                if (string.Equals(lstrExpectedAppIdStr, Application.bundleIdentifier))
                {
                    string lstrExpectedVerStr = this.GameConfig.AppVersion;

                    if (string.IsNullOrEmpty(lstrExpectedVerStr))
                    {
                        return ApplicationValidity.Valid;
                    }
                    else
                    {
                        try
                        {
                            // The Version constructor throws for text such as "1" or "1.a". The
                            // catch below turns any such failure into Invalid_Version.
                            Version lExpectedVer = new Version(lstrExpectedVerStr);
                            Version lCurAppVer = new Version(Application.version);
                            if (lCurAppVer != null && lExpectedVer != null)
                            {
                                if (lCurAppVer < lExpectedVer)
                                {
                                    return ApplicationValidity.Invalid_Version;
                                }
                            }
                            else
                            {
                                throw new NullReferenceException("Either application version or expected version is invalid");
                            }
                        }
                        catch (Exception)
                        {
                            return ApplicationValidity.Invalid_Version;
                        }
                    }
                }
                else
                {
                    return ApplicationValidity.Invalid_ID;
                }
            }
            // Reached when the running version is equal to or above the expected one.
            return ApplicationValidity.Valid;//if reached here, we must be good
        }

        /// <summary>
        /// An ID mismatch can only quit. Any other invalid value is treated as an outdated build:
        /// the store page opens, then the app quits.
        /// </summary>
        private void onClientVersionMismatch(ApplicationValidity a_Validity)
        {
            if (a_Validity == ApplicationValidity.Invalid_ID)
            {
                MessageBox.ShowOK(
                    "mismatch_client_id_heading",
                    "mismatch_client_id_message",
                    "msg_btn_ok",
                    () =>
                    {
                        QuitGame();
                    }
             );
            }
            else
            {
                MessageBox.ShowOK(
                    "mismatch_client_ver_heading",
                    "mismatch_client_ver_message",
                    "msg_btn_ok",
                    () =>
                    {
                        RedirectToAppStoreAndQuit();
                    }
                );
            }
        }

        private void QuitGame()
        {
            Application.Quit();
        }

        /// <summary>
        /// Handles all initialization which gets occured after Splash Screen Time out
        /// </summary>
        public void OnSplashScreenTimeout()
        {
            // Maintenance mode wins over every other check: it shows a dialog whose OK quits, and
            // returns before the build is validated.
            if (GameConfig.IsMaintainanceModeOn)
            {
                MessageBox.ShowOK(
	                    "maintenance_heading",
	                    "maintenance_message",
	                    "msg_btn_ok",
	                    () =>
	                    {
	                        QuitGame();
	                    }
	             );
                return;
            }

            // Login starts only for a valid build. Otherwise the mismatch dialog ends the session.
            ApplicationValidity lAppValidity = IsApplicationValid();

            if (lAppValidity == ApplicationValidity.Valid)
            {
				TransitionTo<StateLogin>();
            }
            else
            {
                onClientVersionMismatch(lAppValidity);
            }
        }
        /// <summary>
        /// Starts background work that does not block navigation: push ID upload, ad SDK setup
        /// keyed by "TitleId:PlayfabID", and Pandora login with a deferred callback. Facebook
        /// accounts also start friend and invitable-friend fetches. Pending notifications are then
        /// replayed and the terms gate decides the next state.
        /// </summary>
        public void OnLoginSuccess(PlayFabManager.AccountType a_AccountType) {

            THBehaviour.StartCoroutine(AssignPushNotificationID());

            //init AdColony here , with player information
            SingletonBehaviour<AdColonyManager>.Instance.initializeSDK(PlayFabSettings.TitleId + ":" + SingletonBehaviour<AccountManager>.Instance.PlayfabID);

            // The result may arrive after the menu is already open or before it is.
            // OnPandoraLoginComplete stores it and shows it only when the main menu is current.
            SingletonBehaviour<AccountManager>.Instance.PandoraLogin(OnPandoraLoginComplete);

			// The requests that only Facebook accounts need. The friends callback caches the
			// friend data in the social handler.
			if (a_AccountType == PlayFabManager.AccountType.FACEBOOK) {
				SingletonBehaviour<FacebookManager>.Instance.GetInvitableFriends(GameConfig.FriendsFetchedPerPage);

				SingletonBehaviour<AccountManager>.Instance.FBGetFriends(
									(List<FriendInfo> list) => { THSocialDataHandler.Instance.CacheFacebookFriendsData();}
									, true );

                // Friends are told about the join only when this login created the account, so
                // returning players send nothing.
                if (SingletonBehaviour<AccountManager>.Instance.IsLoginNewlyCreated)
                {
                    SendNewJoinNotifications();
                }
            }

            // Replayed before the state change, so the dialogs are queued on the way into the menu
            // or the terms screen.
            ProcessPendingNotifications();

			// When terms are required, users who have not yet accepted go to StateTOC.
			// OnTOCCompleted then continues to the menu or back to login.
			if (GameConfig.IsTNCRequiredOnStartup)
			{
				bool lTNCAcceptedVal = SingletonBehaviour<AccountManager>.Instance.HasAcceptedTOCValue;
				if (lTNCAcceptedVal)
				{
                            EnterMainMenuFirstTime();
				}
				else
				{
					TransitionTo<StateTOC>();
				}
			}
			else
			{
				EnterMainMenuFirstTime();
			}
           
        }

        /// <summary>
        /// called for this session only into the main menu from any login type
        /// </summary>
        private void EnterMainMenuFirstTime()
        {
            // The first entry in the process loads the saved table options, appends the config
            // table lists and builds the IAP screen. Later entries only change state.
            if (m_bMainMenuEnterCalled == false)
            {
                m_bMainMenuEnterCalled = true;
                FillTableOptionsData();
                StateMainMenu.SetupIAPScreen();
            }

			TransitionTo<StateMainMenu>();
        }

        /// <summary>
        /// Logs out first, then branches on the account type that AccountManager reports after the
        /// logout. A non-Facebook result triggers Facebook login from the login state. A Facebook
        /// result only returns to login, so one button serves as both login and logout.
        /// </summary>
        public static void OnClickSettingScreenFacebookLogInLogOut()
        {
            SingletonBehaviour<AccountManager>.Instance.Logout();

            if (SingletonBehaviour<AccountManager>.Instance.AccountType != PlayFabManager.AccountType.FACEBOOK)
            {
                Instance.TransitionTo<StateLogin>();
                // The state is fetched after the transition and used directly to start Facebook
                // login.
                StateLogin loginState = Instance.GetRegisteredState<StateLogin>();
                loginState.SettingScreenFacebookLogin();

        }
            else
            {
                Instance.TransitionTo<StateLogin>();
            }
            
        }

        /// <summary>
        /// Acceptance is written as user data "toc" = "true" before entering the menu. Declining
        /// logs out before returning to login, so the next login starts from a fresh session.
        /// </summary>
        public void OnTOCCompleted(bool a_bAccepted)
        {
            if (a_bAccepted)
            {
                //cache local value
                SingletonBehaviour<AccountManager>.Instance.updateUserData("toc", "true", false); 
                EnterMainMenuFirstTime();
            }
            else
            {
                SingletonBehaviour<AccountManager>.Instance.Logout();//need to do this otherwise messaes will be cached and all
                TransitionTo<StateLogin>();
            }
        }

        #endregion

        /// <summary>
        /// Clears the UI to placeholders first, so a previous player's stats never show while the
        /// request is running. A cache hit fills the UI at once. Otherwise the profile is requested
        /// and cached on success. On error nothing more happens: the placeholders stay and
        /// OnDataRetrievalComplete is never called.
        /// </summary>
        public static void FetchProfile(string a_strText, IPlayerProfileUI a_playerProfileUI)
        {
            a_playerProfileUI.PlayerNameTextEditable = false;
            // Reset values
            a_playerProfileUI.PlayerNameText = string.Empty;
            a_playerProfileUI.PlayerCoinsText = string.Empty;
            a_playerProfileUI.PlayerLevelText = "0";
            a_playerProfileUI.PlayerGamesPlayedText = "0";
            a_playerProfileUI.PlayerGamesWonText = "-";
            a_playerProfileUI.PlayerBiggestWinText = "-";
            a_playerProfileUI.PlayerBiggestLossText = "-";
            a_playerProfileUI.PlayerBestHandText = "-";
            a_playerProfileUI.PlayerIDText = string.Empty;
            a_playerProfileUI.PlayerBestHandCards = new Card[0];

            UserProfileData lData;
            // Freshness example: an entry cached at Time.time 100 is reused at 150 (age 50 < 60)
            // but fetched again at 165 (age 65).
            if (s_dictUserCombinedInfoCache.TryGetValue(a_strText, out lData) && (Time.time - lData.CachedTimeStamp) < PROFILE_CACHE_EXPIRY)
            {
                PlayerProfiledFetched(lData.Result, a_playerProfileUI); 
            }
            else
            {
                PlayFabManager.GetUserCombinedInfoByPlayfabID(
                      a_strText,
                      (result, error) =>
                      {
                          if (error == null && result != null)
                          {
                              // Stores or replaces the entry with the current time, restarting its
                              // 60-second lifetime.
                              s_dictUserCombinedInfoCache[a_strText] = new UserProfileData(result, Time.time);
                              PlayerProfiledFetched(result, a_playerProfileUI);
                          }
                          else
                          {
                              //some error case
                          }
                      }
                      , PlayFabManager.UserCombinedInfoFlags.UserData | PlayFabManager.UserCombinedInfoFlags.ReadOnlyUserData, ProfileFieldsToRetrive, ProfileFieldsToRetriveReadOnly
                  );
            }
            ;
        }

        /// <summary>
        /// Copies each known key into the UI. A missing or unparsable key leaves the placeholder
        /// that FetchProfile set. It reads result.Data and result.ReadOnlyData directly and calls
        /// OnDataRetrievalComplete once at the end.
        /// </summary>
        private static void PlayerProfiledFetched(GetUserCombinedInfoResult result, IPlayerProfileUI a_playerProfileUI)
        {
            UserDataRecord lData;

            #region Get User Data
            {
                //Get Avatar
                if (result.Data.TryGetValue("avatar", out lData))
                {
                    a_playerProfileUI.PlayerAvatarURL = lData.Value;
                }
                else
                {
                    //Profile information is not set
                }


                //Get Name
                if (result.Data.TryGetValue("nickname", out lData))
                {
                    a_playerProfileUI.PlayerNameText = lData.Value;
                }
                else
                {
                    //Profile information is not set
                }
            }
            #endregion

            #region Get read only User Data
            {
                //Get Level
                if (result.ReadOnlyData.TryGetValue("level", out lData))
                {
                    a_playerProfileUI.PlayerLevelText = lData.Value;
                }
                else
                {
                    //Profile information is not set
                }

                //Get Games Played
                UserDataRecord lGamesPlayedData;
                // The win text needs both games_played and games_won to parse as integers. If
                // either fails, the "-" placeholder stays, although the played count is still
                // shown.
                if (result.ReadOnlyData.TryGetValue("games_played", out lGamesPlayedData))
                {
                    a_playerProfileUI.PlayerGamesPlayedText = lGamesPlayedData.Value;
                    UserDataRecord lGamesWonData;
                    if (result.ReadOnlyData.TryGetValue("games_won", out lGamesWonData))
                    {
                        int lGawesWonInt;
                        if (int.TryParse(lGamesWonData.Value, out lGawesWonInt))
                        {
                            int lGamesPlayedInt;
                            if (int.TryParse(lGamesPlayedData.Value, out lGamesPlayedInt))
                            {
                                // The percentage is computed only when both counts are positive
                                // and is formatted with ".0". For example, 3 wins of 12 gives 25
                                // and "25.0", and 1 win of 200 gives 0.5 and ".5". Zero wins or
                                // zero games gives "0". The localized "gameswonformat" receives
                                // the win count and then this text.
                                a_playerProfileUI.PlayerGamesWonText = string.Format(LocalizationBase<string, TextData>.Get("gameswonformat", string.Empty), lGawesWonInt, (lGamesPlayedInt > 0 && lGawesWonInt > 0) ? ((float)lGawesWonInt / (float)lGamesPlayedInt * 100).ToString(".0") : "0");
                            }
                        }
                        else
                        {
                            //Profile information is not set
                        }
                    }
                    else
                    {
                        //Profile information is not set
                    }
                }
                else
                {
                    //Profile information is not set
                }

                //Get Biggest Win
                if (result.ReadOnlyData.TryGetValue("biggest_win", out lData))
                {
                    // An empty stored value shows "-". A non-numeric value keeps the reset "-". A
                    // number shows the localized "$" prefix plus Misc's currency formatting.
                    if(string.IsNullOrEmpty(lData.Value))
                    {
                        a_playerProfileUI.PlayerBiggestWinText = "-";
                    }
                    else
                    {
                        long lBiggestWinLong;
                        if(long.TryParse(lData.Value,out lBiggestWinLong))
                        {
                            a_playerProfileUI.PlayerBiggestWinText = LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(lBiggestWinLong);
                        }
                    }
                }
                else
                {
                    //Profile information is not set
                }

                //Get Biggest Loss
                if (result.ReadOnlyData.TryGetValue("biggest_loss", out lData))
                {
                    // Same rules as biggest win: empty gives "-", unparsable keeps the
                    // placeholder, a number gets the "$" prefix and currency formatting.
                    if(string.IsNullOrEmpty(lData.Value))
                    {
                        a_playerProfileUI.PlayerBiggestLossText = "-";
                    }
                    else
                    {
                        long lBiggestLossLong;
                        if(long.TryParse(lData.Value,out lBiggestLossLong))
                        {
                            a_playerProfileUI.PlayerBiggestLossText = LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(lBiggestLossLong);
                        }
                    }
                }
                else
                {
                    //Profile information is not set
                }

                //Get Best Hand
                if (result.ReadOnlyData.TryGetValue("best_hand", out lData))
                {
                    // The stored hand is comma-separated card tokens, each parsed with
                    // Card.FromString into a five-slot array. The hand type is then computed,
                    // mapped to the Photon HandType and localized. An empty value shows "-" and no
                    // cards.
                    string lstrHandType = string.Empty;
                    if (!string.IsNullOrEmpty(lData.Value))
                    {
                        PokerHand lPokerHand = new PokerHand();
                        string[] lstrCards = lData.Value.Split(new char[] { ',' });
                            lPokerHand.Cards = new Card[5];
                            for(int i=0;i<lstrCards.Length;i++)
                            {
                                lPokerHand.Cards[i] = Card.FromString(lstrCards[i]);
                            }

                            if (lPokerHand.Cards.Length == 5)
                            {
                                lPokerHand.CalculateHandType();
                                // Two conversions: from the local ePokerHand to the Photon
                                // HandType, then to the localized name.
                                lstrHandType = getHandTypeString(convertToHandType(lPokerHand.HandType));
                                a_playerProfileUI.PlayerBestHandCards = lPokerHand.Cards;
                            }
                            else 
                            {
                                lstrHandType = "-";
                            }
                    }
                    else
                    {
                        lstrHandType = "-";
                    }

                    a_playerProfileUI.PlayerBestHandText = lstrHandType;
                }
                else
                {
                    //Profile information is not set
                }
            }
            #endregion

            a_playerProfileUI.OnDataRetrievalComplete();
        }	

        /// <summary>
        /// A user is a bot when the ID starts with kUserIdBotPrefix. A null ID throws
        /// NullReferenceException.
        /// </summary>
        public static bool isBot(string aUserID) {
			return aUserID.StartsWith(kUserIdBotPrefix);
		}

        public static string kUserIdBotPrefix = "POKER-BOT";

        #region Photon Common Methods

        /// <summary>
        /// Runs on THBehaviour and calls Service about 20 times a second (every 0.05 s).
        /// WaitForSeconds follows scaled time, so the interval stretches with Time.timeScale.
        /// </summary>
        private IEnumerator UpdatePhotonClient()
        {
            float fDelay = 0.05f;

            while (m_bUpdatePhotonClient)
            {
                PhotonClient.Service();
                yield return new WaitForSeconds(fDelay);
            }
        }

        public GaltaRio.PokerParty.PhotonClient PhotonClient { get; set; }
        #endregion

        /// <summary>
        /// Cache entry for FetchProfile: the full PlayFab result plus the Time.time at which it was
        /// stored.
        /// </summary>
        private class UserProfileData
        {
            public GetUserCombinedInfoResult Result;
            public float CachedTimeStamp;

            public UserProfileData(GetUserCombinedInfoResult a_Result, float a_CachedTimeStamp)
            {
                Result = a_Result;
                CachedTimeStamp = a_CachedTimeStamp;
            }
        }

        /// <summary>
        /// Saved to the player vault with JsonUtility. Tables is NonSerialized, so only preferences
        /// and the selected index are saved, and FillTableOptionsData appends the table list from
        /// config after loading.
        /// </summary>
        public class TableOptionData
        {
            /// <summary>
            /// GameSpeed to be played
            /// </summary>
            public GameSpeed eGameSpeed = GameSpeed.eFast;

            /// <summary>
            /// true to add Buy in at Max for all Tables
            /// </summary>
            public bool BuyInAtMax = true;

            /// <summary>
            /// true to add Auto Rebuy
            /// </summary>
            public bool AutoRebuy = true;

            /// <summary>
            /// Player count
            /// </summary>
            public int PlayerCount = 5;

            /// <summary>
            /// Kept as a float in the saved JSON and truncated by the (int) casts when indexing, so
            /// 2.7 selects entry 2. SetTableOptionsTableIndex always stores whole numbers.
            /// </summary>
            public float SelectedTableIndex;//quick play

            [NonSerialized]
            public List<TableEntry> Tables = new List<TableEntry>();

            public TableOptionData()
            {
            }

            /// <summary>
            /// Returns an empty string when the index is not below Tables.Count, for example when
            /// the list is still empty (Count 0).
            /// </summary>
            public string CrrentStake
            {
                get
                {
                    if (SelectedTableIndex < Tables.Count)
                    {
                        return Tables[(int)SelectedTableIndex].StakeString;
                    }
                    return string.Empty;
                }
            }

            /// <summary>
            /// Same bounds rule as CrrentStake, but for the min / max buy-in text.
            /// </summary>
            public string CrrentBuyIn
            {
                get
                {
                    if (SelectedTableIndex < Tables.Count)
                    {
                        return Tables[(int)SelectedTableIndex].BuyInString;
                    }
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// One stake level from the table config: blinds, buy-in range and the top-three payouts.
        /// </summary>
        public struct TableEntry
        {
            public long SmallBlind;
            public long BigBlind;

            public long MinBuyIn;
            public long MaxBuyIn;

            public long Reward1st;
            public long Reward2nd;
            public long Reward3rd;

            /// <summary>
            /// Formats as "&lt;$&gt;&lt;small blind&gt; / &lt;$&gt;&lt;big blind&gt;". The symbol
            /// comes from the localized "$" entry and the amounts from
            /// Misc.ConvertToCurrencyString.
            /// </summary>
            public string StakeString
            {
                get {
                    return LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(SmallBlind) + " / " + LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(BigBlind);
                }
            }

            public string BuyInString
            {
                get {
                    return LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(MinBuyIn) + " / " + LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(MaxBuyIn);
                }
            }
        }

        #region TablesPanel
        /// <summary>
        /// Writes the mode's preferences under a vault key equal to the mode name, such as
        /// "QuickPlay". The table list is not stored.
        /// </summary>
        internal void SaveTableOptionsData(GameModes a_strGameMode)
        {
            TableOptionData lData = TableData[a_strGameMode];
            string lstrData = JsonUtility.ToJson(lData);
            SingletonBehaviour<AccountManager>.Instance.SetToPlayerVault(a_strGameMode.ToString(), lstrData);
        }

        /// <summary>
        /// Reads the vault entry named after the mode and parses it. FillTableOptionsData treats a
        /// null result as no saved data.
        /// </summary>
        internal TableOptionData RetrieveTableOptionsData(GameModes a_strGameMode)
        {
            string lstrPlayerVaultData = SingletonBehaviour<AccountManager>.Instance.GetFromPlayerVault(a_strGameMode.ToString());
            return JsonUtility.FromJson<TableOptionData>(lstrPlayerVaultData);
        }


        /// <summary>
        /// Exposes the live dictionary, so callers change the stored preferences directly. Changes
        /// persist only after SaveTableOptionsData.
        /// </summary>
        public Dictionary<GameModes, TableOptionData> TableData
        {
            get
            {
                return m_tableData;
            }
        }

        public enum GameSpeed
        {
            eSlow,
            eNormal,
            eFast
        }

        /// <summary>
        /// Appends to the existing list, so calling this twice for the same mode duplicates
        /// entries. The mode must already be in m_tableData.
        /// </summary>
        public void SetTableOptionsTables(GameModes a_gameMode, params TableEntry[] a_Entries)
        {
            m_tableData[a_gameMode].Tables.AddRange(a_Entries);
        }

        /// <summary>
        /// Only records the index. Callers must keep it within the mode's Tables, because
        /// GetTableOptionsSelectedTable indexes without checking.
        /// </summary>
        public void SetTableOptionsTableIndex(GameModes a_gameMode, int a_iTableIndex)
        {
            m_tableData[a_gameMode].SelectedTableIndex = a_iTableIndex;
        }

        /// <summary>
        /// Indexes the list with the truncated saved index, so an index at or above Tables.Count
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public TableEntry GetTableOptionsSelectedTable(GameModes a_gameMode)
        {
            return m_tableData[a_gameMode].Tables[(int)m_tableData[a_gameMode].SelectedTableIndex];
        }

        public TableEntry GetTableOptionsTableEntry(GameModes a_gameMode, int a_iTableIndex)
        {
            return m_tableData[a_gameMode].Tables[a_iTableIndex];
        }

        internal bool GetTableOptionsBuyInAtMax(GameModes a_strGameMode)
        {
            return m_tableData[a_strGameMode].BuyInAtMax;
        }

        internal int GetTableOptionsPlayerCount(GameModes a_strGameMode)
        {
            return m_tableData[a_strGameMode].PlayerCount;
        }

        internal bool GetTableOptionsAutoRebuy(GameModes a_strGameMode)
        {
            return m_tableData[a_strGameMode].AutoRebuy;
        }

        /// <summary>
        /// Converts the mode's saved speed preference to the timer type used by the Photon game
        /// data.
        /// </summary>
        public Photon.PokerParty.Data.TimerType GetTableOptionsGameSpeed(GameModes a_gameMode)
        {
            return ConvertTableOptionsGameSpeed(m_tableData[a_gameMode].eGameSpeed);
        }

        /// <summary>
        /// A one-to-one mapping. Any value outside the three members falls back to Normal.
        /// </summary>
        public Photon.PokerParty.Data.TimerType ConvertTableOptionsGameSpeed(GameSpeed a_eGameSpeed)
        {
            switch (a_eGameSpeed)
            {
                case GameSpeed.eSlow:
                    return Photon.PokerParty.Data.TimerType.Slow;
                case GameSpeed.eNormal:
                    return Photon.PokerParty.Data.TimerType.Normal;
                case GameSpeed.eFast:
                    return Photon.PokerParty.Data.TimerType.Fast;
            }
            return Photon.PokerParty.Data.TimerType.Normal;
        }

        /// <summary>
        /// Saved preferences are restored first, because restoring replaces each TableOptionData
        /// object and would drop tables appended earlier. Only then are the config table lists
        /// appended for Quick Play and Tournament.
        /// </summary>
        private void FillTableOptionsData()
        {
            FillTableOptionData(GameModes.QuickPlay);
            FillTableOptionData(GameModes.Tournament);
            SetTableOptionsTables(GameModes.QuickPlay, GameConfigLoader.TableDataConfig.GetTablesForUI("quickplay", false));
            SetTableOptionsTables(GameModes.Tournament, GameConfigLoader.TableDataConfig.GetTablesForUI("tournament_v3", true));
        }

        /// <summary>
        /// Uses the saved preferences when present. Otherwise it creates defaults: fast speed,
        /// buy-in at max, auto rebuy, 5 players.
        /// </summary>
        private void FillTableOptionData(GameModes a_mode)
        {
            TableOptionData lData = RetrieveTableOptionsData(a_mode);
            if (lData != null)
            {
                TableData[a_mode] = lData;
            }
            else
            {
                TableData[a_mode] = new TableOptionData();
            }
        }
        #endregion

        #region PlayerSettings

        /// <summary>
        /// Device-local settings kept in PlayerPrefObject wrappers. Each wrapper parses its stored
        /// string with the matching parser below, and each setter writes through to storage.
        /// </summary>
        public static class GameSettings
        {
            #region PlayerPrefs

            /// <summary>
            /// These short strings are the stored keys. Changing one makes existing installs lose
            /// the saved value.
            /// </summary>
            private const string LASTLOGINTYPE = "lt";
            private const string VIBRATIONOFF = "vib";
            private const string SOUNDSOFF = "snd";
            private const string SOUNDVOLUME = "sndvol";

            #endregion

            static PlayerPrefObject<PlayFabManager.AccountType> m_LastLoginType = new PlayerPrefObject<PlayFabManager.AccountType>(LASTLOGINTYPE, AccountTypeParser);
            static PlayerPrefObject<bool> m_vibrationOff = new PlayerPrefObject<bool>(VIBRATIONOFF, StringValueParser);
            static PlayerPrefObject<bool> m_soundOff = new PlayerPrefObject<bool>(SOUNDSOFF, StringValueParser);
            static PlayerPrefObject<float> m_SoundVolume = new PlayerPrefObject<float>(SOUNDVOLUME, StringVolumeValueParser);

            public static PlayFabManager.AccountType LastLoginType
            {
                get { return m_LastLoginType.Value; }
                set { m_LastLoginType.Value = value; }
            }

            public static bool VibrationOff
            {
                get { return m_vibrationOff.Value; }
                set { m_vibrationOff.Value = value; }
            }

            public static bool SoundsOff
            {
                get { return m_soundOff.Value; }
                // Muting sets the listener volume to 0, and unmuting restores the saved volume.
                // For example, with a saved volume of 0.6, SoundsOff=true gives 0 and
                // SoundsOff=false gives 0.6.
                set { AudioListener.volume = (value ? 0 : m_SoundVolume.Value); m_soundOff.Value = value; }
            }

            public static float SoundVolume
            {
                get { return m_SoundVolume.Value; }
                // Applies the new volume to AudioListener straight away, whatever SoundsOff is,
                // and saves it.
                set { AudioListener.volume = value; m_SoundVolume.Value = value; }
            }

            /// <summary>
            /// An empty or unparsable value means false, so settings that were never saved read as
            /// off. bool.TryParse accepts "True" and "true".
            /// </summary>
            private static bool StringValueParser(string a_Value)
            {
                if (string.IsNullOrEmpty(a_Value))
                {
                    return false;
                }
                else
                {
                    bool lVal;
                    if (bool.TryParse(a_Value, out lVal))
                    {
                        return lVal;
                    }
                }
                return false;
            }

            /// <summary>
            /// An empty value means full volume (1). Otherwise float.Parse is used, which throws
            /// FormatException on malformed text.
            /// </summary>
            private static float StringVolumeValueParser(string a_Value)
            {
                if (string.IsNullOrEmpty(a_Value))
                {
                    return 1;
                }
                else
                {
                    return float.Parse(a_Value);
                }
            }

            /// <summary>
            /// An empty value gives UNKNOWN. Enum.Parse is case-sensitive and throws
            /// ArgumentException for a name it does not recognise.
            /// </summary>
            private static PlayFabManager.AccountType AccountTypeParser(string a_Value)
            {
                if (string.IsNullOrEmpty(a_Value))
                {
                    return PlayFabManager.AccountType.UNKNOWN;
                }

                var lAccountType = Enum.Parse(typeof(PlayFabManager.AccountType), a_Value);
                if (lAccountType != null)
                    return (PlayFabManager.AccountType)lAccountType;

                return PlayFabManager.AccountType.UNKNOWN;
            }
        }

        #endregion

        /// <summary>
        /// Read by the play states to choose the flow. Only code inside the assembly can change it.
        /// </summary>
        public GameModes GameMode { get { return _gameMode; } internal set { _gameMode = value; } }

        public string GameVipCode { get { return _gameVipCode; } private set { _gameVipCode = value; } }

        public string TableIDToJoin { get; set; }

        public long TableMaxBuyIn { get; set; }

        public IHoldemTableInfo SelectedHoldemTableInfo { get; set; }

        /// <summary>
        /// Every entry point below funnels into StateQuickPlay, which tells the modes apart by
        /// GameMode and the table fields set here.
        /// </summary>
        internal void OnPlayTounamentGame() {
            GameMode = GameModes.Tournament;
            TransitionTo<StateQuickPlay>();
        }

        public void OnQuickPlayGame()
        {
            GameMode = GameModes.QuickPlay;

			TransitionTo<StateQuickPlay>();
        }

        /// <summary>
        /// Joins by VIP code. TableIDToJoin is not changed here.
        /// </summary>
        public void OnPlayVipGame(string a_gameVipCode)
        {
            GameMode = GameModes.VIP;
            GameVipCode = a_gameVipCode;

			TransitionTo<StateQuickPlay>();
        }

        /// <summary>
        /// Hides the social, Holdem and settings screens that an invitation may open over. It
        /// clears the VIP code so the join goes by table ID and buy-in. The invited game mode
        /// defaults to None.
        /// </summary>
        public void OnJoinVipTable(string a_TableID, long a_MaxBuyIn, GameModes a_InvitedTableGameMode = default(GameModes))
        {
            var lSocialUI = UIManager.GetImplementor<ISocialUI>();
            lSocialUI.Hide();

            var lHoldemUI = UIManager.GetImplementor<IHoldemUI>();
            lHoldemUI.Hide();

            var lSettingsUI = UIManager.GetImplementor<ISettingUI>();
            lSettingsUI.Hide();

            GameMode = GameModes.VIP;
            InvitedTableGameMode = a_InvitedTableGameMode;
            GameVipCode = string.Empty;
            TableIDToJoin = a_TableID;
            TableMaxBuyIn = a_MaxBuyIn;
            TransitionTo<StateQuickPlay>();
        }

        /// <summary>
        /// Both the table info and its ID are kept, so the play state can join by ID and still read
        /// the table's other details.
        /// </summary>
        public void OnPlayHoldemGame(IHoldemTableInfo a_tableInfo)
        {
            GameMode = GameModes.Holdem;
            SelectedHoldemTableInfo = a_tableInfo;
            TableIDToJoin = a_tableInfo.ID;
            TransitionTo<StateQuickPlay>();
        }

        /// <summary>
        /// Refreshes player data and returns to the menu. If an invitation was accepted mid-game,
        /// the flag is cleared first so the join fires once. One second later,
        /// "JoinInvitedTableAfterDelay" is sent to the object named like THBehaviour.
        /// </summary>
        public void OnExitToLobby() {
			SingletonBehaviour<AccountManager>.Instance.RetrieveLocalPlayerData(StateMainMenu.onPlayerDataRetriveComplete);
			TransitionTo<StateMainMenu>();
            if (JoinInvitedTableAfterDisconnect)
            {
                JoinInvitedTableAfterDisconnect = false;
                Timer.AddTimerEntry(1f, () =>
                {
                    SingletonBehaviour<MessageQueue>.Instance.pushMessage(THBehaviour.name, "JoinInvitedTableAfterDelay", null);
                });
            }
        }

        /// <summary>
        /// Vibrates only while the VibrationOff setting is false.
        /// </summary>
        public void Vibrate()
        {
            if (!GameSettings.VibrationOff)
            {
                Handheld.Vibrate();
            }
        }

        /// <summary>
        /// Set when an invitation is accepted during a game. The game is disconnected first, and
        /// OnExitToLobby then starts the join with TableIDToJoin, TableMaxBuyIn and
        /// InvitedTableGameMode.
        /// </summary>
        public bool JoinInvitedTableAfterDisconnect;

		public void QuitAppication() {
			Application.Quit();
		}
        #region Holdem city data

        /// <summary>
        /// Parses the "game_stats" title data as a flat string-to-string JSON object.
        /// </summary>
        private void LoadGameStatsData()
        {
            GameStatsData = SimpleJson.DeserializeObject<Dictionary<string, string>>(SingletonBehaviour<AccountManager>.Instance.GetTitleDataByKey("game_stats"));
        }

        /// <summary>
        /// Becomes true only after non-empty "config_gameplay" data has been applied.
        /// </summary>
        private bool m_bHoldemCityDataLoaded;
        public Dictionary<string, string> GameStatsData;

        public bool IsHoldemCityDataLoaded()
        {
            return m_bHoldemCityDataLoaded;
        }

        /// <summary>
        /// FromJsonOverwrite updates the existing HoldemData in place. Fields missing from the JSON
        /// keep their inspector values, and empty title data leaves everything as it was.
        /// </summary>
        private void LoadHoldemData()
        {
			string lHoldeCityData = SingletonBehaviour<AccountManager>.Instance.GetTitleDataByKey("config_gameplay");
			if (!string.IsNullOrEmpty(lHoldeCityData))
			{
				JsonUtility.FromJsonOverwrite(lHoldeCityData, HoldemData);
				m_bHoldemCityDataLoaded = true;
			}
        }

        /// <summary>
        /// Linear search that returns the first matching city's name, or an empty string when no ID
        /// matches.
        /// </summary>
        public string GetCityName(int a_ID)
        {
            foreach (HoldemCityInfo lCity in HoldemData.Cities)
            {
                if (lCity.ID == a_ID)
                {
                    return lCity.Name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Same lookup as GetCityName, returning the image URL.
        /// </summary>
        public string GetCityImageURL(int a_ID)
        {
            foreach (HoldemCityInfo lCity in HoldemData.Cities)
            {
                if (lCity.ID == a_ID)
                {
                    return lCity.ImageURL;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Walks the cities in list order and stops at the first one above the player's level, so
        /// it depends on Cities being sorted by unlock level. With unlock levels 1, 5 and 10 and
        /// player level 7, it returns the level-5 city's image. If the first city is locked, the
        /// result is an empty string.
        /// </summary>
        public string GetLastUnlockedCityImageURL()
        {
            string lstrImageURL = string.Empty;
            foreach (HoldemCityInfo lCity in HoldemData.Cities)
            {
                if (SingletonBehaviour<AccountManager>.Instance.PlayerLevel < lCity.UnlockLevel)
                {
                    break;
                }
                lstrImageURL = lCity.ImageURL;
            }
            return lstrImageURL;
        }

        /// <summary>
        /// Recomputes every city's lock flag from the current player level before the screen is
        /// drawn.
        /// </summary>
        internal void OnAboutToShowHoldemScreen()
        {
            foreach (HoldemCityInfo lCity in HoldemData.Cities)
            {
                lCity.IsLocked = SingletonBehaviour<AccountManager>.Instance.PlayerLevel < lCity.UnlockLevel;
            }
        }

        /// <summary>
        /// Returns the same object that LoadHoldemData overwrites, so references taken earlier also
        /// see the loaded values.
        /// </summary>
        public HoldemData HoldemData
        {
            get
            {
                return m_holdemData;
            }
        }

        #endregion

		/// <summary>
		/// Polls once per frame until the push manager reports ready. A non-empty player UID is
		/// then saved as user data "notif_id", and an empty one saves nothing.
		/// </summary>
		public IEnumerator AssignPushNotificationID() {

			while (!PushNotificationManager.Instance.m_isReady) { 
				yield return new WaitForEndOfFrame();
			}
				
			if (!string.IsNullOrEmpty(PushNotificationManager.Instance.m_playerUID)) {
                Dictionary<string, string> aDataList = new Dictionary<string, string>();
                aDataList.Add("notif_id", PushNotificationManager.Instance.m_playerUID);
                SingletonBehaviour<AccountManager>.Instance.updateUserData(aDataList, true);
			}
		}

        #region PushNotifications
        /// <summary>
        /// Builds dialogs from the notifications stored for the current PlayFab ID. Entries without
        /// an avatar show at once. Entries with one show only after the download succeeds, so
        /// dialogs may appear out of list order and a failed download shows nothing. The method
        /// always returns true.
        /// </summary>
        public bool onPushNotificationRecieved(List<PushNotificationManager.NotificationEntry> a_lstNotifications)
        {
            UpdateNotificationCount();
            List<PushNotificationManager.NotificationEntry> lstNotifications = PushNotificationManager.Instance.getNotificationsForUser(SingletonBehaviour<AccountManager>.Instance.PlayfabID);       
			foreach (PushNotificationManager.NotificationEntry lEntry in lstNotifications) {
                // Copied to a local so each download callback keeps its own entry rather than the
                // loop variable.
                PushNotificationManager.NotificationEntry lEntryLocal = lEntry;
                if (string.IsNullOrEmpty(lEntryLocal.SenderAvatarURL))
                {
                    //just show the dialog
                    ShowNotificationDialog(lEntryLocal);
                }
                else
                {
                    //fetch the sender avatar
                    DownloadManager.DownloadTexture(
                        new Uri(lEntryLocal.SenderAvatarURL),
                        (a_texture) => 
                        {
                            Sprite lNotificationImage = null;
                            if (a_texture != null)
                            {
                                Rect lTextureRect = new Rect(0.0f, 0.0f, a_texture.width, a_texture.height);
                                // Uses the whole texture with a centered pivot at 100 pixels per
                                // unit.
                                lNotificationImage = Sprite.Create(a_texture, lTextureRect, new Vector2(0.5f, 0.5f), 100.0f);
                                // pop up the dialog
                                ShowNotificationDialog((lEntryLocal), lNotificationImage);
                            }
                            else
                            {
                                // FetchAvatarFailed - hard to show a message box to user may be we should
                                // simply print something in log file.
                            }
                        },
                        DownloadManager.CachingFlag.Both
                        );
                }

			}
			return true;
        }

        /// <summary>
        /// Table invitations (manual or automatic) get a Join/Cancel dialog and are marked consumed
        /// by sender as soon as it is shown, whatever the answer. News and gift entries get an OK
        /// dialog and are consumed by ID. Any other type shows nothing and stays unconsumed.
        /// </summary>
        private void ShowNotificationDialog(PushNotificationManager.NotificationEntry a_Entry, Sprite a_Sprite = null)
        {
            // Automatic invites are treated as table invites too.
            if (a_Entry.NotificationType == PushNotificationManager.PushNotificationType.INVITE_TABLE || a_Entry.NotificationType == PushNotificationManager.PushNotificationType.AUTO_INVITE_TABLE)
            {
                string lstrOK = "Join";
                string lstrCancel = "Cancel";

                MessageBox.ShowOKCancel(
                    LocalizationBase<string, TextData>.Get("notif_title", string.Empty),// passing empty - assuming English title
                    a_Entry.getMessage(),
                    a_Sprite,
                    lstrOK,
                    lstrCancel,
                    (a_result) =>
                    {
                        if (a_result)
                        {
                            // Joining needs the sender's current table, which is read from the
                            // sender's read-only data rather than from the notification.
                            string lstrSenderPlayfabID = a_Entry.SenderID;

                            Action<GetUserCombinedInfoResult, PlayFabError> lResultCallback = (result, error) =>
                            {
                                if (error == null && result != null)
                                {
                                    string lstrTableName = string.Empty;
                                    string lstrSenderOptions = string.Empty;

                                    UserDataRecord lData;
                                    if (result.ReadOnlyData.TryGetValue("table_name", out lData))
                                    {
                                        lstrTableName = lData.Value;
                                    }

                                    if (result.ReadOnlyData.TryGetValue("table_props", out lData))
                                    {
                                        lstrSenderOptions = lData.Value;
                                    }
									SocialDataHandler.TableInfo lOptions = new SocialDataHandler.TableInfo();
									// "table_props" holds the table options as CSV and is parsed
									// into TableInfo, which supplies MaxBuyIn and GameType.
									SocialDataHandler.TableInfo.UpdateFromCSV(lstrSenderOptions, ref lOptions);

                                    // The player must hold at least the table's maximum buy-in.
                                    // For example, 900 chips against a 1000 max shows the
                                    // insufficient-funds message.
                                    if (SingletonBehaviour<AccountManager>.Instance.PlayerChips < lOptions.MaxBuyIn)
                                    {
                                        MessageBoxPresets.ShowInsufficientFundsToJoinTableMessage();
                                    }
                                    else if (CurrentState.GetType() == typeof(StateQuickPlay))
                                    {
                                        JoinInvitedTableAfterDisconnect = true;
                                        InvitedTableGameMode = lOptions.GameType;
                                        TableIDToJoin = lstrTableName;
                                        TableMaxBuyIn = lOptions.MaxBuyIn;

                                        ((StateQuickPlay)CurrentState).DisconnectFromGame();
                                    }
                                    else
                                    {
                                        OnJoinVipTable(lstrTableName, lOptions.MaxBuyIn, lOptions.GameType);
                                    }
                                }
                                else
                                {
                                    
                                }
                            };

                            // Requests both data sections, but the user-data field list below is
                            // null and only the two read-only keys are named.
                            int lQueryFields = (int)(PlayFabManager.UserCombinedInfoFlags.UserData | PlayFabManager.UserCombinedInfoFlags.ReadOnlyUserData);
                            
                            List<string> lReadOnlyFieldKeys = new List<string>() 
                            {
                                "table_name",
                                "table_props",  
                            };
                            
                            PlayFabManager.GetUserCombinedInfoByPlayfabID(lstrSenderPlayfabID, lResultCallback, (PlayFabManager.UserCombinedInfoFlags)lQueryFields, null, lReadOnlyFieldKeys);
                        }
                    },
                    false);
                // Consumption is keyed by sender, so every invitation from that sender is cleared
                // by this one dialog.
                PushNotificationManager.Instance.OnTableInviteConsumedForSenderID(a_Entry.SenderID);
            }
			else if(a_Entry.NotificationType == PushNotificationManager.PushNotificationType.NEWS_FEED || a_Entry.NotificationType == PushNotificationManager.PushNotificationType.GIFT_COINS)
			{
				MessageBox.ShowOK(
					LocalizationBase<string, TextData>.Get("notif_title", string.Empty),
					a_Entry.getMessage(),
					a_Sprite,
					"OK",
					null,
					false
				);
				PushNotificationManager.Instance.OnNotificationConsumed(a_Entry.ID);
			        }
        }

        public void UpdateNotificationCount()
        {
            List<PushNotificationManager.NotificationEntry> lstNotifications = PushNotificationManager.Instance.getNotificationsForUser(SingletonBehaviour<AccountManager>.Instance.PlayfabID);

            List<PushNotificationManager.NotificationEntry> lstInviteTableNotifications = PushNotificationManager.Instance.FilterNotificationsByType(lstNotifications, PushNotificationManager.PushNotificationType.INVITE_TABLE, PushNotificationManager.PushNotificationType.AUTO_INVITE_TABLE);
            List<PushNotificationManager.NotificationEntry> lstNewsBonusNotifications = PushNotificationManager.Instance.FilterNotificationsByType(lstNotifications, PushNotificationManager.PushNotificationType.GIFT_COINS, PushNotificationManager.PushNotificationType.NEWS_FEED);
        }

        /// <summary>
        /// Sorts the pending list by TimeStamp, oldest first, before showing it. The comparer
        /// returns the difference cast to int, so x=1000 and y=400 gives 600 and x goes after y.
        /// </summary>
        private void ProcessPendingNotifications()
        {
            int lCount = PushNotificationManager.Instance.PendingNotifications.Count;

            if (lCount > 0)
            {
                // Sort them by time
                PushNotificationManager.Instance.PendingNotifications.Sort(delegate(PushNotificationManager.NotificationEntry x, PushNotificationManager.NotificationEntry y)
                {
                    return (int)(x.TimeStamp - y.TimeStamp);
                });
                // Process them
                onPushNotificationRecieved(PushNotificationManager.Instance.PendingNotifications);
            }
        }

        /// <summary>
        /// Fetches the Facebook friends again (second argument false, unlike the call in
        /// OnLoginSuccess) and sends each one a new-login notification by PlayFab ID. Null friend
        /// data sends nothing.
        /// </summary>
        private void SendNewJoinNotifications()
        {
            // Now send notificaton to all FB friends playing the game about this login
            SingletonBehaviour<AccountManager>.Instance.FBGetFriends((a_data) =>
            {
                if (a_data != null)
                {
                    foreach (FriendInfo lInfo in a_data)
                    {
                        PushNotificationManager.Instance.SendNewFBLoginNotification(lInfo.FriendPlayFabId);
                    }
                }
            }, false);
        }

        #endregion PushNotifications

        #region Pandroa Handling
        /// <summary>
        /// The latest Pandora login result, held until showBonuses uses it.
        /// </summary>
        internal global::PandoraLoginRequest.PandoraResult m_PendingBonusData;

        /// <summary>
        /// Always stores the result. It is shown now only when the main menu is current, so another
        /// caller can show it later through showBonuses.
        /// </summary>
        internal void OnPandoraLoginComplete(global::PandoraLoginRequest.PandoraResult a_Result)
        {
            m_PendingBonusData = a_Result;
            if (THGame.Instance.CurrentState.GetType() == typeof(StateMainMenu))
            {
                showBonuses();
            }
        }

        /// <summary>
        /// Shows the bonuses only for an ok status, then clears the field in every case. A result
        /// is therefore handled at most once, and a failed one is dropped.
        /// </summary>
        internal void showBonuses()
        {
            if (m_PendingBonusData == null) return;
            if (m_PendingBonusData.Status == global::PandoraLoginRequest.PandoraResult.ResultStatus.ok)
            {
                BonusScreen.ShowBonuses(m_PendingBonusData);
            }

            m_PendingBonusData = null;
        }

        #endregion

        #region Convert Hand Rank Type
        /// <summary>
        /// Maps each hand rank to its localized name. Unknown and any other value give an empty
        /// string.
        /// </summary>
        public static string getHandTypeString(Photon.PokerParty.Data.HandType a_HandType)
        {
            switch (a_HandType)
            {
                case Photon.PokerParty.Data.HandType.HighCard:
                    return LocalizationBase<string, TextData>.Get("highcard", string.Empty);
                case Photon.PokerParty.Data.HandType.OnePair:
                    return LocalizationBase<string, TextData>.Get("onepair", string.Empty);
                case Photon.PokerParty.Data.HandType.TwoPair:
                    return LocalizationBase<string, TextData>.Get("twopair", string.Empty);
                case Photon.PokerParty.Data.HandType.ThreeOfAKind:
                    return LocalizationBase<string, TextData>.Get("threeofakind", string.Empty);
                case Photon.PokerParty.Data.HandType.Straight:
                    return LocalizationBase<string, TextData>.Get("straight", string.Empty);
                case Photon.PokerParty.Data.HandType.Flush:
                    return LocalizationBase<string, TextData>.Get("flush", string.Empty);
                case Photon.PokerParty.Data.HandType.FullHouse:
                    return LocalizationBase<string, TextData>.Get("fullhouse", string.Empty);
                case Photon.PokerParty.Data.HandType.FourOfAKind:
                    return LocalizationBase<string, TextData>.Get("fourofakind", string.Empty);
                case Photon.PokerParty.Data.HandType.StraightFlush:
                    return LocalizationBase<string, TextData>.Get("straightflush", string.Empty);
                case Photon.PokerParty.Data.HandType.RoyalFlush:
                    return LocalizationBase<string, TextData>.Get("royalflush", string.Empty);
            }
            return string.Empty;
        }

        /// <summary>
        /// Converts the local evaluator's rank to the Photon rank. None and any unmatched value
        /// give Unknown.
        /// </summary>
        public static Photon.PokerParty.Data.HandType convertToHandType(ePokerHand a_HandType)
        {
            switch (a_HandType)
            {
                case ePokerHand.Flush:
                    return Photon.PokerParty.Data.HandType.Flush;
                case ePokerHand.FourOfAKind:
                    return Photon.PokerParty.Data.HandType.FourOfAKind;
                case ePokerHand.FullHouse:
                    return Photon.PokerParty.Data.HandType.FullHouse;
                case ePokerHand.HighCard:
                    return Photon.PokerParty.Data.HandType.HighCard;
                case ePokerHand.None:
                    return Photon.PokerParty.Data.HandType.Unknown;
                case ePokerHand.OnePair:
                    return Photon.PokerParty.Data.HandType.OnePair;
                case ePokerHand.RoyalFlush:
                    return Photon.PokerParty.Data.HandType.RoyalFlush;
                case ePokerHand.Straight:
                    return Photon.PokerParty.Data.HandType.Straight;
                case ePokerHand.StraightFlush:
                    return Photon.PokerParty.Data.HandType.StraightFlush;
                case ePokerHand.ThreeOfAKind:
                    return Photon.PokerParty.Data.HandType.ThreeOfAKind;
                case ePokerHand.TwoPair:
                    return Photon.PokerParty.Data.HandType.TwoPair;
            }
            return Photon.PokerParty.Data.HandType.Unknown;
        }
        #endregion



        #region IAP Error Handling
        /// <summary>
        /// Plays the click sound, then starts the store purchase. The outcome arrives in
        /// PurchaseCallback.
        /// </summary>
        internal void OnIAPRequest(string a_strIAPItemID)
        {
			SoundManager.Instance.Play("click");
			SingletonBehaviour<IAPManager>.Instance.Purchase(a_strIAPItemID, PurchaseCallback);
        }

        /// <summary>
        /// A successful purchase is checked with PlayFab before any reward is shown. Cancelling
        /// shows nothing. Every other status shows the generic failure message.
        /// </summary>
        void PurchaseCallback(IAPManager.PurchaseStatus a_bPurchaseSuccess, PurchaseEvent a_purchaseEvent)
        {
            if (a_bPurchaseSuccess == IAPManager.PurchaseStatus.Sucess)
            {
                // The receipt must be a JSON object with "json", "signature" and
                // "developerPayload" keys. A missing key throws KeyNotFoundException, and the
                // casts expect string values.
                Dictionary<string, object> response = (Dictionary<string, object>)MiniJSON.jsonDecode(a_purchaseEvent.Receipt);
                string jsonString = (string)response["json"];
                string signature = (string)response["signature"];
                string payload = (string)response["developerPayload"];

                ValidateGooglePlayPurchaseRequest ValidateRequest = new ValidateGooglePlayPurchaseRequest()
                {
                    ReceiptJson = jsonString,
                    Signature = signature
                };

                // Only PlayFab's success callback refreshes the player. A validation error shows
                // "iap_validation_fail" and nothing else is refreshed.
                PlayFabClientAPI.ValidateGooglePlayPurchase(ValidateRequest, (result) => {
                    OnPurchaseCompleteAndValidated();
                }, (error) => {
                    MessageBox.ShowOK("msg_heading_error", "iap_validation_fail", "msg_btn_ok");
                });
            }
            else if (a_bPurchaseSuccess == IAPManager.PurchaseStatus.Cancelled)
            {
            }
            else
            {
                MessageBox.ShowOK("msg_heading_error", "iap_fail", "msg_btn_ok");
            }
        }

        /// <summary>
        /// Reloads the player data so the new balance is current. Only a successful reload plays
        /// the bonus sound, confirms the purchase and refreshes the main menu. A failed reload
        /// stays silent.
        /// </summary>
        private void OnPurchaseCompleteAndValidated()
        {
            SingletonBehaviour<AccountManager>.Instance.RetrieveLocalPlayerData((bool a_bStatus) =>
            {
                if (a_bStatus)
                {
                    SoundManager.Instance.Play("bonus");
                    MessageBox.ShowOK("iap_sucess_ttl", "iap_sucess", "msg_btn_ok");
                    StateMainMenu.onPlayerDataRetriveComplete(true);
                }
                else
                {
                }
            });
        }
        #endregion
    }
}
