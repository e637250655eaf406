/*
 * Serializable game settings that GameConfigLoader parses from the server's JSON with JsonUtility,
 * so each serialized field name must match its JSON key. The class holds feature flags, URLs,
 * store and app ids, bonus amounts, dialog intervals and connection retry settings. It also holds
 * four nested configs: raw and required asset bundles, avatar URLs and per-mode table data. Most
 * properties have private setters, so outside code can only read them; the two interval lists and
 * the daily bonuses have internal setters, and the nested configs have public ones. The
 * constructor fills in defaults for the strings, V4VC dialogs, the stat switching delay and
 * connection retries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
    [Serializable]
    public class GameConfig
    {
        //--------------------------Private Variables-----------------------
        [SerializeField]
        private bool isMaintenance;
        /// <summary>
        /// Android and iOS have separate rate-campaign switches.
        /// </summary>
        [SerializeField]
        private bool rateCampaignAndroid;
        [SerializeField]
        private bool rateCampaigniOS;
        [SerializeField]
        private bool isTNCRequiredOnStartup;
        [SerializeField]
        private string appUniqueURL;
        [SerializeField]
        private string bonusURL;
        [SerializeField]
        private string iOSProductID;
        [SerializeField]
        private long referralBonusAmount;
        [SerializeField]
        private int friendsFetchedPerPage;
        [SerializeField]
        private string customerSupportURL;
        [SerializeField]
        private string termsAndConditionsURL;
        [SerializeField]
        private string appID;
        [SerializeField]
        private string appVersion;
        /// <summary>
        /// Read and replaced through RateDialogIntervals; the getter returns this same list, so
        /// editing its items changes the config.
        /// </summary>
        [SerializeField]
        private List<int> rateDialogIntervals;
        [SerializeField]
        private bool enableV4VCAutoDialogs;
        [SerializeField]
        private List<int> v4vcAutoDialogIntervals;
        /// <summary>
        /// The getter hands out this array itself, not a copy.
        /// </summary>
        [SerializeField]
        private long[] dailyBonuses;

        [SerializeField]
		private float gameStatSwitchingDelay;

		//--Connection error retry variables
		[SerializeField]
        private int connectionErrRetryBaseDelay;
        [SerializeField]
        private int connectionErrRetryDurationMultiplier;
        [SerializeField]
        private int connectionErrRetryMaxAttempts;
		/// <summary>
		/// Nested configs read by GameConfigLoader: the asset bundle names are queued for download,
		/// and the avatar and table configs are kept in its static properties.
		/// </summary>
		[SerializeField]
		private RawAssetsConfig rawAssetsConfig;
		[SerializeField]
		private RequiredAssetsConfig requiredAssetsConfig;
        [SerializeField]
        private AvatarListConfig avatarListConfig;
		[SerializeField]
		private TableDataConfig tableDataConfig;
        //------------------------------------------------------------------



        //--------------------------Getters & Setters-----------------------
		public bool IsMaintainanceModeOn
		{
			get{return isMaintenance;}
			private set{isMaintenance = value;}
		}
		public bool IsRateCampaignOnForAndroid
		{
			get{return rateCampaignAndroid;}
			private set{rateCampaignAndroid = value;}
		}
		public bool IsRateCampaignOnForiOS
		{
			get{return rateCampaigniOS;}
			private set{rateCampaigniOS = value;}
		}
		public bool IsTNCRequiredOnStartup
		{
			get{return isTNCRequiredOnStartup;}
			private set{isTNCRequiredOnStartup = value;}
		}
		public string AppUniqueURL
		{
			get{return appUniqueURL;}
			private set{appUniqueURL = value;}
		}
		public string BonusURL
		{
			get{return bonusURL;}
			private set{bonusURL = value;}
		}
		public string IOSProductID
		{
			get{return iOSProductID;}
			private set{iOSProductID = value;}
		}
		public long ReferralBonusAmount
		{
			get{return referralBonusAmount;}
			private set{referralBonusAmount = value;}
		}
		public int FriendsFetchedPerPage
		{
			get{return friendsFetchedPerPage;}
			private set{friendsFetchedPerPage = value;}
		}
		public string CustomerSupportURL
		{
			get{return customerSupportURL;}
			private set{customerSupportURL = value;}
		}
		public string TermsAndConditionURL
		{
			get{return termsAndConditionsURL;}
			private set{termsAndConditionsURL = value;}
		}
		public string AppID
		{
			get{return appID;}
			private set{appID = value;}
		}
		public string AppVersion
		{
			get{return appVersion;}
			private set{appVersion = value;}
		}
		/// <summary>
		/// The internal setter lets code in the same assembly replace the list, unlike the
		/// private-setter flags above.
		/// </summary>
		public List<int> RateDialogIntervals
        {
            get
            {
                return rateDialogIntervals;
            }

            internal set
            {
                rateDialogIntervals = value;
            }
		}
		public bool EnableV4VCAutoDialogs
		{
			get
			{
				return enableV4VCAutoDialogs;
			}

			private set
			{
				enableV4VCAutoDialogs = value;
			}
		}
		public List<int> V4VCAutoDialogIntervals
        {
            get
            {
                return v4vcAutoDialogIntervals;
            }

            internal set
            {
                v4vcAutoDialogIntervals = value;
            }
        }
        public long[] DailyBonuses
        {
            get
            {
                return dailyBonuses;
            }

            internal set
            {
                dailyBonuses = value;
            }
		}
		public float GameStatSwitchingDelay
		{

			get
			{
				return gameStatSwitchingDelay;
			}

			private set
			{
				gameStatSwitchingDelay = value;
			}
		}

        public int ConnectionErrRetryBaseDelay
        {
            get { return connectionErrRetryBaseDelay; }
            // Private setter; the value comes only from the JSON or from the constructor default.
            private set { connectionErrRetryBaseDelay = value; }
        }

        public int ConnectionErrRetryDurationMultiplier
        {
            get { return connectionErrRetryDurationMultiplier; }
            private set { connectionErrRetryDurationMultiplier = value; }
        }

        public int ConnectionErrRetryMaxAttempts
        {
            get { return connectionErrRetryMaxAttempts; }
            private set { connectionErrRetryMaxAttempts = value; }
        }

		public RawAssetsConfig RawAssetsConfig
		{
			get{ return rawAssetsConfig;}
			// Public setter, unlike the scalar settings, so any code can swap the nested configs.
			set{rawAssetsConfig = value;}
		}

		public RequiredAssetsConfig RequiredAssetsConfig
		{
			get{ return requiredAssetsConfig;}
			set{requiredAssetsConfig = value;}
		}

		public AvatarListConfig AvatarListConfig
        {
            get { return avatarListConfig; }
            set { avatarListConfig = value; }
        }

		public TableDataConfig TableDataConfig
		{
			get{ return tableDataConfig;}
			set{tableDataConfig = value;}
		}
		//-------------------------------------------------------------------

		public GameConfig()
        {
            // Strings start as empty rather than null. Flags, numbers, the rate dialog intervals,
            // the daily bonuses and the nested configs keep their C# defaults of false, 0 and
            // null.
            appUniqueURL = string.Empty;
            bonusURL = string.Empty;
            iOSProductID = string.Empty;
            customerSupportURL = string.Empty;
            termsAndConditionsURL = string.Empty;
            appID = string.Empty;
            appVersion = string.Empty;
            // V4VC auto dialogs are on by default, at intervals 1, 5 and 6.
            enableV4VCAutoDialogs = true;
            v4vcAutoDialogIntervals = new List<int>{1, 5, 6};
			gameStatSwitchingDelay = 5.0f;
            connectionErrRetryBaseDelay = 2;
            connectionErrRetryDurationMultiplier = 4;
            connectionErrRetryMaxAttempts = 3;
        }
    }//class GameConfig
} //GaltaRio.TexasHoldem
