/*
 * Declares a flat set of string constants, each a short lowercase key, grouped by comment banners
 * into gameplay, lobby, social, leaderboard, purchase, reward and main-menu sections. The only
 * member that is not a constant is a static formatting method that takes a key and a variable list
 * of arguments. Every value is a compile-time constant, so each use site has the literal built
 * into it, and no instance, state or call order is involved.
 */
namespace GaltaRio.TeenPattiParty
{
    using UnityEngine;
    using GaltaRio.ToolBox;

    /// <summary>
    /// Internal, so these keys can only be reached from code in the same assembly, by way of the
    /// type name. Two constants that hold equal strings can't be told apart once compiled, so a new
    /// key needs a value not already used here, unless it is meant to share one entry as the
    /// campaign rate keys do.
    /// </summary>
    internal class LocalizationKeys
    {
        /// <summary>
        /// The generic wait key and the login wait key are separate values, so editing one leaves
        /// the other unchanged.
        /// </summary>
        public const string PLEASE_WAIT = "pw";
        public const string LOGGING_IN_PLEASE_WAIT = "lipw";

        /// <summary>
        /// There is one joining key for each variant, plus requested and tournament joins. The
        /// variants match the mode names under the game mode banner further down.
        /// </summary>
        public const string JOINING_CLASSIC_GAME = "jcg";
        public const string JOINING_MUFLIS_GAME = "jmg";
        public const string JOINING_HUKUM_GAME = "jhg";
        public const string JOINING_COMMON3RD_GAME = "jc3g";
        public const string JOINING_REQUESTED_GAME = "jrg";
        public const string JOINING_TOURNAMENT_GAME = "jtg";

        /// <summary>
        /// These are the private table creation keys. They cover the name-and-code prompt, the
        /// creating message and the empty-names notice.
        /// </summary>
        public const string ENTER_TABLE_NAME_AND_CODE = "etnac";
        public const string CREATING_PRIVATE_TABLE_GAME = "cptg";
        public const string NAMES_CANNOT_BE_EMPTY = "ncnbe";

        /// <summary>
        /// Leaderboard and world ranking retrieval each have their own key, and one shared failure
        /// key covers the retry case. The feedback thanks and failure keys sit in the same group.
        /// </summary>
        public const string RETRIEVING_LEADERBOARD_DATA = "rlbd";
        public const string RETRIEVING_WORLD_RANKING_DATA = "rwrlbd";
        public const string FAILED_TO_RETRIEVE_LEADERBOARD_DATA_RETRY = "ftrlbdr";
        public const string THANKS_FOR_FEEDBACK = "tff";
        public const string FAILED_TO_SUBMIT_FEEDBACK_RETRY = "ftsfr";

        /// <summary>
        /// Quitting a game and leaving the lobby use different confirmation keys.
        /// </summary>
        public const string CONFIRM_QUIT_GAME = "cofqg";
        public const string CONFIRM_EXIT_LOBBY = "cofel";

        /// <summary>
        /// There is one rate prompt and two thanks texts, and only the thanks texts differ by a
        /// value suffix. Renaming either one changes which text the other constant no longer
        /// shares.
        /// </summary>
        public const string RATE_US_AND_EARN_COIN = "rate";
        public const string RATE_US_THANKS_NO_CHIPS = "ratethxnc";
        public const string RATE_US_THANKS = "ratethx";
        public const string ANDROID_CAMPAIGN_FIRST_LOGIN_RATE = "acmflr";
        public const string ANDROID_CAMPAIGN_FIRST_LOGIN_RATE_TITLE = "acmflrttl";
        /// <summary>
        /// The iOS pair holds exactly the same strings as the Android pair above, so on both
        /// platforms these constants resolve to one shared entry. Giving iOS its own text means
        /// changing these two values.
        /// </summary>
        public const string IOS_CAMPAIGN_FIRST_LOGIN_RATE = "acmflr";
        public const string IOS_CAMPAIGN_FIRST_LOGIN_RATE_TITLE = "acmflrttl";

        /// <summary>
        /// These keys cover the whole side-show exchange: request sent, request received, waiting,
        /// cancellation when a player leaves, draw, win and rejection.
        /// </summary>
        public const string A_REQUESTED_SIDE_SHOW_TO_B = "arsstb";
        public const string SIDE_SHOW_REQUEST_FROM_A = "ssrfa";
        public const string WAITING_FOR_SIDE_SHOW_RESPONSE_FROM_B = "wfssrfb";
        public const string SIDE_SHOW_CANCELLED_AS_ONE_PARTY_LEFT = "sscaopl";
        public const string SIDE_SHOW_WAS_A_DRAW = "sswad";
        public const string A_WON_THE_SIDE_SHOW = "awtss";
        public const string B_REJECTED_THE_SIDE_SHOW_REQUEST = "brtssr";

        public const string EXITING_THE_GAME_PLEASE_WAIT = "etgpw";

        public const string INSUFFICIENT_CHIPS = "insfchi";

        /// <summary>
        /// The invite keys include the friend count and the select-none and select-all button
        /// texts, whose values share one prefix.
        /// </summary>
        public const string FACEBOOK_INVITE_TEXT = "fbinv";
        public const string CUSTOM_INVITE_FRIEND_COUNT = "cinvf_frcnt";
        public const string CUSTOM_INVITE_SELECT_NONE = "cinvf_btn_senon";
        public const string CUSTOM_INVITE_SELECT_ALL = "cinvf_btn_seall";
        /// <summary>
        /// There are three guest warnings, for login, purchase and VIP. The VIP value is spelled
        /// out at greater length than its neighbours.
        /// </summary>
        public const string GUEST_USER_LOGIN_WARNING = "gstlgwrn";
        public const string GUEST_USER_IAP_WARNING = "gstiapwrn";
        public const string GUEST_USER_VIP_WARNING = "guestvipmsg";
        
        public const string LOGIN_FAILED_TRY_AGAIN = "lfta";
        
        /// <summary>
        /// These are connection and login failure keys, ending with the identifier, version and
        /// multiple-login mismatches.
        /// </summary>
        public const string SERVER_ERROR_TRY_AGAIN_REASON_A = "setara";
        public const string CHECK_YOUR_NETWORK_AND_TRY_AGAIN = "cynata";
        public const string CLIENT_ID_MISMATCH = "cidmm";
        public const string CLIENT_VERSION_MISMATCH = "cvmm";
        public const string MULTIPLE_LOGIN_NOT_ALLOWED = "mlna";

        /// <summary>
        /// This group holds table state and kick reasons, then join and connection retries. The
        /// three kick values share one prefix and differ only in their final letters.
        /// </summary>
        public const string TABLE_DOES_NOT_EXIST = "tbdne";
        public const string TABLE_ALREADY_EXISTS = "tbae";
        public const string TABLE_IS_FULL = "tbifl";
        public const string TABLE_KICKED_INACTIVE = "tbki";
        public const string TABLE_KICKED_INSUFFICIENT_FUNDS = "tbkif";
        public const string TABLE_KICKED_OWNER_KICKED = "tbkok";
        public const string UNABLE_TO_JOIN_TABLE_RETRY = "utjtr";
        public const string CONNECTION_ERROR_RETRY = "cer";
        public const string DISCONNECTED_FROM_SERVER_RECONNECT = "dfsr";
        public const string PRIVATE_TABLE_JOIN_REQUEST_FROM_A = "ptjrfa";

        public const string JOINING_PRIVATE_GAME_PLEASE_WAIT = "jpgpw";
        
        /// <summary>
        /// These keys cover the invite, joining-confirmation, decline and request-sent steps of the
        /// friend-table flow.
        /// </summary>
        public const string CONFIRM_SEND_TABLE_INVITE_COUNT = "cstic";
        public const string NO_FRIENDS_SELECTED = "nfrsl";

        public const string JOIN_FRIEND_TABLE_CONFIRM = "jfrtbcf";

        public const string JOIN_FRIEND_TABLE_OFFLINE_INVITE_CONFIRM = "jfrtb_ofln_cf";

        public const string JOIN_FRIEND_TABLE_OFFLINE_INVITE_MSG = "jfrtb_ofln_msg";

        public const string CONFIRM_DECLINE_INVITE = "decinv";

        public const string TABLE_JOINING_REQUEST_SENT_TO_COUNT = "tjrstc";

        /// <summary>
        /// The level and new-title keys are kept apart from the other profile keys further down.
        /// </summary>
        public const string LEVEL = "level";
        public const string NEW_TITLE_AFTER = "ntaf";

        public const string GAME_TITLE = "gmttl";

        /// <summary>
        /// Notification keys come in title and message pairs for gifts, new logins and auto table
        /// joins, while the join-table notice has only a message key.
        /// </summary>
        public const string NOTIFICATION_MESSAGE_JOIN_TABLE = "nfmjt";
        public const string NOTIFICATION_TITLE_GIFT_COINS = "nftgc";
        public const string NOTIFICATION_MESSAGE_GIFT_COINS = "nfmgc";
        public const string NOTIFICATION_TITLE_NEW_FB_LOGIN = "nftnfl";
        public const string NOTIFICATION_MESSAGE_NEW_FB_LOGIN = "nfmnfl";
        public const string NOTIFICATION_TITLE_TABLE_JOIN_AUTO_NOTIF = "nfttjan";
        public const string NOTIFICATION_MESSAGE_TABLE_JOIN_AUTO_NOTIF = "nfmtjan";

        /// <summary>
        /// These two friend retrieval keys cover the error and the wait.
        /// </summary>
        public const string RETRIVING_FRIENDS_ERROR = "rfe";
        public const string RETRIVING_FRIENDS_PLEASE_WAIT = "rfpw";

        public const string INGAME_IAP_STANDUP_WARNING = "iiapsw"; 

	//////////////////////////
	// GAME MODE DETAILS
	//////////////////////////

        public const string GAME_MODE_CLASSIC = "gmcls";
        
        /// <summary>
        /// Only hukum, common three and muflis have a matching info key. Classic, VIP and
        /// tournament have only a name key.
        /// </summary>
        public const string GAME_MODE_HUMKUM = "gmhkm";
        public const string GAME_MODE_INFO_HUMKUM = "gminfhkm";
        
        public const string GAME_MODE_COMMON_THREE = "gmct";
        public const string GAME_MODE_INFO_COMMON_THREE = "gminfct";
        
        public const string GAME_MODE_MUFLIS = "gmmuf";
        public const string GAME_MODE_INFO_MUFLIS = "gminfmuf";
        
        public const string GAME_MODE_VIP = "gmvip";

        public const string GAME_MODE_TOURNAMENT = "gmtur";

	//////////////////////////
	// LEADERBOARD STUFF
	//////////////////////////

        public const string LEADERBOARD_HEADING_GAMES_PLAYED = "ldbhgp";
        /// <summary>
        /// Each leaderboard statistic has a heading key and a label key, except max level, which
        /// has only a heading.
        /// </summary>
        public const string LEADERBOARD_LABLE_GAMES_PLAYED = "ldblgp";

        public const string LEADERBOARD_HEADING_GAMES_WON_PCT = "ldbhgwp";
        public const string LEADERBOARD_LABLE_GAMES_WON_PCT = "ldblgwp";

        public const string LEADERBOARD_HEADING_MOST_CHIPS = "ldbhmc";
        public const string LEADERBOARD_LABLE_MOST_CHIPS = "ldblmc";

        public const string LEADERBOARD_HEADING_BIGGEST_WIN = "ldbhbw";
        public const string LEADERBOARD_LABLE_BIGGEST_WIN = "ldblbw";

        public const string LEADERBOARD_HEADING_MAX_LEVEL = "ldbhml";

	//////////////////////////
	// IAP
	//////////////////////////

        public const string IAP_PURCHASE_SUCESS = "iapps";
        /// <summary>
        /// A failed purchase and a failed validation each have their own key.
        /// </summary>
        public const string IAP_PURCHASE_FAIL = "iappf";
        public const string IAP_VALIDATION_FAIL = "iapvf";

	//////////////////////////
	// PROFILE
	//////////////////////////

        public const string PROFILE_INITIAL_DISPLAY_TITLE = "prfidt";

	//////////////////////////
	// SOCIAL
	//////////////////////////

        public const string WHATS_UP_INVITE_MSG = "wtup_inv_msg";
        /// <summary>
        /// These are the social tab keys for friends, requests, recent players and leaders.
        /// </summary>
        public const string SOCIAL_FRIENDS = "socfrie";
        public const string SOCIAL_REQUEST = "socrequ";
        public const string SOCIAL_RECENT = "socrece";
        public const string SOCIAL_LEADERS = "soclbdr";

        /// <summary>
        /// These five statistic keys mirror the leaderboard headings above but hold their own
        /// values, so editing one set leaves the other unchanged.
        /// </summary>
        public const string SOCIAL_BIGGEST_WIN = "scobw";
        public const string SOCIAL_GAMES_PLAYED = "scogp";
        public const string SOCIAL_GAMES_WON_PCT = "scogw";
        public const string SOCIAL_MOST_CHIPS = "scomc";
        public const string SOCIAL_MAXL_EVEL = "scoml";

        public const string LEVEL_FULL = "lvf";
	//////////////////////////
	// GIFTING
	//////////////////////////

        public const string SOCIAL_ALL = "socall"; 
        /// <summary>
        /// These are the filter keys for all, online and offline, placed under the gifting banner.
        /// </summary>
        public const string SOCIAL_ONLINE = "soconl"; 
        public const string SOCIAL_OFFLINE = "socoff"; 

	//////////////////////////
	// IN GAME / REWARD
	//////////////////////////
	public const string CONGRATS = "congts";
	/// <summary>
	/// The reward keys are for the daily, FB, rating and free bonuses, followed by a notice that
	/// chips are coming soon.
	/// </summary>
	public const string BONUS_DAILY = "bnsdly";
	public const string BONUS_FB = "bonfb";
	public const string BONUS_RATE = "bonrt";
	public const string BONUS_FREE = "bonfree";
	public const string FREE_CHIPS_SOON = "frechsoon";

	//////////////////////////
	// OTHER
	//////////////////////////

	public const string MAINTENANCE_TITLE = "mntsttl";
	/// <summary>
	/// The maintenance screen uses a title key and a message key.
	/// </summary>
	public const string MAINTENANCE_MESSAGE = "mnts";

	public const string GET_CHIP_DIALOG_MESSAGE = "getchip";

	//////////////////////////
	// MAIN MENU - TABLE DETAILS
	//////////////////////////

	public const string TABLE_DETAILS_FORMAT_ON_MAIN_MENU = "tbl_details_frm";
	/// <summary>
	/// The main-menu table detail keys start with a format key. The two speed values use a prefix
	/// that differs from the other table keys.
	/// </summary>
	public const string TABLE_DETAILS_GAME_SPEED_FAST = "edt_spfst";
	public const string TABLE_DETAILS_GAME_SPEED_NORMAL = "edt_spnor";
	public const string TABLE_DETAILS_BOOT_AMOUNT = "tbl_boot_amt";
	public const string TABLE_DETAILS_BLIND_LIMIT = "tbl_blind_lmt";
	public const string TABLE_DETAILS_GAME_SPEED = "tbl_gm_speed";
	public const string TABLE_DETAILS_POT_LIMIT = "tbl_pot_lmt";
	/// <summary>
	/// The legend keys cover each mode category, including the coming-soon one.
	/// </summary>
	public const string GAME_MODE_LEGEND_VARIATION = "gm_mod_vari";
	public const string GAME_MODE_LEGEND_QUICKPLAY = "gm_mod_qcp";
	public const string GAME_MODE_LEGEND_VIP = "gm_mod_vip";
	public const string GAME_MODE_LEGEND_TOURNAMENT = "gm_mod_tur";
	public const string GAME_MODE_LEGEND_COMMINGSOON = "gm_mod_cms";

        /// <summary>
        /// Because of params, callers may pass any number of format arguments, or none. With none,
        /// a_args is an empty array rather than null.
        /// </summary>
        public static string GetLocalizedFormatedText(string a_strKey, params System.Object[] a_args) { return string.Empty; }
    }
}
