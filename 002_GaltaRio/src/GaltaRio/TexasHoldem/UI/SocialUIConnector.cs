/*
 * Runs a social screen with four tabs (friends, table requests, recent players and a leaderboard),
 * each filled by an asynchronous fetch from THSocialDataHandler and drawn as a list of pooled
 * player rows. Show and SetUpFriends choose the tab and start its fetch. The matching callback
 * drops replies for a tab that is no longer current, then ProcessFriends rebuilds the PlayerList
 * cache and calls ApplyFilter, which filters, sorts and titles the ID view before UpdateFriends
 * draws the rows. Rows come from UnityObjectPooler under one key registered in Init, and Reset
 * hands them back before every redraw.
 */
using GaltaRio.TexasHoldem.Localization;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    internal class SocialUIConnector : UIConnectorBase<SocialScreen>
    {
        /// <summary>
        /// Pool key shared by Init, UpdateFriends and Reset; the template row is registered under
        /// it and every row is taken from and returned to it.
        /// </summary>
        const string UNITY_OBJECT_POOLER_SOCIAL_SCREEN_PLAYER_ENTRY_KEY = "SSEntry";
        #region Public Type Defination

        /// <summary>
        /// Filter applied to the current ID list; All skips the list operator entirely, the other
        /// three go through FilterFriendList.
        /// </summary>
        public enum EOnlineOfflineFilter { Offline = 0, Online, Active, All };
        /// <summary>
        /// None is not a tab: Show treats it as "redraw the current tab", and OnClickSocialType
        /// casts the button's int straight to these values.
        /// </summary>
        public enum EScocialType { None = 0, Friends, Request, Recent, Leaders };
        /// <summary>
        /// Criteria passed to SortFriendList in priority order; SortPlayers supplies OnlineNess,
        /// then RecentlyLogedIn, then Alphabetical.
        /// </summary>
        public enum ESortOrder { OnlineNess = 0, Alphabetical, RecentlyLogedIn };

        /// <summary>
        /// Table a player is sitting at; an empty ID means the player is at no table.
        /// </summary>
        public class TableDetails
        {
            public string ID = string.Empty;
            public long MinBuyIn;
            public long MaxBuyIn;
            public long SmallBlind;
            public long BigBlind;
            public bool OnPrivateTable;
            public THGame.GameModes GameMode;

            /// <summary>
            /// Returns the buy-in range as "min/max", each part prefixed with the text localized
            /// under the "$" key and formatted by Misc.ConvertToCurrencyString, or an empty string
            /// when IsOffline is true for the given tab.
            /// </summary>
            public string Info(EScocialType socialType)
            {
                if (IsOffline(socialType))
                {
                    return string.Empty;
                }

                return string.Format("{0}/{1}",
                LocalizationBase<string, TextData>.Get(@"$", string.Empty) + Misc.ConvertToCurrencyString(MinBuyIn),
                LocalizationBase<string, TextData>.Get(@"$", string.Empty) + Misc.ConvertToCurrencyString(MaxBuyIn));
            }

            /// <summary>
            /// A private table counts as offline on every tab except Request, so its details are
            /// only revealed to the player looking at table requests. Example: a private table with
            /// ID set is offline on Friends but not on Request, where the result falls through to
            /// the ID check and is online.
            /// </summary>
            public bool IsOffline(EScocialType socialType)
            {
                if (socialType != EScocialType.Request && OnPrivateTable)
                {
                    return true;
                }
                return string.IsNullOrEmpty(ID);
            }
        }

        /// <summary>
        /// Per-player record cached in PlayerList and handed by ref to each row connector, which
        /// can fill in the remaining fields as they are fetched.
        /// </summary>
        [Serializable]
        public class PlayerDetails
        {
            public string PlayerID = string.Empty;
            public string PlayerName = string.Empty;
            public string AvatarURL = string.Empty;
            public string DisplayTitle = string.Empty;
            public float PlayerLevel;
            public int XP;
            public int XPForNextLevel;
            public int AmountInHand;
            public int HandsWon;
            public int HandsPlayed;
            public int BiggestPotWinAmount;
            public string AmountWon = string.Empty;
            public DateTime? LastOnlineUTC;
            public TableDetails TableDetails;
        }

        /// <summary>
        /// One pending table invitation; only RequesterPlayerID is read here, to build the Request
        /// tab's list.
        /// </summary>
        public class TableRequestDetails
        {
            public string RequesterPlayerID = string.Empty;
            public string TableID = string.Empty;
        }

        /// <summary>
        /// One leaderboard row; StatValue arrives as text and is formatted by GetLbdrStatData.
        /// </summary>
        public class LeadersPlayerDetails
        {
            public string PlayerID = string.Empty;
            public string StatValue = string.Empty;
        }

        /// <summary>
        /// Every callback here takes a success flag first, then the player ID the result belongs
        /// to, then the fetched value.
        /// </summary>
        public interface IPlayerDataFetcher
        {
            void FetchPlayerData(string playFabID, Action<bool, string, string> onNameFetched, Action<bool, string, string> onAvatarFetched, Action<bool, string, TableDetails> onTableDetailsFetched, Action<bool, string, TableDetails, DateTime?> onLastOnlineUTCFetched);
            void FetchPlayerNotifID(string playFabID, Action<bool, string, string> onNotifIDFetched);
            void FetchPlayerDetails(string playFabID, Action<bool, string, PlayerDetails> onPlayerDetailsFetched);
        }

        public interface IPlayerFriendFetcher
        {
            void FetchPlayerFriends(Action<bool, List<string>> onFriendFetched);
        }

        public interface IPlayerLeadersFetcher
        {
            /// <summary>
            /// Delivers the criteria back with the data so the caller can tell which request a
            /// reply answers.
            /// </summary>
            void FetchPlayerLeaderboardData(LeaderboardHandler.LeaderboardCriteria leaderboardCriteria, int count, LeaderboardHandler.LeaderboardDataByCriteria.AroundMeEnum aroundMe, Action<bool, LeaderboardHandler.LeaderboardCriteria, List<LeadersPlayerDetails>> onLeaderboardDataFetched);
        }

        public interface IPlayerListOperator
        {
            List<string> FilterFriendList(List<string> playerList, EOnlineOfflineFilter filter);
            /// <summary>
            /// Sorts in place through the ref argument; the criteria are applied in the order
            /// given.
            /// </summary>
            void SortFriendList(ref List<string> playerList, params ESortOrder[] sortOrder);
            List<string> SearchFriendList(List<string> playerList, string searchString);
        }

        public interface IPlayerRecentFetcher
        {
            void FetchRecent(Action<bool, List<string>> onRecentFetched);
        }

        public interface ITableRequestFetcher
        {
            void FetchTableRequest(Action<bool, List<TableRequestDetails>> onTableRequestFetched);
            /// <summary>
            /// Tells the fetcher that the request from this player has been handled.
            /// </summary>
            void onTableRequestConsumed(string playfabID);
            /// <summary>
            /// Registers the callback invoked when a new table request arrives; passing null clears
            /// it.
            /// </summary>
            void SetUpdateNotificationCallback(Action<string> newTableRequestNotificationReceived);
        }

        #endregion

        #region Inspector Values
        [SerializeField, Tooltip(@"LoadingData in progress indicator")]
        private GameObject LoadingData;
        [SerializeField, Tooltip(@"Screen Title")]
        private Text Title;

        [SerializeField, Tooltip(@"No friends indicator")]
        private GameObject NoFriends;
        [SerializeField, Tooltip(@"Toggle Friends")]
        private Toggle ToggleFriends;
        [SerializeField, Tooltip(@"Toggle Request")]
        private Toggle ToggleRequest;
        [SerializeField, Tooltip(@"Toggle Recent")]
        private Toggle ToggleRecent;
        [SerializeField, Tooltip(@"Toggle Leaders")]
        private Toggle ToggleLeaders;
        [SerializeField, Tooltip(@"Top Tabs Common")]
        private GameObject TopTabsCommon;
        [SerializeField, Tooltip(@"Top Tabs Leaders")]
        private GameObject TopTabsLeaders;
        [SerializeField, Tooltip(@"Search Input Field")]
        private InputField SearchInputField;
        [SerializeField, Tooltip(@"Toggle Active")]
        private Toggle ToggleActive;
        /// <summary>
        /// Rows currently shown, all taken from the pool; Reset returns them and empties the list.
        /// </summary>
        private List<SocialScreenPlayerUIConnector> FriendEntries;

        [SerializeField, Tooltip(@"Social screen Player entry")]
        private SocialScreenPlayerUIConnector ScocialScreenPlayerBinderEntry;
        /// <summary>
        /// Parent under which pooled rows are placed; taken from the template's original parent in
        /// Init.
        /// </summary>
        private Transform FriendEntryParent;
        #endregion

        #region Private Values
        private IPlayerFriendFetcher PlayerFriendFetcher;
        private IPlayerRecentFetcher PlayerRecentFetcher;
        private IPlayerLeadersFetcher PlayerLeadersFetcher;
        private IPlayerListOperator PlayerListOperator;
        private ITableRequestFetcher TableRequestFetcher;
        /// <summary>
        /// Cache of details for the current tab's players; rebuilt on each successful fetch and
        /// reused across filter and search changes.
        /// </summary>
        private List<PlayerDetails> PlayerList;
        /// <summary>
        /// Full leaderboard reply, including the local player, kept for stat lookups by
        /// GetLbdrStatData.
        /// </summary>
        private List<LeadersPlayerDetails> LbdrPlayerList;
        /// <summary>
        /// IDs of the rows after filtering and sorting; search results are drawn from it without
        /// replacing it.
        /// </summary>
        private List<string> FriendListCurrentView;
        private bool Inited = false;
        private string SocialTypeTitle = string.Empty;
        private string SubCategory= string.Empty;
        private EOnlineOfflineFilter CurrentOnlineOfflineFilter = EOnlineOfflineFilter.Active;
        private LeaderboardHandler.LeaderboardCriteria CurrentLbdrCriteria = LeaderboardHandler.LeaderboardCriteria.BiggestWin;
        private EScocialType CurrentSocialType = EScocialType.Friends;
        #endregion

        public SocialUIConnector()
        { 
        }

        /// <summary>
        /// Runs its body only once, guarded by Inited. The template's parent must be read before
        /// the template is detached, or the rows would have nowhere to attach.
        /// </summary>
        public void Init()
        {
            if (Inited)
            {
                return;
            }

            Inited = true;

            UnityObjectPooler<SocialScreenPlayerUIConnector, string>.SetBaseObject(UNITY_OBJECT_POOLER_SOCIAL_SCREEN_PLAYER_ENTRY_KEY, ScocialScreenPlayerBinderEntry);
            FriendEntryParent = ScocialScreenPlayerBinderEntry.transform.parent;
            ScocialScreenPlayerBinderEntry.transform.SetParent(null, false);
            ScocialScreenPlayerBinderEntry.gameObject.SetActive(false);

            TopTabsCommon.SetActive(true);
            TopTabsLeaders.SetActive(false);
        }

        EntryExitEffectExecuter m_EntryExitEffectExecuter;
        /// <summary>
        /// The lists and fetchers must be set before Show, because SetUpFriends clears PlayerList
        /// and calls into the fetchers straight away. All five roles are served by the same
        /// THSocialDataHandler instance.
        /// </summary>
        private void Awake()
        {
            m_EntryExitEffectExecuter = GetComponentInChildren<EntryExitEffectExecuter>(true);
            Init();
            PlayerList = new List<PlayerDetails>();

            FriendListCurrentView = new List<string>();
            LbdrPlayerList = new List<LeadersPlayerDetails>();
            FriendEntries = new List<SocialScreenPlayerUIConnector>();

            PlayerFriendFetcher = THSocialDataHandler.Instance;
            PlayerListOperator = THSocialDataHandler.Instance;
            PlayerRecentFetcher = THSocialDataHandler.Instance;
            PlayerLeadersFetcher = THSocialDataHandler.Instance;
            TableRequestFetcher = THSocialDataHandler.Instance;

            Show(EScocialType.Friends);
        }

        /// <summary>
        /// Unregisters the new-request callback so a disabled screen does not refetch requests.
        /// </summary>
        void OnDisable()
        {
            TableRequestFetcher.SetUpdateNotificationCallback(null);
        }

        /// <summary>
        /// Every call first returns existing rows to the pool and switches the loading indicator
        /// on; the fetch callback later turns it off through UpdateFriends.
        /// </summary>
        public void Show(EScocialType SocialType = EScocialType.None)
        {
            // so far if there is no valid social type given we redraw the existing UI
            Reset();

            if (SocialType == EScocialType.None)
            {
                SocialType = CurrentSocialType;
            }

            LoadingData.SetActive(true);//show loading information
            NoFriends.SetActive(false);

            SetUpFriends(SocialType);
        }

        #region Top tabs OnClick functions
        public void OnClickSocialType(int SocialType)
        {
            Show((EScocialType)SocialType);
        }

        #region Friends
        /// <summary>
        /// The request notification callback is cleared on every tab change, so it stays registered
        /// only while the Request tab is active. Each case sets the title and tab toggle and starts
        /// that tab's fetch, whose reply is delivered to the matching On...Fetched callback.
        /// </summary>
        private void SetUpFriends(EScocialType SocialType)
        {
            CurrentSocialType = SocialType;
            SearchInputField.text = string.Empty;
            PlayerList.Clear();
            TableRequestFetcher.SetUpdateNotificationCallback(null);

            ToggleActive.isOn = true;

            switch (SocialType)
            {
                case EScocialType.Friends:
                    SocialTypeTitle = EScocialType.Friends.ToString();
                    Title.text = SocialTypeTitle;
                    ToggleFriends.isOn = true;
                    TopTabsCommon.SetActive(true);
                    TopTabsLeaders.SetActive(false);
                    PlayerFriendFetcher.FetchPlayerFriends(OnFriendFetched);
                    break;
                case EScocialType.Request:
                    SocialTypeTitle = EScocialType.Request.ToString();
                    Title.text = SocialTypeTitle;
                    ToggleRequest.isOn = true;
                    TopTabsCommon.SetActive(true);
                    TopTabsLeaders.SetActive(false);
                    TableRequestFetcher.FetchTableRequest(OnTableRequestFetched);
                    TableRequestFetcher.SetUpdateNotificationCallback(NewTableRequestNotificationReceived);
                    break;
                case EScocialType.Recent:
                    SocialTypeTitle = EScocialType.Recent.ToString();
                    Title.text = SocialTypeTitle;
                    ToggleRecent.isOn = true;
                    TopTabsCommon.SetActive(true);
                    TopTabsLeaders.SetActive(false);
                    PlayerRecentFetcher.FetchRecent(OnRecentFetched);
                    break;
                case EScocialType.Leaders:
                    // Leaders ignores online status, so the filter is forced to All; on this tab
                    // ProcessFriends keeps it at All.
                    CurrentOnlineOfflineFilter = EOnlineOfflineFilter.All;
                    SocialTypeTitle = EScocialType.Leaders.ToString();
                    Title.text = SocialTypeTitle;
                    ToggleLeaders.isOn = true;
                    TopTabsCommon.SetActive(false);
                    TopTabsLeaders.SetActive(true);
                    onClickLbdrBiggestWin(); // init as Biggest win
                    break;
            }
        }

        public void onClickOnline()
        {
            ApplyFilter(EOnlineOfflineFilter.Online);
        }
        public void onClickOffline()
        {
            ApplyFilter(EOnlineOfflineFilter.Offline);
        }
        public void onClickActive()
        {
            ApplyFilter(EOnlineOfflineFilter.Active);
        }
        public void onClickAll()
        {
            ApplyFilter(EOnlineOfflineFilter.All);
        }

        /// <summary>
        /// Clears the search box, because search results are a subset of the view being replaced.
        /// Every branch builds a fresh list: GetFriendIDList allocates a new one, so the view never
        /// aliases PlayerList. Example title: "Friends Online (3)".
        /// </summary>
        private void ApplyFilter(EOnlineOfflineFilter onlineOfflineFilter)
        {
            SearchInputField.text = string.Empty;

            CurrentOnlineOfflineFilter = onlineOfflineFilter;

            switch (CurrentOnlineOfflineFilter)
            {
                case EOnlineOfflineFilter.Offline:
                case EOnlineOfflineFilter.Online:
                        FriendListCurrentView = PlayerListOperator.FilterFriendList(GetFriendIDList(), CurrentOnlineOfflineFilter);
                    break;

                case EOnlineOfflineFilter.All:
                    FriendListCurrentView = GetFriendIDList();
                    break;

                case EOnlineOfflineFilter.Active:
                        FriendListCurrentView = PlayerListOperator.FilterFriendList(GetFriendIDList(), CurrentOnlineOfflineFilter);
                    break;

                default:
                    break;
            }
            Title.text = string.Format("{0} {1} ({2})", SocialTypeTitle, CurrentOnlineOfflineFilter.ToString(), FriendListCurrentView.Count);
            SortPlayers();
            UpdateFriends(FriendListCurrentView);
        }

        /// <summary>
        /// Leaders skip SortFriendList so the leaderboard keeps its rank order.
        /// </summary>
        private void SortPlayers()
        {
            if (CurrentSocialType != EScocialType.Leaders)
            {
                PlayerListOperator.SortFriendList(ref FriendListCurrentView, ESortOrder.OnlineNess, ESortOrder.RecentlyLogedIn, ESortOrder.Alphabetical);
            }

            // order it again :
            for (int i = 0; i < FriendListCurrentView.Count; i++)
            {
                for (int j = 0; j < FriendEntries.Count; j++)
                {
                    if (string.Compare(FriendListCurrentView[i], FriendEntries[j].PlayerID) == 0)
                    {
                        FriendEntries[j].gameObject.transform.SetAsLastSibling();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Passed to every row; the player ID is ignored and the whole view is sorted again, since
        /// new table details can change a player's online ordering.
        /// </summary>
        private void NotifyTableDetailsFetchedplayFabID(string playerID)
        {
            SortPlayers();
        }

        private void NewTableRequestNotificationReceived(string requesterID)
        {
            TableRequestFetcher.FetchTableRequest(OnTableRequestFetched);
        }

        /// <summary>
        /// Passed to every row; redraws with the All filter.
        /// </summary>
        private void NotifyNeedRefresh()
        {
            onClickAll();
        }


        /// <summary>
        /// Order matters: the request is marked consumed before the list is fetched again, so the
        /// fresh list no longer contains it, and then the notification count is refreshed.
        /// </summary>
        private void NotifyTableRequestConsumed(string requesterID)
        {
            TableRequestFetcher.onTableRequestConsumed(requesterID);
            TableRequestFetcher.FetchTableRequest(OnTableRequestFetched);
            THGame.Instance.UpdateNotificationCount();
        }

        #endregion

        #region Leaders

        /// <summary>
        /// The criteria are stored before the fetch so OnLbdrDataFetch can drop a reply for a
        /// criteria the user has since left. The interim title still shows the previous view's
        /// count until the reply arrives. The request asks for the top 10 world entries.
        /// </summary>
        private void setUpLeaders(LeaderboardHandler.LeaderboardCriteria criteria)
        {
            CurrentLbdrCriteria = criteria;
            Reset();
            LoadingData.SetActive(true);
            NoFriends.SetActive(false);
            Title.text = string.Format("{0} {1} ({2})", SocialTypeTitle, SubCategory, FriendListCurrentView.Count);
            PlayerLeadersFetcher.FetchPlayerLeaderboardData(criteria, 10, LeaderboardHandler.LeaderboardDataByCriteria.AroundMeEnum.World, OnLbdrDataFetch);
        }

        public void onClickLbdrBiggestWin()
        {
            SubCategory = StateMainMenu.getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.BiggestWin);
            setUpLeaders(LeaderboardHandler.LeaderboardCriteria.BiggestWin);
        }

        public void onClickLbdrGamesPlayed()
        {
            SubCategory = StateMainMenu.getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.GamesPlayed);
            setUpLeaders(LeaderboardHandler.LeaderboardCriteria.GamesPlayed);
        }

        /// <summary>
        /// This button maps to the GamesWon criteria.
        /// </summary>
        public void onClickLbdrWonPct()
        {
            SubCategory = StateMainMenu.getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.GamesWon);
            setUpLeaders(LeaderboardHandler.LeaderboardCriteria.GamesWon);
        }

        public void onClickLbdrMaxLevel()
        {
            SubCategory = StateMainMenu.getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.MaxLevel);
            setUpLeaders(LeaderboardHandler.LeaderboardCriteria.MaxLevel);
        }

        public void onClickLbdrMostChips()
        {
            SubCategory = StateMainMenu.getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.MostChips);
            setUpLeaders(LeaderboardHandler.LeaderboardCriteria.MostChips);
        }

        #endregion

        #endregion

        /// <summary>
        /// Searches within the filtered view and draws the matches without changing
        /// FriendListCurrentView, so reapplying a filter shows the whole view again.
        /// </summary>
        public void OnSearchFriend(Text a_txtSearchString)
        {
            UpdateFriends(PlayerListOperator.SearchFriendList(FriendListCurrentView, a_txtSearchString.text));
        }

        #region Login/Refresh player friend list
        #region OnFriendFetched
        /// <summary>
        /// Replies for a tab the user has already left are ignored, so a slow fetch cannot
        /// overwrite another tab's rows.
        /// </summary>
        private void OnRecentFetched(bool sucess, List<string> friendList)
        {
            if (CurrentSocialType != EScocialType.Recent)
                return;

            ProcessFriends(sucess, friendList);
        }

        private void OnFriendFetched(bool sucess, List<string> friendList)
        {
            if (CurrentSocialType != EScocialType.Friends)
                return;

            ProcessFriends(sucess, friendList);
        }

        /// <summary>
        /// A successful reply replaces the cached PlayerList, dropping any details fetched for the
        /// previous list, and then redraws through a filter.
        /// </summary>
        private void ProcessFriends(bool sucess, List<string> friendList)
        {
            if (sucess)
            {
                CreateFriendList(friendList);
                // After every successful fetch the filter is set back to Active, which matches the
                // toggle that SetUpFriends already switched on; Leaders keeps All.
                if (CurrentSocialType == EScocialType.Leaders)
                    onClickAll();
                else
                    onClickActive();
            }
            else
            {
                MessageBoxPresets.ShowNetworkError();
            }

        }

        /// <summary>
        /// Requester IDs are taken in reply order; a player with several requests appears several
        /// times.
        /// </summary>
        private void OnTableRequestFetched(bool sucess, List<TableRequestDetails> tableRequests)
        {
            if (CurrentSocialType != EScocialType.Request)
                return;

            if (sucess)
            {
                List<string> friendList = new List<string>();
                for(int i = 0; i < tableRequests.Count; i++)
                {
                    friendList.Add(tableRequests[i].RequesterPlayerID);
                }

                ProcessFriends(sucess, friendList);
            }
            else
            {
                MessageBoxPresets.ShowNetworkError();
            }

        }

        /// <summary>
        /// Two guards: the tab must still be Leaders and the reply must be for the criteria last
        /// selected in setUpLeaders.
        /// </summary>
        private void OnLbdrDataFetch(bool sucess, LeaderboardHandler.LeaderboardCriteria leaderboardCriteria, List<LeadersPlayerDetails> playerList)
        {
            if (CurrentSocialType != EScocialType.Leaders)
                return;

            if (CurrentLbdrCriteria != leaderboardCriteria)
                return;

            if (sucess)
            {
                LbdrPlayerList = playerList;
                List<string> friendList = new List<string>();

                for (int i = 0; i < playerList.Count; i++)
                {
                    // The local player is left out of the rows but stays in LbdrPlayerList.
                    if (playerList[i].PlayerID == AccountManager.Instance.PlayfabID)
                    {
                        continue;
                    }
                    friendList.Add(playerList[i].PlayerID);
                }

                ProcessFriends(sucess, friendList);
                // The leaders title is set again after ProcessFriends, because ProcessFriends goes
                // through ApplyFilter, which writes the filter name into the title.
                Title.text = string.Format("{0} {1} ({2})", SocialTypeTitle, SubCategory, FriendListCurrentView.Count);
            }
            else
            {
                MessageBoxPresets.ShowNetworkError();
            }
        }

        /// <summary>
        /// Linear search by player ID. For BiggestWin and MostChips the value is passed through
        /// Misc.DigitGroup3; the result reads "SubCategory: value", or "-" when the player is not
        /// in the leaderboard reply.
        /// </summary>
        private string GetLbdrStatData(string playfabID)
        {
            for (int i = 0; i < LbdrPlayerList.Count; i++)
            {
                if (string.Compare(LbdrPlayerList[i].PlayerID, playfabID) == 0)
                {
                    string returnStat = LbdrPlayerList[i].StatValue;
                    if (CurrentLbdrCriteria == LeaderboardHandler.LeaderboardCriteria.BiggestWin || CurrentLbdrCriteria == LeaderboardHandler.LeaderboardCriteria.MostChips)
                    {
                        returnStat = Misc.DigitGroup3(returnStat);
                    }
                    return string.Format("{0}: {1}", SubCategory, returnStat);
                }
            }

            return "-";
        }

        #endregion

        /// <summary>
        /// Returns the old rows first, then shows the empty indicator if there are no IDs.
        /// Otherwise it takes one pooled row per non-empty ID.
        /// </summary>
        private void UpdateFriends(List<string> friendList)
        {
            Reset();
            LoadingData.SetActive(false);

            if (friendList.Count == 0)
            {
                NoFriends.SetActive(true);
                return;
            }

            NoFriends.SetActive(false);

            for (int i = 0; i < friendList.Count; i++)
            {
                if (string.IsNullOrEmpty(friendList[i]))
                {
                    continue;
                }

                SocialScreenPlayerUIConnector connector = UnityObjectPooler<SocialScreenPlayerUIConnector, string>.RetrieveFromPool(UNITY_OBJECT_POOLER_SOCIAL_SCREEN_PLAYER_ENTRY_KEY);

                // Added before Show so Reset can return this row even if later steps fail.
                FriendEntries.Add(connector);

                // Reuses the cached record so details already fetched survive filter and search
                // changes; an unknown ID gets a new record that is added to the cache.
                PlayerDetails playerData = GetPlayerData(friendList[i]);

                if (playerData == null)
                {
                    playerData = new PlayerDetails();
                    playerData.PlayerID = friendList[i];
                    PlayerList.Add(playerData);
                }

                // The stat line is only computed on the Leaders tab; the three callbacks let the
                // row ask for a re-sort, consume a table request or request a full redraw.
                connector.Show(ref playerData,
                    FriendEntryParent,
                    CurrentOnlineOfflineFilter,
                    CurrentSocialType,
                    (CurrentSocialType !=EScocialType.Leaders)? string.Empty : GetLbdrStatData(playerData.PlayerID),
                    NotifyTableDetailsFetchedplayFabID,
                    NotifyTableRequestConsumed,
                    NotifyNeedRefresh);
            }
        }

        /// <summary>
        /// FriendEntries is null until Awake runs, so this does nothing before then. Each row is
        /// detached and hidden before it goes back to the pool.
        /// </summary>
        private void Reset()
        {
            if (FriendEntries != null)
            {
                for (int i = 0; i < FriendEntries.Count; i++)
                {
                    FriendEntries[i].transform.SetParent(null, false);
                    FriendEntries[i].Hide();
                    UnityObjectPooler<SocialScreenPlayerUIConnector, string>.ReturnToPool(UNITY_OBJECT_POOLER_SOCIAL_SCREEN_PLAYER_ENTRY_KEY, FriendEntries[i]);
                }
                FriendEntries.Clear();
            }
        }

        /// <summary>
        /// Returns the first record whose ID compares equal, or null when none does.
        /// </summary>
        private PlayerDetails GetPlayerData(string PlayFabID)
        {
            for (int i = 0; i < PlayerList.Count; i++)
            {
                if (string.Compare(PlayerList[i].PlayerID, PlayFabID) == 0)
                {
                    return PlayerList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// One new record per ID, with nothing else filled in; duplicate IDs yield duplicate
        /// records.
        /// </summary>
        private void CreateFriendList(List<string> playerList)
        {
            PlayerList.Clear(); // new data is coming , clear it

            for (int i = 0; i < playerList.Count; i++)
            {
                PlayerDetails playerData;
                playerData = new PlayerDetails();
                playerData.PlayerID = playerList[i];
                PlayerList.Add(playerData);
            }
        }
        #endregion

        /// <summary>
        /// Copies the cached IDs in order into a new list that callers may modify.
        /// </summary>
        private List<string> GetFriendIDList()
        {
            List<string> ret = new List<string>();

            for (int i = 0; i < PlayerList.Count; i++)
            {
                ret.Add(PlayerList[i].PlayerID);
            }

            return ret;
        }

        /// <summary>
        /// Forwards to the base class's Target, doing nothing when it is null.
        /// </summary>
        public void SetVisible(bool a_bvisible)
        {
            if (a_bvisible)
            {
                if(Target != null)
                Target.Show();
            }
            else
            {
                if (Target != null)
                    Target.Hide();
            }
        }

        /// <summary>
        /// The executer is found in Awake among the children, inactive ones included; Target is
        /// told once the fade-out effect completes.
        /// </summary>
        internal void StartFadingOut()
        {
            m_EntryExitEffectExecuter.SetVisible(false, () => { Target.onFadingOutComplete(); });
        }

        internal void StartFadingIn()
        {
            m_EntryExitEffectExecuter.SetVisible(true);
        }
        }
}
