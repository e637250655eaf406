/*
 * Signs the local player in to PlayFab, either directly as a guest or through Facebook first, then
 * loads the player's combined account info and the title data and exposes both to the game as
 * typed properties. Login starts the chain, _onPlayfabLogin stores the session ticket, and
 * _onLoginComplete hands off to the nested PlayerInfo and TitleInfo helpers, which each start
 * their own request. Their results come back through static events that Awake subscribes, so Awake
 * must run before any login. The manager's handlers then report progress, write nickname, last
 * login and avatar back to the server, and raise the public onLoginComplete. Player keeps user
 * data as a flat string dictionary; typed getters parse it with defaults, and writes go through
 * updateUserData, which merges into that dictionary only after the server accepts them.
 */
using PlayFab;
using PlayFab.ClientModels;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.CardUtils;
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.PokerUtils;
using GaltaRio.ToolBox.Services;
using GaltaRio.TexasHoldem;
using GaltaRio.TexasHoldem.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
    /// <summary>
    /// Code in this class reaches the single instance through AccountManager.Instance, from
    /// SingletonBehaviour, rather than through a field reference.
    /// </summary>
    public class AccountManager : SingletonBehaviour<AccountManager>
    {
        /// <summary>
        /// Key names in the player's user-data dictionary, which RetrievePlayerData fills from both
        /// Data and ReadOnlyData. CHIPS is different: it indexes the virtual-currency wallet, not
        /// the user-data dictionary.
        /// </summary>
        public class PlayerDataKeys
        {
            public const string NOTIFICATION_ID = "notif_id";
            public const string HAS_RATED = "hasRated";
            public const string PLAYER_DATA = "playerdata";
            public const string NICKNAME = "nickname";
            public const string HAS_ACCEPTED_TOC = "toc";
            public const string AVATAR = "avatar";
            public const string TABLE_ID = "table_name";
            public const string TABLE_PROPS = "table_props";
            public const string BEST_HAND = "best_hand";
            public const string BIGGEST_LOSS = "biggest_loss";
            public const string BIGGEST_WIN = "biggest_win";
            public const string GAMES_PLAYED = "games_played";
            public const string GAMES_WON = "games_won";
            public const string LEVEL = "level";
            public const string LEVEL_TITLE = "title";
            public const string XP_TOTAL = "xp_total";
            public const string XP_CURRENT = "xp_current";
            public const string XP_NEXT_LEVEL = "xp_next_level";
            public const string RECENT_OPPONENTS = "recent_opponents";
            public const string LAST_LOGIN = "last_login";

            //internal inventory
            public const string CHIPS = "CH";
        }

        /// <summary>
        /// Keys into the cached title data. Lookups through TitleInfo.GetTitleData or
        /// GetTitleDataByKey return an empty string for any key the server did not send.
        /// </summary>
        public class TitleDataKeys
        {
            public const string TEST_TITLE_DATA_KEY = "TestTitleDataKey";
            public const string TEST_TITLE_DATA_INTERNAL_KEY = "TestTitleDataInternalKey";
            public const string TERMS_AND_CONDITIONS = "tnc";
            public const string SERVER_IP = "server_ip";
            public const string GAMEPLAY_CONFIG = "config_gameplay";
            public const string GAME_STATS = "game_stats";
            public const string CHAT_PRESETS = "chat_presets";
        }

        //
        // public properties
        //
        #region public properties
        public PlayFabManager.AccountType AccountType { get; private set; }
        /// <summary>
        /// Copied from LoginResult.NewlyCreated on each successful PlayFab login. A failed login
        /// leaves the previous value in place.
        /// </summary>
        public bool IsLoginNewlyCreated { get; private set; }
        /// <summary>
        /// Seconds of Time.time from the Login call to the PlayFab login result, success or
        /// failure. The player-data fetch that follows is not included. Example: Login at 12.0 and
        /// result at 13.5 gives 1.5.
        /// </summary>
        public float TimeTakenForLoginProcess { get; private set; }
        #endregion

        ///
        /// Player data
        private class PlayerInfo
        {
            /// <summary>
            /// One Player for the helper's whole lifetime. LocalPlayer returns this same object, so
            /// a later login or refresh replaces its contents, not the object.
            /// </summary>
            private Player _player = new Player();

            /// <summary>
            /// Static, so AccountManager.Awake can subscribe without an instance. Retrieval and
            /// update results reach the manager only through these two events.
            /// </summary>
            public static event PlayerDataRetriveCompleteEvent onPlayerDataRetriveComplete;
            public static event PlayerDataUpdateCompleteEvent onPlayerDataUpdateComplete;

            public Player LocalPlayer
            {
                get { return _player; }
            }

            /// <summary>
            /// Callback given to RetrievePlayerData, which passes either (result, null) or (null,
            /// error). Success is decided by the result being non-null, and the error object is not
            /// examined here.
            /// </summary>
            private void _onPlayerDataRetrieved(GetUserCombinedInfoResult a_data, PlayFabError a_error)
            {
                if (a_data != null)
                {
                    _onPlayerDataRetrievalSuccess(a_data);
                }
                else
                {
                    _onPlayerDataRetrievalFail();
                }
            }

            /// <summary>
            /// The combined info is already stored by Player before this runs, so only the success
            /// flag is forwarded.
            /// </summary>
            private void _onPlayerDataRetrievalSuccess(GetUserCombinedInfoResult a_data)
            {
                onPlayerDataRetriveComplete(true);
            }

            private void _onPlayerDataRetrievalFail()
            {
                onPlayerDataRetriveComplete(false);
            }

            /// <summary>
            /// Data retrieval starts only for a successful login. LoginType is assigned after the
            /// request is issued. On failure nothing here changes, so the previous player's data
            /// stays cached.
            /// </summary>
            public void onLoginComplete(bool a_bResult, PlayFabManager.AccountType a_AccountType)
            {
                if (a_bResult)
                {
                    _player.RetrievePlayerData(_onPlayerDataRetrieved);
                    _player.LoginType = a_AccountType;
                }
            }

            /// <summary>
            /// Holds the session ticket, the raw GetUserCombinedInfoResult and a flat key/value
            /// copy of the user data. Its typed properties parse that copy and fall back to 0,
            /// null, an empty string or "-" when an entry is missing or unparsable.
            /// </summary>
            public class Player
            {
                /// <summary>
                /// Implementations registered with addListener get the raw PlayFabErrorCode of
                /// user-data and display-name updates from the _broadcast methods below.
                /// </summary>
                public interface IListener
                {
                    // PlayFab user data updated
                    void onPlayFabUserDataUpdateComplete(PlayFabErrorCode aCode);

                    // PlayFab user display name updated
                    void onPlayFabDisplayNameUpdateComplete(PlayFabErrorCode aCode);

                    // Automatically triggered after successful login
                    void onPlayFabTitleDataRetrieved(PlayFabError a_error);

                    // Push Notification
                    void OnNotification(string a_strNotificationText);
                }

                /// <summary>
                /// Lets _updateDisplayName report one result code back to the lambda in
                /// updateDisplayName, which then updates the cache and broadcasts.
                /// </summary>
                private delegate void UpdateDisplayNameCallback(PlayFabErrorCode aCode);

                /// <summary>
                /// Reported to listeners when updateUserData receives an empty dictionary. It is
                /// cast from an integer, so listeners have to compare against this constant rather
                /// than a named enum member.
                /// </summary>
                private const PlayFabErrorCode ERROR_UPDATE_USER_DATA_NO_DATA = (PlayFabErrorCode)1071;

                /// <summary>
                /// Static, so listeners are shared across every Player instance. addListener
                /// ignores null and entries already present.
                /// </summary>
                private static List<IListener> _listeners = new List<IListener>();

                /// <summary>
                /// Set true by a successful GetUserCombinedInfo and false by a failed one.
                /// </summary>
                private bool _bPlayerDataRetrieved;

                /// <summary>
                /// Data object returned from a PlayFab Login() call
                /// </summary>
                private GetUserCombinedInfoResult _playerInfo;

                /// <summary>
                /// Empty means not logged in, because Authenticated tests this field alone.
                /// AccountManager._onPlayfabLogin assigns it from the login result.
                /// </summary>
                private string _sessionTicket = string.Empty;

                public Player()
                {
                    // Created in the constructor so getters can call TryGetValue before any
                    // retrieval and get their defaults instead of failing.
                    _data = new Dictionary<string, string>();
                }

                #region Dynamic data available for query
                /// <summary>
                /// Indicates the login process being used for the current session
                /// </summary>
                private PlayFabManager.AccountType _loginType;

                /// <summary>
                /// Player friend data
                /// </summary>
                private Friends _friendData = new Friends();
                /// <summary>
                /// User-specific data, including issued login tokens
                /// </summary>
                private Dictionary<string, string> _data { get; set; }

                /// <summary>
                /// Unique identifier assigned by PlayFab to each player profile
                /// </summary>
                public string ID { get { return _playerInfo.PlayFabId; } }

                /// <summary>
                /// The current session ticket of the player
                /// </summary>
                public string SessionTicket { get { return _sessionTicket; } set { _sessionTicket = value; } }
                #endregion

                #region dynamically collected data member access
                /// <summary>
                /// Request data availability
                /// </summary>
                public bool IsPlayerDataRetrieved { get { return _bPlayerDataRetrieved; } }

                /// <summary>
                /// Assigned by PlayerInfo.onLoginComplete. It decides whether DisplayName and
                /// AvatarURL read Facebook profile fields or the stored user data.
                /// </summary>
                public PlayFabManager.AccountType LoginType { get { return _loginType; } set { _loginType = value; } }

                /// <summary>
                /// Facebook logins take the picture URL from FacebookManager's user. Other types
                /// use the AVATAR user-data entry.
                /// </summary>
                public string AvatarURL
                {
                    get
                    {
                        if (_loginType == PlayFabManager.AccountType.FACEBOOK)
                            return FacebookManager.Instance.m_user.m_avatarURL;
                        string val = string.Empty;
                        // TryGetValue sets val to null when the key is missing, so the result is
                        // null, not the empty string val started with.
                        _data.TryGetValue(PlayerDataKeys.AVATAR, out val);
                        return val;

                    }
                }

                /// <summary>
                /// True only when the stored value parses as an integer above zero. "1" gives true;
                /// "0", "true", a missing key or any non-number give false.
                /// </summary>
                public bool HasRated
                {
                    get
                    {
                        int rated;
                        if (int.TryParse(GetData(PlayerDataKeys.HAS_RATED), out rated))
                            return (rated > 0);
                        return false;
                    }
                }

                /// <summary>
                /// Raw stored text, or null when the key is absent, because GetData returns null
                /// for missing keys.
                /// </summary>
                public string HasRatedValue
                {
                    get
                    {
                        return GetData(PlayerDataKeys.HAS_RATED);
                    }
                }

                /// <summary>
                /// Raw text of the terms-acceptance entry, or null.
                /// AccountManager.HasAcceptedTOCValue parses this same entry as a bool.
                /// </summary>
                public string HasAcceptedTOCValue
                {
                    get
                    {
                        return GetData(PlayerDataKeys.HAS_ACCEPTED_TOC);
                    }
                }

                /// <summary>
                /// Integer parse of the LEVEL entry. Missing or non-numeric text yields 0.
                /// </summary>
                public int Level
                {
                    get
                    {
                        string levelValue = string.Empty;
                        if (_data.TryGetValue(PlayerDataKeys.LEVEL, out levelValue))
                        {
                            int levelInt;
                            if (int.TryParse(levelValue, out levelInt))
                                return levelInt;
                        }
                        return 0;
                    }
                }

                /// <summary>
                /// Current XP divided by XP needed for the next level. Example: 250 of 1000 gives
                /// 0.25. A missing or zero target returns 0 instead of dividing. The cast to float
                /// avoids integer division truncating to 0. The result is not clamped, so current
                /// XP above the target gives more than 1.
                /// </summary>
                public float LevelUpFraction
                {
                    get
                    {
                        if (ProfileXPForNextLevel != 0)
                        {
                            return (ProfileXP / (float)ProfileXPForNextLevel);
                        }
                        return 0;
                    }
                }

                /// <summary>
                /// 64-bit parse of XP_CURRENT, with 0 for a missing or unparsable entry.
                /// </summary>
                public long ProfileXP
                {
                    get
                    {
                        string xpValue = string.Empty;
                        if (_data.TryGetValue(PlayerDataKeys.XP_CURRENT, out xpValue))
                        {
                            long xpInt;
                            if (Int64.TryParse(xpValue, out xpInt))
                                return xpInt;
                        }
                        return 0;
                    }
                }

                /// <summary>
                /// 64-bit parse of XP_NEXT_LEVEL, with 0 as default. Zero makes LevelUpFraction
                /// return 0.
                /// </summary>
                public long ProfileXPForNextLevel
                {
                    get
                    {
                        string xpValue = string.Empty;
                        if (_data.TryGetValue(PlayerDataKeys.XP_NEXT_LEVEL, out xpValue))
                        {
                            long xpInt;
                            if (Int64.TryParse(xpValue, out xpInt))
                                return xpInt;
                        }
                        return 0;
                    }
                }

                /// <summary>
                /// Comma-separated card text that BestHandCards and BestHandType parse. Null when
                /// the key is missing.
                /// </summary>
                public string BestHand
                {
                    get
                    {
                        string val = string.Empty;
                        _data.TryGetValue(PlayerDataKeys.BEST_HAND, out val);
                        return val;
                    }
                }

                /// <summary>
                /// Guests use their stored NICKNAME, null if never set. Facebook logins use the
                /// first name from FacebookManager. Any other login type gives an empty string.
                /// AccountManager.PlayerDisplayName replaces null or empty with a localized
                /// default.
                /// </summary>
                public string DisplayName
                {
                    get
                    {
                        if (_loginType == PlayFabManager.AccountType.GUEST)
                        {
                            string val = string.Empty;
                            _data.TryGetValue(PlayerDataKeys.NICKNAME, out val);
                            return val;
                        }
                        if (_loginType == PlayFabManager.AccountType.FACEBOOK)
                            return FacebookManager.Instance.m_user.m_nameFirst;
                        return string.Empty;
                    }
                }

                /// <summary>
                /// Read from the combined info's title section, so combined info must have been
                /// retrieved first. A missing timestamp gives null.
                /// </summary>
                public DateTime ? LastLogin
                {
                    get
                    {
                        if (_playerInfo.AccountInfo.TitleInfo.LastLogin != null)
                        {
                            return _playerInfo.AccountInfo.TitleInfo.LastLogin;
                        }
                        return null;
                    }
                }

                /// <summary>
                /// Stored notification identifier, or null when absent.
                /// </summary>
                public string NotificationManagerID
                {
                    get
                    {
                        string val = string.Empty;
                        _data.TryGetValue(PlayerDataKeys.NOTIFICATION_ID, out val);
                        return val;
                    }
                }

                /// <summary>
                /// Stored level title text, or null when absent.
                /// </summary>
                public string DisplayTitle
                {
                    get
                    {
                        string displayTitle = string.Empty;
                        _data.TryGetValue(PlayerDataKeys.LEVEL_TITLE, out displayTitle);
                        return displayTitle;
                    }
                }

                /// <summary>
                /// Reads the GAMES_PLAYED entry as an integer, with 0 for a missing or non-numeric
                /// value.
                /// </summary>
                public int HandsPlayed
                {
                    get
                    {
                        string handsPlayedStr;
                        if (_data.TryGetValue(PlayerDataKeys.GAMES_PLAYED, out handsPlayedStr))
                        {
                            int handsPlayedInt;
                            if (int.TryParse(handsPlayedStr, out handsPlayedInt))
                                return handsPlayedInt;
                        }
                        return 0;
                    }
                }

                /// <summary>
                /// Reads the GAMES_WON entry as an integer, with 0 as default.
                /// </summary>
                public int HandsWon
                {
                    get
                    {
                        string handsWonStr;
                        if (_data.TryGetValue(PlayerDataKeys.GAMES_WON, out handsWonStr))
                        {
                            int handsWonInt;
                            if (int.TryParse(handsWonStr, out handsWonInt))
                                return handsWonInt;
                        }
                        return 0;
                    }
                }

                /// <summary>
                /// Stored table identifier, or null. AccountManager.IsPlayerAlreadyPlaying treats
                /// any non-empty value as the player still being seated.
                /// </summary>
                public string TableID
                {
                    get
                    {
                        string val = string.Empty;
                        _data.TryGetValue(PlayerDataKeys.TABLE_ID, out val);
                        return val;
                    }
                }

                /// <summary>
                /// Returned as stored text. It is never parsed as a number.
                /// </summary>
                public string BiggestPotWinAmount
                {
                    get
                    {
                        string val = string.Empty;
                        _data.TryGetValue(PlayerDataKeys.BIGGEST_WIN, out val);
                        return val;
                    }
                }

                /// <summary>
                /// Returned as stored text, like the biggest-win value.
                /// </summary>
                public string BiggestPotLossAmount
                {
                    get
                    {
                        string val = string.Empty;
                        _data.TryGetValue(PlayerDataKeys.BIGGEST_LOSS, out val);
                        return val;
                    }
                }

                /// <summary>
                /// Splits BestHand on commas and converts each part with Card.FromString into a
                /// fixed five-slot array. Five comma-separated codes fill all five slots; fewer
                /// parts leave the trailing slots at their default value. A null or empty BestHand
                /// yields an empty array.
                /// </summary>
                public Card[] BestHandCards
                {
                    get
                    {
                        if (!string.IsNullOrEmpty(BestHand))
                        {
                            string[] cards = BestHand.Split(',');
                            Card[] cardList = new Card[5];
                            for (int i = 0; i < cards.Length; i++)
                            {
                                cardList[i] = Card.FromString(cards[i]);
                            }
                            return cardList;
                        }
                        else
                        {
                            Card[] cardsInHand = new Card[0];
                            return cardsInHand;
                        }
                    }
                }

                /// <summary>
                /// Builds a PokerHand from BestHandCards, lets it compute its hand type, and maps
                /// that through THGame into display text. "-" is returned when no best hand is
                /// stored.
                /// </summary>
                public string BestHandType
                {
                    get
                    {
                        if (!string.IsNullOrEmpty(BestHand))
                        {
                            Poker.PokerHand hand = new Poker.PokerHand();

                            hand.Cards = BestHandCards;

                            if (hand.Cards.Length == 5)
                            {
                                hand.CalculateHandType();
                                return THGame.getHandTypeString(THGame.convertToHandType(hand.HandType));
                            }
                            return "-";
                        }
                        return "-";
                    }
                }

                /// <summary>
                /// Recent-opponent text as stored, or null.
                /// </summary>
                public string RecentOpponents
                {
                    get
                    {
                        string val = string.Empty;
                        _data.TryGetValue(PlayerDataKeys.RECENT_OPPONENTS, out val);
                        return val;
                    }
                }

                /// <summary>
                /// A null ban flag in the combined info counts as not banned. Combined info must
                /// already be retrieved.
                /// </summary>
                public bool IsBanned
                {
                    get
                    {
                        return _playerInfo.AccountInfo.TitleInfo.isBanned.GetValueOrDefault(false);
                    }
                }

                /// <summary>
                /// The virtual-currency dictionary inside the cached combined info, returned
                /// directly. Writes through it change that cache until the next retrieval replaces
                /// it.
                /// </summary>
                public Dictionary<string, int> Wallet
                {
                    get { return _playerInfo.VirtualCurrency; }
                }

                /// <summary>
                /// Local-only change to the chips balance. It is not sent to the server and is
                /// replaced by the next RetrievePlayerData. The long is narrowed to int, and under
                /// C#'s default unchecked arithmetic out-of-range values wrap: 3,000,000,000
                /// becomes -1,294,967,296.
                /// </summary>
                public void OverrideLocalChips(long a_iValue)
                {
                    Wallet[PlayerDataKeys.CHIPS] = (int)a_iValue;
                }
                #endregion

                #region Friend Methods
                /// <summary>
                /// Delegates to the Friends cache, which answers from a previous result unless
                /// a_bNewRequest forces a new request.
                /// </summary>
                public void GetFriends(System.Action<List<FriendInfo>> a_onFriendsRetrieved, bool a_bNewRequest = false)
                {
                    _friendData.GetFriends(a_onFriendsRetrieved, a_bNewRequest);
                }

                /// <summary>
                /// The live stored list, not the reusable copy given to callbacks. It stays null
                /// until a request succeeds.
                /// </summary>
                public List<FriendInfo> Friends
                {
                    get { return _friendData.RawList; }
                }
                #endregion

                #region API
                /// <summary>
                /// Data Retrieval
                /// </summary>
                /// <returns></returns>
                internal void ClearData()
                {
                    // Clears only the user-data dictionary. The session ticket, login type and
                    // combined info are kept.
                    _data.Clear();
                }

                /// <summary>
                /// Puts the player back to a logged-out state: empty ticket, so Authenticated is
                /// false; UNKNOWN type; no user data; and null combined info, so ID, LastLogin,
                /// IsBanned and Wallet need a new retrieval before use.
                /// </summary>
                private void _resetLoginInfo()
                {
                    _sessionTicket = string.Empty;
                    _loginType = PlayFabManager.AccountType.UNKNOWN;

                    ClearData();

                    _playerInfo = null;
                }

                /// <summary>
                /// Returns null, not an empty string, when the key is absent.
                /// </summary>
                public string GetData(string a_dataKey)
                {
                    string val = null;
                    _data.TryGetValue(a_dataKey, out val);
                    return val;
                }

                /// <summary>
                /// Inserts or overwrites one entry. Null or empty keys are skipped without error,
                /// while null values are stored as given.
                /// </summary>
                internal void AddData(string a_key, string a_value)
                {
                    if (!string.IsNullOrEmpty(a_key))
                    {
                        if (_data.ContainsKey(a_key))
                        {
                            _data[a_key] = a_value;
                        }
                        else
                        {
                            _data.Add(a_key, a_value);
                        }
                    }
                }

                /// <summary>
                /// Null or empty keys give false instead of reaching the dictionary.
                /// </summary>
                public bool ContainsDataKey(string a_key)
                {
                    if (!string.IsNullOrEmpty(a_key))
                        return _data.ContainsKey(a_key);
                    return false;
                }

                /// <summary>
                /// Depends only on the session ticket, not on whether player data has been
                /// retrieved.
                /// </summary>
                public bool Authenticated { get { return !string.IsNullOrEmpty(_sessionTicket); } }

                public static void addListener(IListener aListener)
                {
                    if (aListener != null)
                    {
                        if (!_listeners.Contains(aListener))
                        {
                            _listeners.Add(aListener);
                        }
                    }
                }

                /// <summary>
                /// Removing a listener that was never added has no effect.
                /// </summary>
                public static void removeListener(IListener aListener)
                {
                    if (aListener != null)
                    {
                        _listeners.Remove(aListener);
                    }
                }


                /// <summary>
                /// Raises the bool event first, with true only for Success, then gives each
                /// registered listener the exact code. The display-name variant below follows the
                /// same order.
                /// </summary>
                private static void _broadcastUserDataUpdateComplete(PlayFabErrorCode aCode)
                {
                    onPlayerDataUpdateComplete(aCode == PlayFabErrorCode.Success);
                    foreach (IListener listener in _listeners)
                    {
                        listener.onPlayFabUserDataUpdateComplete(aCode);
                    }
                }

                private static void _broadcastDisplayNameUpdateComplete(PlayFabErrorCode aCode)
                {
                    onPlayerDataUpdateComplete(aCode == PlayFabErrorCode.Success);
                    foreach (IListener listener in _listeners)
                    {
                        listener.onPlayFabDisplayNameUpdateComplete(aCode);
                    }
                }

                /// <summary>
                /// Wraps one key/value pair in a dictionary and uses the overload below.
                /// </summary>
                public void updateUserData(string a_Key, string a_Value, bool aPublic = false)
                {
                    updateUserData(new Dictionary<string, string> { { a_Key, a_Value } }, aPublic);
                }
                /// <summary>
                /// Every path ends in exactly one user-data broadcast. The two early checks
                /// broadcast at once without contacting the server; a sent request broadcasts when
                /// PlayFab answers.
                /// </summary>
                public void updateUserData(Dictionary<string, string> aDataList, bool aPublic = false)
                {
                    // Dumps the outgoing pairs only in development builds.
                    if (Debug.isDebugBuild)
                    {
                        Misc.DumpRecursive(aDataList);
                    }
                    if (!Authenticated)
                    {
                        Debug.LogError("PlayerInfo: updateUserData: Player is not logged-in!");
                        _broadcastUserDataUpdateComplete(PlayFabErrorCode.UserisNotValid);
                        return;
                    }

                    // An empty dictionary is rejected locally with the custom code defined above.
                    if (aDataList.Count == 0)
                    {
                        Debug.LogError("PlayerInfo: updateUserData: Data list is empty!");
                        _broadcastUserDataUpdateComplete(ERROR_UPDATE_USER_DATA_NO_DATA);
                        return;
                    }

                    UpdateUserDataRequest request = new UpdateUserDataRequest();
                    request.Data = aDataList;
                    // Public permission is set only when asked for. Otherwise the request leaves
                    // Permission unset and PlayFab applies its default.
                    if (aPublic)
                    {
                        request.Permission = UserDataPermission.Public;
                    }

                    ErrorCallback fail = (aError) =>
                    {
                        PlayFabManager.DumpError(aError, "updateUserData");
                        _broadcastUserDataUpdateComplete(aError.Error);
                    };

                    PlayFabClientAPI.ProcessApiCallback<UpdateUserDataResult> success = (UpdateUserDataResult aResult) =>
                    {
                        // Merges the sent pairs into the local dictionary only after the server
                        // accepts them, so getters show new values without a re-fetch. On failure
                        // the cache stays as it was.
                        foreach (var item in aDataList)
                        {
                            AddData(item.Key, item.Value);
                        }

                        _broadcastUserDataUpdateComplete(PlayFabErrorCode.Success);
                    };

                    PlayFabClientAPI.UpdateUserData(request, success, fail);
                }

                /// <summary>
                /// Reports Success without a request when the name equals the current DisplayName,
                /// which for guests is the stored NICKNAME, not PlayFab's title display name. An
                /// empty name gives InvalidUsername. Otherwise it calls UpdateUserTitleDisplayName
                /// and passes on the outcome.
                /// </summary>
                private void _updateDisplayName(string aName, UpdateDisplayNameCallback aCallback)
                {
                    if (DisplayName == aName)
                    {
                        aCallback(PlayFabErrorCode.Success);
                        return;
                    }
                    if (string.IsNullOrEmpty(aName))
                    {
                        Debug.LogError("PlayerInfo: _updateDisplayName: Name cannot be null or empty!");
                        aCallback(PlayFabErrorCode.InvalidUsername);
                        return;
                    }
                    UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest();
                    request.DisplayName = aName;
                    ErrorCallback fail = (aError) =>
                    {
                        PlayFabManager.DumpError(aError, "_updateDisplayName");
                        aCallback(aError.Error);
                    };
                    PlayFabClientAPI.ProcessApiCallback<UpdateUserTitleDisplayNameResult> success = (UpdateUserTitleDisplayNameResult aResult) =>
                    {
                        aCallback(PlayFabErrorCode.Success);
                    };
                    PlayFabClientAPI.UpdateUserTitleDisplayName(request, success, fail);
                }

                /// <summary>
                /// Allowed only for logged-in guest accounts. Others get UserisNotValid or
                /// InvalidPlatform broadcast without a request. On success the cached combined
                /// info's title display name is updated in place; the NICKNAME entry that
                /// DisplayName reads is changed only through updateUserData.
                /// </summary>
                public void updateDisplayName(string aName)
                {
                    if (!Authenticated)
                    {
                        Debug.LogError("PlayerInfo: updateDisplayName: Player is not logged-in!");
                        _broadcastDisplayNameUpdateComplete(PlayFabErrorCode.UserisNotValid);
                        return;
                    }
                    if (_loginType != PlayFabManager.AccountType.GUEST)
                    {
                        Debug.LogError("PlayerInfo: updateDisplayName: This operation is only supported on Guest accounts!");
                        _broadcastDisplayNameUpdateComplete(PlayFabErrorCode.InvalidPlatform);
                        return;
                    }
                    this._updateDisplayName(aName, (aCode) =>
                    {
                        if (aCode == PlayFabErrorCode.Success)
                        {
                            _playerInfo.AccountInfo.TitleInfo.DisplayName = aName;
                        }
                        _broadcastDisplayNameUpdateComplete(aCode);
                    });
                }

                /// <summary>
                /// Sends one GetUserCombinedInfo request. On success it replaces the cached result,
                /// marks data retrieved and rebuilds the flat dictionary before calling back. On
                /// failure it keeps the old result and dictionary, clears the flag and calls back
                /// with the error. The callback may be null.
                /// </summary>
                public void RetrievePlayerData(Action<GetUserCombinedInfoResult, PlayFabError> a_onPlayerDataRetrieved)
                {
                    GetUserCombinedInfoRequest request = new GetUserCombinedInfoRequest();

                    PlayFabClientAPI.GetUserCombinedInfo(request,
                    (GetUserCombinedInfoResult a_data) =>
                    {
                        _playerInfo = a_data;
                        _bPlayerDataRetrieved = true;

                        // Clearing first means keys deleted on the server do not linger from an
                        // earlier retrieval.
                        _data.Clear();

                        foreach (KeyValuePair<string, UserDataRecord> record in _playerInfo.Data)
                        {
                            this.AddData(record.Key, record.Value.Value);
                        }

                        // Read-only data is added after player-writable data, so a key present in
                        // both ends up with the read-only value.
                        foreach (KeyValuePair<string, UserDataRecord> record in _playerInfo.ReadOnlyData)
                        {
                            this.AddData(record.Key, record.Value.Value);
                        }

                        if (a_onPlayerDataRetrieved != null)
                            a_onPlayerDataRetrieved(a_data, null);
                    },
                    (PlayFabError a_error) =>
                    {
                        _bPlayerDataRetrieved = false;
                        PlayFabManager.DumpError(a_error, "RetrievePlayerData");
                        if (a_onPlayerDataRetrieved != null)
                            a_onPlayerDataRetrieved(null, a_error);
                    });

                }
                #endregion
            }

            /// <summary>
            /// Caches one friends-list request. Callers arriving while it is out are queued, and a
            /// single response serves them all.
            /// </summary>
            private class Friends
            {
                /// <summary>
                /// Multicast event used as a queue of waiting callbacks. It is fired once and then
                /// set to null.
                /// </summary>
                private event Action<List<FriendInfo>> m_pendingCallbacks;
                public PlayFabManager PlayFabMgr { get; set; }
                private List<FriendInfo> FriendList { get; set; }
                public List<FriendInfo> RawList
                {
                    get { return FriendList; }
                }
                /// <summary>
                /// One reusable list: each GetFriendListCopy clears and refills it, so a list given
                /// to an earlier caller changes on the next call. Callers that keep it must copy
                /// it.
                /// </summary>
                private List<FriendInfo> FriendListCopy = new List<FriendInfo>();

                private List<FriendInfo> GetFriendListCopy()
                {
                    FriendListCopy.Clear();
                    FriendListCopy.AddRange(FriendList);
                    return FriendListCopy;
                }

                /// <summary>
                /// None means never requested or refresh forced; Sent means awaiting a reply. The
                /// other two record the last reply.
                /// </summary>
                private enum InternalState
                {
                    None,
                    Sent,
                    ReceivedError,
                    ReceivedSucess
                }

                private InternalState State { get; set; }

                /// <summary>
                /// a_bNewRequest resets the state to None, which forces a new request even with a
                /// cached success. None and ReceivedError queue the callback and send. Sent only
                /// queues it. ReceivedSucess calls back at once with a copy.
                /// </summary>
                public void GetFriends(Action<List<FriendInfo>> a_OnFriendListRetrieved, bool a_bNewRequest)
                {
                    if (a_bNewRequest)
                        State = InternalState.None;
                    switch (State)
                    {
                        case InternalState.None:
                        case InternalState.ReceivedError:
                            if (a_OnFriendListRetrieved != null)
                                m_pendingCallbacks += a_OnFriendListRetrieved;

                            State = InternalState.Sent;

                            GetFriendsListRequest request = new GetFriendsListRequest();
                            // Asks PlayFab to include Facebook friends and leave out Steam
                            // friends.
                            request.IncludeFacebookFriends = true;
                            request.IncludeSteamFriends = false;

                            PlayFabClientAPI.GetFriendsList(request,
                            (GetFriendsListResult a_result) =>
                            {
                                OnPlayerDataRetrievedInternal(a_result, null);
                            },
                            (PlayFabError a_error) =>
                            {
                                OnPlayerDataRetrievedInternal(null, a_error);
                            });
                            break;
                        case InternalState.Sent:
                            if (a_OnFriendListRetrieved != null)
                                m_pendingCallbacks += a_OnFriendListRetrieved;
                            break;
                        case InternalState.ReceivedSucess:
                            if (a_OnFriendListRetrieved != null)
                                a_OnFriendListRetrieved(GetFriendListCopy());
                            break;
                    }
                }

                /// <summary>
                /// On success it stores the list, fires every queued callback with one copy and
                /// empties the queue. On error it fires them with null, so callers can tell failure
                /// from an empty list. ReceivedError lets the next GetFriends send again.
                /// </summary>
                private void OnPlayerDataRetrievedInternal(GetFriendsListResult a_result, PlayFabError a_error)
                {
                    if (a_result != null)
                    {
                        State = InternalState.ReceivedSucess;
                        FriendList = a_result.Friends;
                        if (m_pendingCallbacks != null)
                        {
                            m_pendingCallbacks(GetFriendListCopy());
                            m_pendingCallbacks = null;
                        }
                    }
                    else
                    {
                        State = InternalState.ReceivedError;
                        if (m_pendingCallbacks != null)
                        {
                            m_pendingCallbacks(null);
                            m_pendingCallbacks = null;
                        }
                    }
                }
            }
        }
        
        ///
        /// Title data
        private class TitleInfo
        {
            /// <summary>
            /// Changed only by the login-triggered fetch through _onTitleDataRetrieve. Calls to
            /// RetrieveTitleData with other callbacks leave it as it is.
            /// </summary>
            private bool _bTitleDataRetrieved;

            /// <summary>
            /// Grows by merging: each response overwrites matching keys and keeps the rest, and
            /// nothing removes entries.
            /// </summary>
            private Dictionary<string, string> _titleData = new Dictionary<string, string>();

            private string _cloudScriptURL = string.Empty;

            public static event TitleDataRetriveCompleteEvent onTitleDataRetriveComplete;

            public Dictionary<string, string> TitleData
            {
                get { return _titleData; }
            }

            public bool IsTitleDataRetrieved
            {
                get { return _bTitleDataRetrieved; }
            }

            /// <summary>
            /// With no keys given, Keys is left unset, and PlayFab then returns every title-data
            /// key. With keys, only those are requested.
            /// </summary>
            public void RetrieveTitleData(Action<GetTitleDataResult, PlayFabError> a_onTitleDataRetrieved, params string[] a_keys)
            {
                GetTitleDataRequest request = new GetTitleDataRequest();
                if (a_keys.Length > 0)
                {
                    request.Keys = new List<string>(a_keys);
                }

                PlayFabClientAPI.GetTitleData(request,
                    (GetTitleDataResult a_result) =>
                    {
                        // Merges by key rather than replacing the dictionary, so a partial request
                        // keeps earlier entries.
                        foreach (KeyValuePair<string, string> entry in a_result.Data)
                        {
                            _titleData[entry.Key] = entry.Value;
                        }

                        if (a_onTitleDataRetrieved != null)
                            a_onTitleDataRetrieved(a_result, null);
                    },
                    (PlayFabError a_error) =>
                    {
                        if (a_onTitleDataRetrieved != null)
                            a_onTitleDataRetrieved(null, a_error);
                    });
            }

            /// <summary>
            /// Takes the script version from the "cloudscript_version" title entry, so title data
            /// should be loaded first. A missing entry keeps 1; a non-numeric one becomes 0 because
            /// int.TryParse sets its output to 0 on failure. Example: "3" gives 3, "abc" gives 0.
            /// The returned URL is stored in _cloudScriptURL.
            /// </summary>
            public void RetrieveCloudScriptURL(Action<GetCloudScriptUrlResult, PlayFabError> a_onCloudScriptURLRetrieved)
            {
                int version = 1;

                if (_titleData.ContainsKey("cloudscript_version"))
                {
                    int.TryParse(_titleData["cloudscript_version"], out version);
                }

                PlayFabClientAPI.GetCloudScriptUrl(new GetCloudScriptUrlRequest() { Version = version },
                    (GetCloudScriptUrlResult a_data) =>
                    {
                        _cloudScriptURL = a_data.Url;

                        if (a_onCloudScriptURLRetrieved != null)
                            a_onCloudScriptURLRetrieved(a_data, null);
                    },
                    (PlayFabError a_error) =>
                    {
                        if (a_onCloudScriptURLRetrieved != null)
                            a_onCloudScriptURLRetrieved(null, a_error);
                    });
            }

            private void _onTitleDataRetrieve(GetTitleDataResult a_result, PlayFabError a_error)
            {
                if (a_result != null)
                {
                    _onTitleDataRetrievalSuccess(a_result);
                }
                else
                {
                    _onTitleDataRetrievalFail();
                }
            }

            /// <summary>
            /// The flag is set before the event fires, so handlers already see the data as
            /// retrieved.
            /// </summary>
            private void _onTitleDataRetrievalSuccess(GetTitleDataResult a_result)
            {
                _bTitleDataRetrieved = true;

                onTitleDataRetriveComplete(true);
            }

            /// <summary>
            /// The event fires before the flag is cleared, so handlers still see the flag's
            /// previous value.
            /// </summary>
            private void _onTitleDataRetrievalFail()
            {
                onTitleDataRetriveComplete(false);

                _bTitleDataRetrieved = false;
            }

            /// <summary>
            /// On success it fetches all title data and asks PlayFabManager for the catalogue. A
            /// failed login starts neither.
            /// </summary>
            public void onLoginComplete(bool a_bResult, PlayFabManager.AccountType a_AccountType)
            {
                if (a_bResult == true)
                {
                    RetrieveTitleData(_onTitleDataRetrieve);
                    SingletonBehaviour<PlayFabManager>.Instance.RetrieveCatalogue();
                }
            }

            /// <summary>
            /// Returns an empty string for a missing key, unlike Player.GetData, which returns
            /// null.
            /// </summary>
            public string GetTitleData(string a_strTitleDataKey)
            {
                string val;
                if (TitleData.TryGetValue(a_strTitleDataKey, out val))
                {
                    return val;
                }
                return string.Empty;
            }
        }
        
        ///
        /// Callbacks
        public delegate void LoginCompleteEvent(bool a_bSuccess, PlayFabManager.AccountType a_AccountType);
        /// <summary>
        /// Receives a fraction of the login chain. This class sends 0.3 after Facebook login, 0.5
        /// after PlayFab login and 1 after player data.
        /// </summary>
        public delegate void LoginProgressEvent(float a_fProgress);

        //
        // Events
        //
        #region events
        public static event LoginCompleteEvent onLoginComplete;
        /// <summary>
        /// Login adds callers' callbacks to these static events, and nothing in this class removes
        /// them, so each one stays subscribed for later logins.
        /// </summary>
        public static event LoginProgressEvent onLoginProgress;

        private delegate void PlayerDataRetriveCompleteEvent(bool a_bSuccess);
        private delegate void PlayerDataUpdateCompleteEvent(bool a_bSuccess);
        /// <summary>
        /// The public event relays PlayerInfo's update results, true only for Success, for both
        /// user-data and display-name updates.
        /// </summary>
        public delegate void PlayerDataUpdatedEvent(bool a_bSuccess);
        public static event PlayerDataUpdatedEvent onPlayerDataUpdated;
        private static event PlayerDataRetriveCompleteEvent onPlayerDataRetrieveComplete;

        public delegate void TitleDataRetriveCompleteEvent(bool a_bSuccess);
        /// <summary>
        /// Relays the outcome of the login-triggered title-data fetch.
        /// </summary>
        public static event TitleDataRetriveCompleteEvent onTitleDataRetrieveComplete;
        #endregion

        //
        // member variables
        //
        #region member-variables
        ///
        /// Login process control
        private const float LOGIN_PROGRESS_FACEBOOK_LOGIN = 0.3f;
        /// <summary>
        /// A guest login skips the 0.3 Facebook step and reports 0.5 and then 1.
        /// </summary>
        private const float LOGIN_PROGRESS_PLAYFAB_LOGIN = 0.5f; 
        private const float LOGIN_PROGRESS_PLAYERDATA_RETRIVE = 1f;
        /// <summary>
        /// Time.time taken when Login starts, used by _calculateLoginTime.
        /// </summary>
        private float _fLoginStartTime;
        /// <summary>
        /// Set by Login and cleared when the PlayFab login or a Facebook step finishes. While set,
        /// Login returns at once without subscribing its callbacks.
        /// </summary>
        private bool _LoginInProces;

        ///
        /// Control variables
        private PlayerInfo _PlayerInfo = new PlayerInfo();
        /// <summary>
        /// Both helpers are created with the manager and kept for its lifetime.
        /// </summary>
        private TitleInfo _TitleInfo = new TitleInfo();
        #endregion // member-variables

        #region methods

        /// <summary>
        /// Registers for Player/Title data retrieve events.
        /// </summary>
        protected void Awake()
        {
            // The nested helpers report only through these static events, so without these
            // subscriptions no login would reach its final onLoginComplete.
            PlayerInfo.onPlayerDataRetriveComplete += _onPlayerDataRetrieveComplete;
            TitleInfo.onTitleDataRetriveComplete += _onTitleDataRetrieveComplete;
            PlayerInfo.onPlayerDataUpdateComplete += _onPlayerDataUpdateComplete;
        }

        /// <summary>
        /// Calculates time taken for login process
        /// </summary>
        private void _calculateLoginTime()
        {
            // Time.time is scaled game time, so a changed time scale changes the measured
            // duration.
            float fCurrentTime = Time.time;
            TimeTakenForLoginProcess = (fCurrentTime - _fLoginStartTime);
        }

        /// <summary>
        /// Handles local communication for login failures
        /// </summary>
        private void _onLoginFail()
        {
            // Failure is reported with UNKNOWN. The public event then receives the attempted
            // AccountType.
            _LoginInProces = false;

            _calculateLoginTime();

            _onLoginComplete(false, PlayFabManager.AccountType.UNKNOWN);
        }

        /// <summary>
        /// Handles local communication for login success
        /// </summary>
        private void _onLoginSuccess()
        {
            // Success here only means PlayFab accepted the login. The public onLoginComplete waits
            // until player data has been retrieved.
            _LoginInProces = false;

            _calculateLoginTime();

            _onLoginComplete(true, AccountType);
        }

        /// <summary>
        /// Handles local communication of login complete event
        /// </summary>
        /// <param name="a_bResult"></param>
        /// <param name="a_AccountType"></param>
        private void _onLoginComplete(bool a_bResult, PlayFabManager.AccountType a_AccountType)
        {
            // Both helpers start their requests only when a_bResult is true. On success the login
            // type is saved so AtemptLastSavedLogin can reuse it. On failure the public event
            // fires at once with the attempted AccountType, so a failed Facebook attempt gives
            // listeners (false, FACEBOOK).
            _PlayerInfo.onLoginComplete(a_bResult, a_AccountType);
            _TitleInfo.onLoginComplete(a_bResult, a_AccountType);

            if (a_bResult)
                THGame.GameSettings.LastLoginType = a_AccountType;
            else
            {
                if (onLoginComplete != null)
                {
                    onLoginComplete(a_bResult, AccountType);
                }
            }
        }

        /// <summary>
        /// Handles the result of playfab login request
        /// </summary>
        /// <param name="a_data"></param>
        /// <param name="a_result"></param>
        private void _onPlayfabLogin(LoginResult a_data, PlayFabError a_result)
        {
            // Progress is reported whether or not the login worked.
            if (onLoginProgress != null)
                onLoginProgress(LOGIN_PROGRESS_PLAYFAB_LOGIN);

            if (a_data != null)
            {
                // The session ticket is stored before success is signalled, so Authenticated is
                // already true when the data write-back in _onPlayerDataRetrieveComplete calls
                // updateUserData.
                IsLoginNewlyCreated = a_data.NewlyCreated;
                _PlayerInfo.LocalPlayer.SessionTicket = a_data.SessionTicket;
                _onLoginSuccess();
            }
            else
            {
                _onLoginFail();
            }
        }

        /// <summary>
        /// Returns true if local player is already playing poker,
        /// else false
        /// </summary>
        /// <returns></returns>
        public bool IsPlayerAlreadyPlaying()
        {
            // True when a table identifier is stored for the player, so the game can rejoin that
            // table directly.
            return !string.IsNullOrEmpty(PlayerTableID);
        }

        /// <summary>
        /// On OK it fetches the Facebook profile, and only then logs in to PlayFab. Any other
        /// result code ends the login as failed.
        /// </summary>
        private void _onLoginToFacebook(FacebookManager.ResultCode aCode, string aError)
        {
            if (onLoginProgress != null)
                onLoginProgress(LOGIN_PROGRESS_FACEBOOK_LOGIN);

            if (aCode == FacebookManager.ResultCode.OK)
            {
                FacebookManager.Instance.getProfile(this._onFacebookProfileRetrieved);
            }
            else
            {
                _onLoginFail();
            }
        }

        /// <summary>
        /// PlayFab login uses the Facebook access token held by FacebookManager after a successful
        /// profile fetch.
        /// </summary>
        private void _onFacebookProfileRetrieved(FacebookManager.ResultCode aCode, string aError)
        {
            if (aCode == FacebookManager.ResultCode.OK)
            {
                PlayFabManager.Instance.LoginAsFacebook(FacebookManager.Instance.m_accessToken, _onPlayfabLogin);
            }
            else
            {
                _onLoginFail();
            }
        }

        private void _onPlayerDataUpdateComplete(bool a_bSuccess)
        {
            if (onPlayerDataUpdated != null)
            {
                onPlayerDataUpdated(a_bSuccess);
            }
        }

        /// <summary>
        /// Last step of the login chain, reached only through PlayerInfo's retrieval event.
        /// RetrieveLocalPlayerData does not pass through here. It reports progress 1 in either
        /// case. On success it sets the Branch identity if none exists, then writes nickname, last
        /// login and avatar back as public data. The public onLoginComplete reports whether the
        /// data fetch succeeded.
        /// </summary>
        private void _onPlayerDataRetrieveComplete(bool a_bSuccess)
        {
            if (onLoginProgress != null)
                onLoginProgress(LOGIN_PROGRESS_PLAYERDATA_RETRIVE);

            if (a_bSuccess)
            {
                //Set the BranchIO's identity
                if (!BranchIOManager.Instance.hasIdentity())
                {
                    // The completion callback is left empty, so the identity result does not
                    // affect the login.
                    BranchIOManager.Instance.setIdentity(_PlayerInfo.LocalPlayer.ID, (bool aSuccess) =>
                    {
                    });
                }

                // Values come from the manager properties, so a guest without a nickname stores
                // the localized default name and a missing avatar stores the first configured one.
                // A null LastLogin becomes an empty string, because Nullable.ToString returns ""
                // when there is no value.
                Dictionary<string, string> dataToUpdate = new Dictionary<string, string>();
                dataToUpdate.Add(PlayerDataKeys.NICKNAME, PlayerDisplayName);
                dataToUpdate.Add(PlayerDataKeys.LAST_LOGIN, PlayerLastLogin.ToString());
                dataToUpdate.Add(PlayerDataKeys.AVATAR, PlayerAvatarURL);

                // This write starts before onLoginComplete fires below, but its result arrives
                // later through onPlayerDataUpdated.
                AccountManager.Instance.updateUserData(dataToUpdate, true);
            }

            if (onPlayerDataRetrieveComplete != null)
            {
                onPlayerDataRetrieveComplete(a_bSuccess);
            }

            if (onLoginComplete != null)
            {
                onLoginComplete(a_bSuccess, AccountType);
            }
        }

        private void _onTitleDataRetrieveComplete(bool a_bSuccess)
        {
            if (onTitleDataRetrieveComplete != null)
            {
                onTitleDataRetrieveComplete(a_bSuccess);
            }
        }

        /// <summary>
        /// Gets the friendlist from playfab
        /// </summary>
        /// <param name="a_onFriendsRetrieved"></param>
        public void FBGetFriends(Action<List<FriendInfo>> a_onFriendsRetrieved, bool a_bNewRequest = false)
        {
            // Passes the list, or null on failure, to the caller unchanged. a_onFriendsRetrieved
            // must not be null because it is invoked without a check.
            _PlayerInfo.LocalPlayer.GetFriends(
            (List<FriendInfo> a_data) =>
            {
                if (a_data != null)
                    a_onFriendsRetrieved(a_data);
                else
                    a_onFriendsRetrieved(null);
            },
            a_bNewRequest);
        }

        /// <summary>
        /// Launches the native facebook app invite dialog
        /// </summary>
        public void FBAppInvite()
        {
            // Opens Facebook's request dialog with only a message set. The other arguments are
            // null or empty strings.
            FacebookManager.Instance.AppRequest(
                "Poker Party Invite",
                null,
                null,
                null,
                null,
                string.Empty,
                string.Empty,
                null
            );
        }

        /// <summary>
        /// Manually retrieves the player data from playfab
        /// </summary>
        /// <param name="a_onPlayerDataRetrieved"></param>
        public void RetrieveLocalPlayerData(Action<bool> a_onPlayerDataRetrieved)
        {
            // Refreshes player data without login progress or login events. Success means no
            // error. The callback must not be null.
            _PlayerInfo.LocalPlayer.RetrievePlayerData(
            (GetUserCombinedInfoResult res, PlayFabError err) =>
            {
                a_onPlayerDataRetrieved(err == null);
            });
        }

        /// <summary>
        /// Last sucessfull login saved in the playerdata in THGame.GameSettings
        /// </summary>
        public PlayFabManager.AccountType LastSavedLogin
        {
            get
            {
                // Set on each successful login and reset to UNKNOWN by Logout.
                return THGame.GameSettings.LastLoginType;
            }
        }

        /// <summary>
        /// Attempts a login with the account type from playerdata in THGame.GameSettings.
        /// If there is no past login, the callback is invoked with false.
        /// </summary>
        /// <param name="a_LoginCompleteCallback"></param>
        /// <param name="a_onLoginProgressCallback"></param>
        public void AtemptLastSavedLogin(LoginCompleteEvent a_LoginCompleteCallback, LoginProgressEvent a_onLoginProgressCallback = null)
        {
            // Uses the full Login path, including its in-progress guard and callback subscription,
            // when a previous type was saved.
            if (LastSavedLogin != PlayFabManager.AccountType.UNKNOWN)
            {
                Login(LastSavedLogin, a_LoginCompleteCallback, a_onLoginProgressCallback);
            }
            else
            {
                // Without a saved login the callback is called directly and is not subscribed to
                // onLoginComplete. It must not be null here.
                a_LoginCompleteCallback(false, PlayFabManager.AccountType.UNKNOWN);
            }
        }

        /// <summary>
        /// Initialize the login process
        /// </summary>
        /// <param name="a_AccountType"></param>
        /// <param name="a_LoginCompleteCallback"></param>
        /// <param name="a_onLoginProgressCallback"></param>
        public void Login(PlayFabManager.AccountType a_AccountType, LoginCompleteEvent a_LoginCompleteCallback, LoginProgressEvent a_onLoginProgressCallback = null)
        {
            // A second Login while one is running returns without subscribing its callbacks.
            if (_LoginInProces)
                return;

            _LoginInProces = true;

            _fLoginStartTime = UnityEngine.Time.time;

            if (a_LoginCompleteCallback != null)
            {
                // A callback is skipped when any existing subscriber has the same GetHashCode
                // value, so registering the same callback again does not make it fire twice.
                bool bOnLoginCompleteEventListenerExists = false;
                if (onLoginComplete != null)
                {
                    foreach (Delegate del in onLoginComplete.GetInvocationList())
                    {
                        if (del.GetHashCode() == a_LoginCompleteCallback.GetHashCode())
                        {
                            bOnLoginCompleteEventListenerExists = true;
                            break;
                        }
                    }
                }

                if (!bOnLoginCompleteEventListenerExists)
                    onLoginComplete += a_LoginCompleteCallback;
            }

            if (a_onLoginProgressCallback != null)
            {
                // Progress callbacks use the same hash-code check as completion callbacks.
                bool bOnLoginProgressEventListenerExists = false;
                if (onLoginProgress != null)
                {
                    foreach (Delegate del in onLoginProgress.GetInvocationList())
                    {
                        if (del.GetHashCode() == a_onLoginProgressCallback.GetHashCode())
                        {
                            bOnLoginProgressEventListenerExists = true;
                            break;
                        }
                    }
                }

                if (!bOnLoginProgressEventListenerExists)
                    onLoginProgress += a_onLoginProgressCallback;
            }

            // Set before the request starts so later handlers report the requested type.
            AccountType = a_AccountType;

            // GUEST and FACEBOOK are the two types that start a request. Other values start none.
            switch (a_AccountType)
            {
                case PlayFabManager.AccountType.GUEST:
                    PlayFabManager.Instance.LoginAsGuest(_onPlayfabLogin);
                    break;
                case PlayFabManager.AccountType.FACEBOOK:
                    FacebookManager.Instance.login(FacebookManager._kFBRequiredPermissions, this._onLoginToFacebook);
                    break;
            }
        }
        
        /// <summary>
        /// Logout/disconnect client from server
        /// </summary>
        public void Logout()
        {
            // Clearing the saved type makes the next AtemptLastSavedLogin report false. The
            // session ticket and cached player data are left as they are.
            THGame.GameSettings.LastLoginType = PlayFabManager.AccountType.UNKNOWN;
            if (AccountType == PlayFabManager.AccountType.FACEBOOK)
            {
                FacebookManager.Instance.logout();
            }
        }

        /// <summary>
        /// Display name of local player
        /// </summary>
        public string PlayerDisplayName
        {
            get
            {
                // A null or empty DisplayName is replaced with the localized "playernamedefault"
                // text.
                if (string.IsNullOrEmpty(_PlayerInfo.LocalPlayer.DisplayName))
                {
                    return LocalizationBase<string, TextData>.Get("playernamedefault", string.Empty);
                }
                return _PlayerInfo.LocalPlayer.DisplayName;
            }
            set
            {
                // Empty or unchanged names are ignored. A new one is written as public NICKNAME
                // data and reaches the local cache only after the server accepts it; DisplayName
                // reads the nickname only for guest logins.
                if (!string.IsNullOrEmpty(value) && value != _PlayerInfo.LocalPlayer.DisplayName)
                {
                    Dictionary<string, string> dataToUpdate = new Dictionary<string, string>();
                    dataToUpdate.Add(PlayerDataKeys.NICKNAME, value);

                    AccountManager.Instance.updateUserData(dataToUpdate, true);
                }
            }
        }

        /// <summary>
        /// Last login of the player - UTC DateTime
        /// </summary>
        public DateTime? PlayerLastLogin
        {
            get
            {
                return _PlayerInfo.LocalPlayer.LastLogin;
            }
        }

        public void OpenCustomerSupportLegal()
        {
            // Opens the URL stored under the terms key. Before title data loads, that is an empty
            // string.
            Application.OpenURL(_TitleInfo.GetTitleData(TitleDataKeys.TERMS_AND_CONDITIONS));
        }

        /// <summary>
        /// Updates the respective user data with the aDataList parameter and broadcasts the result.		
        /// NOTE: Overriding data with NULL or just undeclaring the whole json pair with value NULL is not allowed.
        /// </summary>
        /// <param name="aDataList"></param>
        /// <param name="aPublic"></param>
        public void updateUserData(Dictionary<string, string> aDataList, bool aPublic = false)
        {
            // Public entry to the Player write path. Results come back through onPlayerDataUpdated
            // and any registered IListener.
            _PlayerInfo.LocalPlayer.updateUserData(aDataList, aPublic);
        }

        /// <summary>
        /// Single-pair form of the public overload above.
        /// </summary>
        internal void updateUserData(string a_Key, string a_Value, bool aPublic = false)
        {
            _PlayerInfo.LocalPlayer.updateUserData(new Dictionary<string,string>()
            {
                {a_Key, a_Value}
            }, aPublic);
        }

        /// <summary>
        /// Avatar URL of the player
        /// </summary>
        public string PlayerAvatarURL
        {
            get
            {
                // Falls back to the first configured avatar only if the stored URL is empty and
                // the configured list has entries. Otherwise the stored value, possibly null, is
                // returned.
                if (string.IsNullOrEmpty(_PlayerInfo.LocalPlayer.AvatarURL) && GameConfigLoader.AvatarListConfig.AvatarURLList.Length > 0)
                    return GameConfigLoader.AvatarListConfig.AvatarURLList[0];
                return _PlayerInfo.LocalPlayer.AvatarURL;
            }
            set
            {
                // Same rule as the display-name setter: empty or unchanged values are ignored, and
                // new ones are written as public AVATAR data.
                if (!string.IsNullOrEmpty(value) && value != _PlayerInfo.LocalPlayer.AvatarURL)
                {
                    Dictionary<string, string> dataToUpdate = new Dictionary<string, string>();
                    dataToUpdate.Add(PlayerDataKeys.AVATAR, value);

                    AccountManager.Instance.updateUserData(dataToUpdate, true);
                }
            }
        }

        /// <summary>
        /// Chips the player currently has. This is from internal inventory.
        /// </summary>
        public long PlayerChips
        {
            // Looks up the CH entry of the wallet and widens it to long. Combined info must be
            // retrieved and contain that key, or the dictionary indexer throws
            // KeyNotFoundException.
            get { return _PlayerInfo.LocalPlayer.Wallet[PlayerDataKeys.CHIPS]; }
        }

        /// <summary>
        /// This is used when client information about local player is more
        /// up-to-date than the PlayfabIDs.
        /// </summary>
        /// <param name="a_iValue"></param>
        public void OverrideLocalChips(long a_iValue)
        {
            // The local balance changes immediately and is replaced by the server value on the
            // next data retrieval.
            _PlayerInfo.LocalPlayer.OverrideLocalChips(a_iValue);
        }

        /// <summary>
        /// Player level
        /// </summary>
        public int PlayerLevel
        {
            get { return _PlayerInfo.LocalPlayer.Level; }
        }

        /// <summary>
        /// Player experience towards next level in fraction
        /// </summary>
        public float PlayerLevelUpFraction
        {
            // Ranges from 0 upward, as computed by Player.LevelUpFraction.
            get { return _PlayerInfo.LocalPlayer.LevelUpFraction; }
        }

        /// <summary>
        /// Total games played by the player
        /// </summary>
        public int PlayerGamesPlayed
        {
            get { return _PlayerInfo.LocalPlayer.HandsPlayed; }
        }

        /// <summary>
        /// Last played table of the player. Used for direct join
        /// </summary>
        public string PlayerTableID
        {
            get { return _PlayerInfo.LocalPlayer.TableID; }
        }

        /// <summary>
        /// Games won by the player
        /// </summary>
        public int PlayerGamesWon
        {
            get { return _PlayerInfo.LocalPlayer.HandsWon; }
        }

        /// <summary>
        /// Biggest win
        /// </summary>
        public string PlayerBiggestWin
        {
            get { return _PlayerInfo.LocalPlayer.BiggestPotWinAmount; }
        }

        /// <summary>
        /// Biggest loss
        /// </summary>
        public string PlayerBiggestLoss
        {
            get { return _PlayerInfo.LocalPlayer.BiggestPotLossAmount; }
        }

        /// <summary>
        /// Hand rank
        /// </summary>
        public string PlayerBestHandType
        {
            // "-" when no best hand is stored.
            get { return _PlayerInfo.LocalPlayer.BestHandType; }
        }

        /// <summary>
        /// Best Hand Cards
        /// </summary>
        public Card[] PlayerBestHandCards
        {
            get { return _PlayerInfo.LocalPlayer.BestHandCards; }
        }

        /// <summary>
        /// PlayerInfo was retrived
        /// </summary>
        public bool PlayerInfoRetrived
        {
            get
            {
                // Checks only that the objects exist. Both are created with the manager, so this
                // does not show whether RetrievePlayerData has succeeded.
                if (_PlayerInfo != null && _PlayerInfo.LocalPlayer != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Playfab Player ID
        /// </summary>
        public string PlayfabID
        {
            // Reads the combined info, so it needs a completed retrieval.
            get { return _PlayerInfo.LocalPlayer.ID; }
        }
        /// <summary>
        /// Player session ID
        /// </summary>
        public string Sessionticket
        {
            get { return _PlayerInfo.LocalPlayer.SessionTicket; }
        }

        /// <summary>
        /// Recent opponent list from server
        /// </summary>
        public string RecentOpponents
        {
            get { return _PlayerInfo.LocalPlayer.RecentOpponents; }
        }

        /// <summary>
        /// Local Player Data operation
        /// </summary>
        /// <param name="a_key"></param>
        /// <param name="a_value"></param>
        public void AddLocalPlayerData(string a_key, string a_value)
        {
            // Changes only the local cache. Nothing is sent, and the next retrieval clears and
            // rebuilds the dictionary.
            _PlayerInfo.LocalPlayer.AddData(a_key, a_value);
        }

        /// <summary>
        /// Server IP
        /// </summary>
        public string ServerIP
        {
            get
            {
                // A profile flag can force its own IP. Otherwise the server_ip title entry is
                // used, or an empty string if it has not loaded.
                if(GameProfileHandler.CurrentGameProfile.UserIPForcefully)
                {
                    return GameProfileHandler.CurrentGameProfile.IPString;
                }
                return _TitleInfo.GetTitleData(TitleDataKeys.SERVER_IP);
            }
        }

        /// <summary>
        /// Chat presets string from server
        /// </summary>
        public string ChatPresetsJson
        {
            // Raw title-data text, empty until title data has loaded.
            get { return _TitleInfo.GetTitleData(TitleDataKeys.CHAT_PRESETS); }
        }

        /// <summary>
        /// Plyers online from server string
        /// </summary>
        public string PlayersOnline
        {
            // Raw game-stats title text, empty if not loaded.
            get { return _TitleInfo.GetTitleData(TitleDataKeys.GAME_STATS); }
        }

        /// <summary>
        /// Local vault storage per player. The key is prefixed with the
        /// player's ID so that values are kept apart when the device is shared
        /// between multiple users. This does not depend on a server connection.
        /// </summary>
        /// <param name="a_key"></param>
        /// <param name="a_value"></param>
        public void SetToPlayerVault(string a_key, string a_value)
        {
            // The vault key is the PlayFab ID followed directly by a_key, so ID "A1" and key "x"
            // give "A1x". Combined info must be retrieved to read the ID.
            Misc.setToVault(PlayfabID + a_key, a_value);
        }

        /// <summary>
        /// Get data corresponding to the key from player vault.
        /// </summary>
        /// <param name="a_key"></param>
        /// <returns></returns>
        public string GetFromPlayerVault(string a_key)
        {
            // Reads the key built the same way as in SetToPlayerVault.
            return Misc.getFromVault(PlayfabID + a_key);
        }

        /// <summary>
        /// Player has rated the game before. Stored in server
        /// </summary>
        public bool HasPlayerRated
        {
            // True only for a stored integer above zero.
            get { return _PlayerInfo.LocalPlayer.HasRated; }
        }

        /// <summary>
        /// Player has rated the game before. Stored in server binary value
        /// </summary>
        public string HasPlayerRatedValue
        {
            get { return _PlayerInfo.LocalPlayer.HasRatedValue; }
        }
        
        /// <summary>
        /// Player has accepted the TOC before. Stored in server binary value
        /// </summary>
        public bool HasAcceptedTOCValue
        {
            get 
            {
                bool a_val;
                // bool.TryParse accepts only "true" or "false", in any letter case. "1", other
                // text or a missing entry give false, because the output is set to false on
                // failure.
                bool.TryParse(_PlayerInfo.LocalPlayer.GetData(PlayerDataKeys.HAS_ACCEPTED_TOC), out a_val);
                return a_val;
            }
        }

        /// <summary>
        /// Signs in to the Pandora server with the current session ticket.
        /// </summary>
        /// <param name="a_CallbackOnLoginComplete"></param>
        internal void PandoraLogin(Action<PandoraLoginRequest.PandoraResult> a_CallbackOnLoginComplete)
        {
            // Builds the request from the game config's bonus URL, the current profile's PlayFab
            // app ID and the current session ticket, so it needs a completed login. The result
            // goes straight to the caller's callback.
            PandoraLoginRequest.Login(new PandoraLoginRequest() {
                URL = THGame.Instance.GameConfig.BonusURL,
                UserAgent = "PokerParty",
                GameID = GameProfileHandler.CurrentGameProfile.PlayFabAppID,
                SessionTicket = Sessionticket
            }, a_CallbackOnLoginComplete);
        }

        /// <summary>
        /// Same lookup as TitleInfo.GetTitleData: an empty string for an absent key.
        /// </summary>
        public string GetTitleDataByKey(string a_key)
        {
            if (_TitleInfo.TitleData.ContainsKey(a_key))
            {
                return _TitleInfo.TitleData[a_key];
            }
            return string.Empty;
        }
        #endregion // methods
    }
}
