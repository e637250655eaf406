/*
 * Keeps a cache of per-player social records keyed by PlayFab ID. It fills them from three
 * sources: PlayFab user and read-only data, the Facebook friend list, and local invite
 * notifications. PlayerSocialData issues combined-info requests, parses the returned key/value
 * records into its private TitleData and TableInfo, and reports back through callbacks when the
 * response arrives. The outer handler owns the dictionary, so friends, recent opponents and table
 * inviters share one record per ID. Flags such as IsFacebookFriend, IsRecentOpponent and
 * IsInviting mark which lists a record belongs to, and clearing the cache for a Facebook refresh
 * drops every record whatever flags it carried.
 */
using Photon.PokerParty.Data;
using PlayFab.ClientModels;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.Services;
using System;
using System.Collections.Generic;

namespace GaltaRio.TexasHoldem
{
    /// <summary>
    /// Abstract with a protected constructor, so it is used only through a derived class;
    /// asynchronous results reach callers through callbacks rather than return values.
    /// </summary>
    public abstract class SocialDataHandler
    {
        /// <summary>
        /// One player's cached profile. Fields start at zero or empty and stay that way until a
        /// fetch succeeds. The Asynch getters trigger a full fetch on first use, while the plain
        /// properties just return whatever is cached.
        /// </summary>
        public class PlayerSocialData
        {
            /// <summary>
            /// Shared no-op used as the empty value of callbackSaved, so the delegate can be
            /// invoked without a null check.
            /// </summary>
            static readonly System.Action<bool> doNothingCallback = (bool b) => {};
            /// <summary>
            /// Overlapping callers of UpdateTitleData are combined into this one delegate. The next
            /// response invokes all of them and then resets it to the no-op.
            /// </summary>
            Action<bool> callbackSaved = SocialDataHandler.PlayerSocialData.doNothingCallback;
            /// <summary>
            /// Key filter that limits the fetch in UpdateOneSignalID to the notification ID.
            /// </summary>
            readonly List<string> justNotifID = new List<string> { "notif_id" };
            /// <summary>
            /// Key filter for UpdateTableInfo, limited to the two read-only keys that describe the
            /// player's current table.
            /// </summary>
            readonly List<string> justTableInfo = new List<string> { "table_name", "table_props" };

            /// <summary>
            /// Parsed copy of the player's PlayFab data; a numeric field that fails to parse keeps
            /// its previous value.
            /// </summary>
            private class TitleData{
                public long biggestWin = 0;
                public long gamesPlayed = 0;
                public long gamesWon = 0;
                public int level = 0;
                public long xp = 0;
                public long xpForNextLevel = 0;

                public string avatarURL = string.Empty;
                public string displayName = string.Empty;
                public string notifID = string.Empty;
                public string bestHand = string.Empty;
                public string levelTitle = string.Empty;
            }
            /// <summary>
            /// Updated in place by UpdateFromCSV and exposed read-only through the TableInfo
            /// property.
            /// </summary>
            TableInfo tableInfo = new TableInfo();
            TitleData titleData = new TitleData();
            private enum CombinedInforRetrievalStatus{
                none = 0, sent, success, error
            }

            /// <summary>
            /// Only stores the ID; nothing is fetched until an update method or an Asynch getter is
            /// called.
            /// </summary>
            public PlayerSocialData(string playfabID)
            {
                this.PlayfabID = playfabID;
            }


            /// <summary>
            /// Requests both user data and read-only data for this player and adds callback to
            /// callbackSaved; OnCombinedInfoRetrieved handles the response and invokes the queued
            /// callbacks.
            /// </summary>
            public void UpdateTitleData(System.Action<bool> callback)
            {
                PlayFabManager.GetUserCombinedInfoByPlayfabID(PlayfabID, OnCombinedInfoRetrieved, PlayFabManager.UserCombinedInfoFlags.UserData | PlayFabManager.UserCombinedInfoFlags.ReadOnlyUserData, null, null);
                callbackSaved += callback;
            }

            /// <summary>
            /// A null result counts as failure whatever the error holds. On success every field is
            /// re-read: user data (avatar, nickname, notification ID, last login) and read-only
            /// data (stats, level, XP, table) come from separate dictionaries.
            /// </summary>
            void OnCombinedInfoRetrieved(GetUserCombinedInfoResult result, PlayFab.PlayFabError error)
            {
                if (result != null)
                {
                    // Set before parsing, and even if individual fields are missing or malformed,
                    // so the Asynch getters stop fetching after any successful response.
                    this.IsTitleDataFetchedAtleastOnce = true;

                    ReadAvatar(result.Data);
                    ReadNickName(result.Data);
                    ReadNotifID(result.Data);
                    ReadBestHand(result.ReadOnlyData);
                    ReadBiggestWin(result.ReadOnlyData);
                    ReadGamesPlayed(result.ReadOnlyData);
                    ReadGamesWon(result.ReadOnlyData);
                    ReadLevel(result.ReadOnlyData);
                    ReadLevelTitle(result.ReadOnlyData);
                    ReadXP(result.ReadOnlyData);
                    ReadXPForNextLevel(result.ReadOnlyData);
                    ReadTableInfo(result.ReadOnlyData);
                    ReadTabelID(result.ReadOnlyData);

                    // An absent key gives an empty string, which fails TryParse and leaves
                    // LastOnlineUTC at its previous value, null until a valid date has been seen.
                    string strLastLogin = GetValueforData(result.Data, "last_login");
                    DateTime retrievedTime;
                    if (DateTime.TryParse(strLastLogin, out retrievedTime) == true)
                    {
                        LastOnlineUTC = retrievedTime;
                    }
                    else
                    {
                        //invalid datetime
                    }

                    callbackSaved(true);
                }
                else
                {
                    //error
                    callbackSaved(false);
                }
                // Resetting after the call means the callbacks queued so far are notified by this
                // response only and not again by later ones.
                callbackSaved = SocialDataHandler.PlayerSocialData.doNothingCallback;
            }

            private void ReadTabelID(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                // An empty ID, which is what a missing key produces, makes IsOnline false.
                tableInfo.TableID = GetValueforData(dictionary, "table_name");
            }

            private void ReadTableInfo(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                // A missing key gives an empty string, which UpdateFromCSV treats as the wrong
                // field count and ignores, so the previous table settings remain.
                string dataValue = GetValueforData(dictionary, "table_props");
                TableInfo.UpdateFromCSV(dataValue, ref tableInfo);
            }

            private void ReadXPForNextLevel(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                // Missing or non-numeric text leaves the stored value unchanged; for example,
                // "abc" keeps a previous 500. The other numeric readers below follow the same
                // pattern.
                string strXPNextLevel = GetValueforData(dictionary, "xp_next_level");
                long xpNextLevel;
                if(long.TryParse(strXPNextLevel, out xpNextLevel) == true){
                    this.titleData.xpForNextLevel = xpNextLevel;
                } else{
                    //error
                }
            }

            private void ReadXP(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                string strXP = GetValueforData(dictionary, "xp_current");
                long xp;
                if(long.TryParse(strXP, out xp) == true){
                    this.titleData.xp = xp;
                } else{
                    //error
                }
            }

            private void ReadLevelTitle(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                this.titleData.levelTitle = GetValueforData(dictionary, "title");
            }

            private void ReadLevel(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                string strLevel = GetValueforData(dictionary, "level");
                int level;
                // Parsed as int, unlike the long counters, so a value beyond int range fails and
                // the old level is kept.
                if(int.TryParse(strLevel, out level) == true){
                    this.titleData.level = level;
                } else{
                    //error
                }
            }

            private void ReadGamesWon(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                string strGamesWon = GetValueforData(dictionary, "games_won");
                long gamesWon;
                if(long.TryParse(strGamesWon, out gamesWon) == true){
                    this.titleData.gamesWon = gamesWon;
                }
                else{
                    //error
                }
            }

            private void ReadGamesPlayed(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                string strGamesPlayed = GetValueforData(dictionary, "games_played");
                long gamesPlayed;
                if(long.TryParse(strGamesPlayed, out gamesPlayed) == true){
                    this.titleData.gamesPlayed = gamesPlayed;
                }
                else{
                    //error
                }
            }

            private void ReadBiggestWin(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                string strBiggestWin = GetValueforData(dictionary, "biggest_win");
                long biggestWin;
                if(long.TryParse(strBiggestWin, out biggestWin) == true){
                    this.titleData.biggestWin = biggestWin;
                } else{
                    //error
                }
            }

            private void ReadBestHand(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                this.titleData.bestHand = GetValueforData(dictionary, "best_hand");
            }

            

            private void ReadNotifID(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                this.titleData.notifID = GetValueforData(dictionary, "notif_id");
            }

            private void ReadNickName(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                string sFullName = GetValueforData(dictionary, "nickname");
                // Only the first word of the stored nickname becomes the display name.
                this.titleData.displayName = ExtractFirstNameFromFullName(sFullName);
            }

            /// <summary>
            /// Returns the text before the first space, trimmed, or the whole string trimmed when
            /// the first space is absent or at index 0: "Jane Doe" gives "Jane", while " Jane Doe"
            /// gives "Jane Doe". The input must not be null, since IndexOf is called on it.
            /// </summary>
            public static string ExtractFirstNameFromFullName(string strFullName)
            {
                int iFirstSpaceIndex = strFullName.IndexOf(" ");
                return iFirstSpaceIndex > 0
                    ? strFullName.Substring(0, iFirstSpaceIndex).Trim()
                    : strFullName.Trim();
            }

            private void ReadAvatar(System.Collections.Generic.Dictionary<string, PlayFab.ClientModels.UserDataRecord> dictionary)
            {
                this.titleData.avatarURL = GetValueforData(dictionary, "avatar");
            }

            /// <summary>
            /// Looks up one key in a PlayFab data dictionary and returns the record's Value, or an
            /// empty string when the key is absent, so a missing key never throws here.
            /// </summary>
            private string GetValueforData(System.Collections.Generic.Dictionary<string, UserDataRecord> rawData, string strKey)
            {
                UserDataRecord record;
                if (rawData.TryGetValue(strKey, out record) == true)
                {
                    return record.Value;
                }
                return string.Empty;
            }

            public string PlayfabID { get; private set; }

            /// <summary>
            /// Reads the cached notification ID; UpdateOneSignalID refreshes it.
            /// </summary>
            public string OneSignalID { 
                get{
                    return this.titleData.notifID;
                }
            }

            /// <summary>
            /// Before the first full fetch, this falls back to the full fetch, which also fills
            /// notif_id. If the response lacks notif_id, the stored ID is cleared and a_callback still
            /// reports success.
            /// </summary>
            public void UpdateOneSignalID(System.Action<bool> a_callback)
            {
                if(this.IsTitleDataFetchedAtleastOnce == false){
                    UpdateTitleData(a_callback);
                    return;
                }

                // Fetches user data filtered to notif_id only, so the other cached fields are left
                // untouched.
                PlayFabManager.GetUserCombinedInfoByPlayfabID(PlayfabID, (arg1, arg2) => { 
                    if(arg1 != null){
                        UserDataRecord notifID;
                        if(arg1.Data.TryGetValue("notif_id", out notifID) == true)
                        {
                            this.titleData.notifID = notifID.Value;
                            a_callback(true);
                        }
                        else
                        {
                            this.titleData.notifID = string.Empty;
                            a_callback(true);
                        }
                    }else{
                        // error
                        a_callback(false);
                    }
                }, PlayFabManager.UserCombinedInfoFlags.UserData, justNotifID, null);
            }        

            /// <summary>
            /// Refreshes only the current table. Before the first full fetch it delegates to
            /// UpdateTitleData, which reads the same keys along with everything else.
            /// </summary>
            public void UpdateTableInfo(System.Action<bool> a_callback)
            {
                
                if(this.IsTitleDataFetchedAtleastOnce == false){
                    UpdateTitleData(a_callback);
                    return;
                }

                PlayFabManager.GetUserCombinedInfoByPlayfabID(PlayfabID, (arg1, arg2) => {
                    if (arg1 != null){
                        // When table_props is absent, the previous GameType, blinds and buy-ins
                        // stay in place; only TableID is cleared when its key is missing.
                        if (arg1.ReadOnlyData.ContainsKey("table_props"))
                        {
                            ReadTableInfo(arg1.ReadOnlyData);
                        }
                        
                        if(arg1.ReadOnlyData.ContainsKey("table_name"))
                        {
                            ReadTabelID(arg1.ReadOnlyData);
                            a_callback(true);
                        }
                        else{
                            // A missing table_name means the player is at no table, which makes
                            // IsOnline false; this still reports success.
                            tableInfo.TableID = string.Empty;
                            a_callback(true);
                        }

                    }else{
                        //error
                        //if uninvited or the inviter just left, blank callback anyways
                        a_callback(false);
                    }
                }, PlayFabManager.UserCombinedInfoFlags.ReadOnlyUserData, null,justTableInfo);

            }

            public string FacebookID { get; set; }

            /// <summary>
            /// True whenever a FacebookID has been set, which OnFacebookFriendsReceived does for
            /// every friend in the list.
            /// </summary>
            public bool IsFacebookAccount{
                get{
                    return !string.IsNullOrEmpty(this.FacebookID);
                }
            }

            /// <summary>
            /// For Facebook accounts the getter builds a 200x200 profile picture URL from the
            /// Facebook ID and ignores the stored avatar, so the setter has a visible effect only
            /// for other accounts.
            /// </summary>
            public string AvatarURL
            {
                get{
                    
                    if (IsFacebookAccount)
                    {
                        return FacebookManager.getProfilePictureURLByFBID(this.FacebookID, 200, 200);
                    }
                    else
                    {
                        return this.titleData.avatarURL;
                    }

                }
                set
                {
                    this.titleData.avatarURL = value;
                }
            }

            

            public string DisplayName
            {
                get
                {
                    return this.titleData.displayName;
                }
                set
                {
                    // Null is stored as an empty string, so the getter never returns null.
                    this.titleData.displayName = value ?? string.Empty;
                }
            }

            /// <summary>
            /// Answers at once when data was fetched before or the player has a Facebook ID, whose
            /// name was set from the friend list. Otherwise it runs a full fetch and reports the
            /// fetch status with whatever name is cached afterwards, which is empty if the fetch
            /// failed.
            /// </summary>
            public void GetDisplayNameAsynch(System.Action<bool, string> callback)
            {
                if (this.IsTitleDataFetchedAtleastOnce || IsFacebookAccount)
                {
                    callback(true, DisplayName);
                }
                else
                {
                    UpdateTitleData((bool bStatus) => callback(bStatus, DisplayName));
                }
            }

            /// <summary>
            /// Unlike the name and last-online getters, a Facebook ID does not skip the fetch here,
            /// although AvatarURL then returns the Facebook picture URL regardless of the fetched
            /// avatar.
            /// </summary>
            public void GetAvatarURLAsynch(System.Action<bool, string> callback)
            {
                if (this.IsTitleDataFetchedAtleastOnce)
                {
                    callback(true, AvatarURL);
                }
                else
                {
                    UpdateTitleData((bool bStatus) => callback(bStatus, AvatarURL));
                }
            }
            public TableInfo TableInfo
            {
                get{
                    return this.tableInfo;
                }
            }


            public DateTime? LastOnlineUTC { get; private set; }

            /// <summary>
            /// A player with a Facebook ID who was never fetched gets true with a null time, since
            /// only a title data fetch sets LastOnlineUTC.
            /// </summary>
            public void GetLastOnlineUTCAsynch(System.Action<bool, DateTime?> callback)
            {
                if (this.IsTitleDataFetchedAtleastOnce  || IsFacebookAccount)
                {
                    callback(true, LastOnlineUTC);
                }
                else
                {
                    UpdateTitleData((bool bStatus) => callback(bStatus, LastOnlineUTC));
                }
            }

           
            /// <summary>
            /// Cleared and set again on each RetrieveTableInviters call.
            /// </summary>
            public bool IsInviting { get; set; }
            public bool IsFacebookFriend { get; set; }

            public long GamePlayed
            {
                get{
                    return this.titleData.gamesPlayed;
                }
                set{
                    this.titleData.gamesPlayed = value;
                }
            }

            public long GamesWon
            {
                get{
                    return this.titleData.gamesWon;
                }
                set{
                    this.titleData.gamesWon = value;
                }
            }

            public long BiggestWin
            {
                get{
                    return this.titleData.biggestWin;
                }
                set{
                    this.titleData.biggestWin = value;
                }
            }

            /// <summary>
            /// Win ratio, between 0 and 1 when the counts are consistent. Zero games played returns
            /// 0 instead of dividing by zero; 3 won out of 12 played gives 0.25.
            /// </summary>
            public float GamesWonFraction
            {
                get{
                    if(this.titleData.gamesPlayed == 0){
                        return 0;
                    }
                    return (float)this.titleData.gamesWon/(float)this.titleData.gamesPlayed;
                }
            }

            public int Level
            {
                get{
                    return this.titleData.level;
                }

                set{
                    this.titleData.level = value;
                }
            }

            public string LevelTitle
            {
                get{
                    return this.titleData.levelTitle;
                }
            }

            public long XP
            {
                get{
                    return this.titleData.xp;
                }
                
                set{
                    this.titleData.xp = value;
                }
            }

            public long XPforNextLevel
            {
                get{
                    return this.titleData.xpForNextLevel;
                }

                set{
                    this.titleData.xpForNextLevel = value;
                }
            }

            public long Chips { get; set; }
            public bool IsTitleDataFetchedAtleastOnce {get; private set; }
            /// <summary>
            /// Online here means the last fetched table data names a table.
            /// </summary>
            public bool IsOnline
            {
                get
                {
                    return !string.IsNullOrEmpty( this.TableInfo.TableID );
                }
            }
            
            /// <summary>
            /// A private table is one whose parsed game type is VIP.
            /// </summary>
            public bool IsPrivateTable
            {
                get{
                    return (this.tableInfo.GameType == THGame.GameModes.VIP);
                }
            }

            CombinedInforRetrievalStatus CombinedInfoStatus { get; set; }

            public bool IsRecentOpponent
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Settings of the table a player is at, parsed from a comma-separated read-only value.
        /// </summary>
        public class TableInfo
        {
            public TableInfo()
            {
            }
            /// <summary>
            /// UpdateFromCSV ignores any value that does not split into exactly this many fields.
            /// </summary>
            const int TOTAL_PROPERTIES = 6;
            public string TableID { get; set; }
            public long MaxBuyIn { get; set; }
            public long SmallBlind { get; set; }
            public long MinBuyIn { get; set; }
            public long BigBlind { get; set; }
            public THGame.GameModes GameType { get; set; }
            public TimerType TimerType { get; set; }

            /// <summary>
            /// Expects the fields in this order: game mode, timer type, min buy-in, max buy-in,
            /// small blind, big blind. Each field is applied independently, so a bad field keeps
            /// only its own old value. A wrong field count changes nothing, and that includes an
            /// empty string, which splits into a single field. The ref parameter is never
            /// reassigned, so the object passed in is updated in place.
            /// </summary>
            internal static void UpdateFromCSV(string dataValue, ref TableInfo info)
            {
                string[] properties = dataValue.Trim().Split(new Char[] { ',' });
                if(properties.Length == TOTAL_PROPERTIES){
                    //game type
                    try{
                        // Enum.Parse accepts a member name such as VIP or a number. IsDefined then
                        // rejects numbers that match no member, and a parse exception is
                        // swallowed, leaving the old GameType.
                        THGame.GameModes gameType = (THGame.GameModes)Enum.Parse( typeof( THGame.GameModes ), properties[ 0 ] );
                        if(Enum.IsDefined(typeof(THGame.GameModes), gameType) == true)
                            info.GameType = gameType;
                        else{
                            //error
                        }
                    }
                    catch(Exception e){

                    }
                    //timer type
                    try{
                        TimerType timerType = (TimerType)Enum.Parse( typeof( TimerType ), properties[ 1 ] );
                        if(Enum.IsDefined(typeof(TimerType), timerType) == true){
                            info.TimerType = timerType;
                        }
                        else{
                            //error
                        }
                    }
                    catch(Exception e){

                    }


                    // Shared by the four numeric fields; each TryParse overwrites it before it is
                    // used.
                    long processedValue;
                    //min buy in
                    if(long.TryParse( properties[2], out processedValue ) == true)
                    {
                        info.MinBuyIn = processedValue;
                    }
                    else
                    {
                        //error
                    }
                    //max buy in
                    if(long.TryParse( properties[3], out processedValue ) == true)
                    {
                        info.MaxBuyIn = processedValue;
                    }else
                    {
                        //error
                    }

                    //small blind
                    if(long.TryParse( properties[4], out processedValue ) == true)
                    {
                        info.SmallBlind = processedValue;
                    }
                    else
                    {
                        //error
                    }

                    //big blind
                    if(long.TryParse( properties[5], out processedValue ) == true)
                    {
                        info.BigBlind = processedValue;
                    }
                    else
                    {
                        //error
                    }       
                    
                }else{
                    //error wrong csv structure for table infos
                }
            }
        }


        
        /// <summary>
        /// Single cache for every player the handler knows, whichever list they came from; only
        /// RemoveAllFriends removes entries.
        /// </summary>
        private Dictionary<string, PlayerSocialData> playerDictionary = new Dictionary<string, PlayerSocialData>();
        /// <summary>
        /// Returns the existing entry or adds a new empty one, so each ID has at most one record.
        /// </summary>
        private PlayerSocialData AddFriendData(string playfabID)
        {
            if (playerDictionary.ContainsKey(playfabID) == false)
            {
                playerDictionary.Add(playfabID, new PlayerSocialData(playfabID));
            }
            return playerDictionary[playfabID];
        }

        /// <summary>
        /// Returns null for an unknown ID unless createIfNotThere is true; in that case a new,
        /// unfetched record is added and returned.
        /// </summary>
        public PlayerSocialData GetPlayerDataByPlayfabID(string playfabID, bool createIfNotThere = false)
        {
            PlayerSocialData playerData = null;
            if (playerDictionary.ContainsKey(playfabID) == true)
            {
                playerData = playerDictionary[playfabID];
            } else if (createIfNotThere == true){
                playerData =  new PlayerSocialData(playfabID);
                playerDictionary.Add(playfabID, playerData);
            }
            return playerData;
        }
        protected SocialDataHandler()
        {

        }


        /// <summary>
        /// Callers of GetFacebookFriends are chained here and all receive the next delivered
        /// result; the delegate is reset to a no-op after each delivery.
        /// </summary>
        Action<List<PlayerSocialData>> pendingRetrieveFBFriendsCallbacks = FacebookFriendsCallbackDoNothing;

        /// <summary>
        /// Starts a fresh friend fetch. The flag is cleared first, so the second argument reduces
        /// to whether an earlier retrieval failed. Clearing the dictionary discards every cached
        /// player, including recent opponents and inviters, not only friends.
        /// </summary>
        public void CacheFacebookFriendsData()
        {
            this.IsFriendListRetrievedAtleastOnce = false;
            this.RemoveAllFriends();
            AccountManager.Instance.FBGetFriends(OnFacebookFriendsReceived, (this.IsFriendListRetrievedAtleastOnce == false && this.IsFriendListRetrievalFailed == true ));
        }

        /// <summary>
        /// A null list means the fetch failed; while no list has been received, this marks the
        /// retrieval as failed so the next GetFacebookFriends call retries. Each friend gets a
        /// record, created if needed, holding the Facebook ID, the first name and the friend flag.
        /// </summary>
        private void OnFacebookFriendsReceived(List<FriendInfo> friendInfo)
        {
            if (friendInfo != null)
            {
                foreach (FriendInfo info in friendInfo)
                {
                    PlayerSocialData data = GetPlayerDataByPlayfabID(info.FriendPlayFabId, true);
                    data.FacebookID = info.FacebookInfo.FacebookId;
                    data.DisplayName = PlayerSocialData.ExtractFirstNameFromFullName(info.FacebookInfo.FullName);
                    data.IsFacebookFriend = true;
                }

                this.IsFriendListRetrievedAtleastOnce = true;
            }
            else
            {
                //error
                if (this.IsFriendListRetrievedAtleastOnce == false)
                    this.IsFriendListRetrievalFailed = true;
            }

            CallRetrieveFBFriendsCallback();
        }

        /// <summary>
        /// Delivers the records flagged as Facebook friends to every pending callback, or null when
        /// no list has been received, then clears the pending set.
        /// </summary>
        private void CallRetrieveFBFriendsCallback()
        {
            if (this.IsFriendListRetrievedAtleastOnce == true)
            {
                List<PlayerSocialData> socialData = new List<PlayerSocialData>();
                foreach (KeyValuePair<string, PlayerSocialData> playerSocialData in playerDictionary)
                {
                    if (playerSocialData.Value.IsFacebookFriend == true)
                    {
                        socialData.Add(playerSocialData.Value);
                    }
                }
                pendingRetrieveFBFriendsCallbacks(socialData);
            }
            else
            {
                //error
                //we got facebook error code, so just inform that list is irretrievable
                pendingRetrieveFBFriendsCallbacks(null);
            }
            this.pendingRetrieveFBFriendsCallbacks = FacebookFriendsCallbackDoNothing;
        }

        static void FacebookFriendsCallbackDoNothing(List<PlayerSocialData> list) { }

        
        bool IsFriendListRetrievedAtleastOnce { get; set; }
        bool IsFriendListRetrievalFailed { get; set; }

        /// <summary>
        /// Queues the callback, then either answers at once from the cache or retries after a
        /// failure. Otherwise it leaves the callback for the next OnFacebookFriendsReceived to
        /// deliver.
        /// </summary>
        public void GetFacebookFriends(System.Action<List<PlayerSocialData>> onListRetrieved)
        {
            this.pendingRetrieveFBFriendsCallbacks += onListRetrieved;

            if (this.IsFriendListRetrievedAtleastOnce == true)
            {
                CallRetrieveFBFriendsCallback();
            }
            else if (this.IsFriendListRetrievalFailed == true)
            {
                CacheFacebookFriendsData();
            }
        }

        private void RemoveAllFriends()
        {
            this.playerDictionary.Clear();
        }

        /// <summary>
        /// Null when no recent-opponents request is running; otherwise it holds every callback
        /// waiting on that request.
        /// </summary>
        Action<bool> CachedRecentOpponentsCallback;

        /// <summary>
        /// A null callback returns without fetching. The first caller starts one read-only data
        /// fetch of the local player's recent_opponents. Callers arriving before it finishes are
        /// added to the same delegate and notified with it.
        /// </summary>
        public void UpdateRecentOpponents(Action<bool> a_callback)
        {
            if(a_callback == null)
                return;

            if (CachedRecentOpponentsCallback == null)
            {
                this.CachedRecentOpponentsCallback = a_callback;

                PlayFabManager.GetUserCombinedInfoByPlayfabID(AccountManager.Instance.PlayfabID, (arg1, arg2) =>
                {
                    if(arg1 != null)
                    {
                        //success
                        PlayFab.ClientModels.UserDataRecord recentOpponents;
                        // The list is stored in the local player data first because the private
                        // UpdateRecentOpponents reads it back from
                        // AccountManager.Instance.RecentOpponents. A missing key still reports
                        // success and leaves the previous flags unchanged.
                        if(arg1.ReadOnlyData.TryGetValue( "recent_opponents", out recentOpponents) == true)
                        {
                            AccountManager.Instance.AddLocalPlayerData("recent_opponents", recentOpponents.Value);
                            UpdateRecentOpponents();
                        }

                        CachedRecentOpponentsCallback( true );
                        // Cleared after invoking, so the next call starts a new fetch.
                        CachedRecentOpponentsCallback = null;
                    }
                    else
                    {
                        if(CachedRecentOpponentsCallback != null)
                        {
                            CachedRecentOpponentsCallback(false);
                            CachedRecentOpponentsCallback = null;
                        }
                        //error
                    }
                }
                , PlayFabManager.UserCombinedInfoFlags.ReadOnlyUserData, null, justRecentOpponents );
                
            }else{
                CachedRecentOpponentsCallback += a_callback;
            }
        }

        static readonly List<string> justRecentOpponents = new List<string>{ "recent_opponents" };

        /// <summary>
        /// Builds a fresh list from the flags set by the last recent-opponents update; it does not
        /// fetch.
        /// </summary>
        public List<PlayerSocialData> GetCachedRecentOpponents(){
            List<PlayerSocialData> list = new List<PlayerSocialData>();
            foreach (KeyValuePair<string, PlayerSocialData> playerSocialData in playerDictionary)
            {
                if (playerSocialData.Value.IsRecentOpponent == true)
                {
                    list.Add(playerSocialData.Value);
                }
            }
            return list;
        }


        

        /// <summary>
        /// Clears IsRecentOpponent on every cached player, then sets it for each ID in the
        /// comma-separated list, creating records as needed. For example, "A, B,,C" flags A, B and
        /// C and skips the blank entry. Records that were never fetched get a full fetch with a
        /// no-op callback, so their details fill in later.
        /// </summary>
        private void UpdateRecentOpponents()
        {
            string strRecentOpponents = AccountManager.Instance.RecentOpponents;
            foreach(KeyValuePair<string, SocialDataHandler.PlayerSocialData> data in this.playerDictionary)
            {
                data.Value.IsRecentOpponent = false;
            }
            if( string.IsNullOrEmpty(strRecentOpponents.Trim()) == false)
            {
                string[] playerIDs = strRecentOpponents.Split(new[] { ',' });
                foreach(string playerIDraw in playerIDs)
                {
                    string playerID = playerIDraw.Trim();
                    if(string.IsNullOrEmpty(playerID) == false)
                    {
                        SocialDataHandler.PlayerSocialData data = GetPlayerDataByPlayfabID(playerID, true);
                        if(data.IsTitleDataFetchedAtleastOnce == false){
                            data.UpdateTitleData((bool b) => {});
                        }
                        data.IsRecentOpponent = true;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the inviter flags from the current notifications. All flags are cleared, then
        /// the sender of each table invite, automatic or direct, is flagged and added. A sender
        /// with several invite notifications appears once per notification in the returned list.
        /// </summary>
        public List<PlayerSocialData> RetrieveTableInviters()
        {
            List<PlayerSocialData> list = new List<PlayerSocialData>();

            foreach( KeyValuePair<string, PlayerSocialData> player in playerDictionary)
                player.Value.IsInviting = false;

            List<PushNotificationManager.NotificationEntry> entries = PushNotificationManager.Instance.getNotificationsForUser();
            foreach(PushNotificationManager.NotificationEntry entry in entries)
            {
                if(entry.NotificationType == PushNotificationManager.PushNotificationType.AUTO_INVITE_TABLE || entry.NotificationType == PushNotificationManager.PushNotificationType.INVITE_TABLE)
                {
                    PlayerSocialData data = GetPlayerDataByPlayfabID(entry.SenderID, true);
                    data.IsInviting = true;
                    list.Add(data);
                }
            }
            
            return list;
        }
    }
}
