/*
 * Sends and receives game push notifications through the OneSignal singleton and keeps a saved
 * list of pending ones for the UI. Each send method checks the OneSignal ready flag, builds a
 * payload keyed by NotificationEntry.NotificationDataKeys and sends one push per recipient. Some
 * first look up the recipient's notif_id in PlayFab user data. Incoming payloads arrive through
 * the OneSignalManager.IListener callback and are parsed by type into NotificationEntry
 * subclasses. They are merged into the pending list, which keeps at most one table invite per
 * sender, saved to the vault as JSON, and passed to Listener once the account is loaded. The
 * pending list is read lazily from the vault, and the consume methods remove entries and save
 * again.
 */
using System.Collections.Generic;
using System;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Framework;
using UnityEngine;
using GaltaRio.ToolBox.Utilities;
using GaltaRio.ToolBox.Services;
using GaltaRio.ToolBox.UI;
using System.Collections;
using PlayFab;
using PlayFab.ClientModels;
using GaltaRio.TexasHoldem;
using GaltaRio.TexasHoldem.UI;
using GaltaRio.TexasHoldem.Localization;

namespace GaltaRio.TexasHoldem
{
    /// <summary>
    /// Acts both as the OneSignal manager and as that manager's listener, so incoming pushes come
    /// back into this class. Other code should reach it through Instance rather than the base
    /// singleton.
    /// </summary>
    public class PushNotificationManager : OneSignalManager, OneSignalManager.IListener
    {
        /// <summary>
        /// Vault key under which the whole pending list is stored as one JSON array.
        /// </summary>
        const string NOTIFICATION_DATA_KEY = "notifdata";
        /// <summary>
        /// Backing list for PendingNotifications; read it through that property so the vault
        /// contents are loaded first.
        /// </summary>
        List<NotificationEntry> lstPendingNotifications = new List<NotificationEntry>();


        /// <summary>
        /// Key filter passed to the PlayFab user-data lookup, so only the recipient's push id
        /// ("notif_id") is fetched.
        /// </summary>
        readonly List<string> JUST_NOTIFICATION_ENTRY_LIST = new List<string>() { "notif_id" };

        #region OneSignal API
        /// <summary>
        /// Readiness is not tracked here; the send methods read m_isReady on the singleton at send
        /// time instead.
        /// </summary>
        void OneSignalManager.IListener.onOneSignalReady(bool aReady)
        {
        }

        void OneSignalManager.IListener.onOneSignalPushSent(bool aSuccess)
        {
        }

        /// <summary>
        /// Notifications are built from the payload alone, so a push with a null payload is dropped
        /// without touching the pending list.
        /// </summary>
        void OneSignalManager.IListener.onOneSignalPushRecieved(string aTitle, string aMessage, IDictionary<string, object> aPayload, bool aUserIsActive)
        {
            if (aPayload != null)
            {
                this.processNotification(aPayload);
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// Receives the pending list after each processed notification; while it is null,
        /// notifications are still stored and saved but nobody is told.
        /// </summary>
        public IListener Listener { get; set; }
        /// <summary>
        /// Lazy load: the first read pulls the saved list from the vault, and later reads return
        /// the in-memory list until LoadedFromPlayerPref is set back to false.
        /// </summary>
        public List<NotificationEntry> PendingNotifications
        {
            get { if (!LoadedFromPlayerPref) ReadAllNotificationsFromPlayerPrefs(); return lstPendingNotifications; }
        }

        /// <summary>
        /// `as` yields null when the singleton is a OneSignalManager of another type, so callers
        /// get null rather than an exception in that case.
        /// </summary>
        public static PushNotificationManager Instance
        {
            get
            {
                return SingletonBehaviour<OneSignalManager>.Instance as PushNotificationManager;
            }
        }
        #endregion

        #region Monobehaviour Methods
        /// <summary>
        /// Points the singleton's listener at this object, then runs the base initialization.
        /// </summary>
        void Awake()
        {
            SingletonBehaviour<OneSignalManager>.Instance.Listener = this;
            base.Awake();
        }

        void Start()
        {

        }
        #endregion

        #region Local Storage Cache
        /// <summary>
        /// Stores each entry's RawData dictionary, so everything the entry properties expose is
        /// kept, including the type and timestamp. Reading PendingNotifications here loads the
        /// vault first if needed. This keeps a save made before any read from overwriting stored
        /// entries with an empty list.
        /// </summary>
        public void SaveAllNotificationsToPlayerPrefs()
        {
            // Capacity is set from the pending count so the list is filled without regrowing.
            List<IDictionary> rawDataObject = new List<IDictionary>(PendingNotifications.Count);

            foreach (NotificationEntry entry in PendingNotifications)
                rawDataObject.Add(entry.RawData);

            string encodedEntries = Json.Serialize(rawDataObject);
            Misc.setToVault(NOTIFICATION_DATA_KEY, encodedEntries);
        }

        /// <summary>
        /// Rebuilds the pending list from the vault JSON, turning each stored dictionary back into
        /// its subclass through NotificationEntry.CreateFromRawData. An empty or missing value
        /// clears the in-memory list. Either way the loaded flag is set, so this runs once until
        /// the flag is reset.
        /// </summary>
        void ReadAllNotificationsFromPlayerPrefs()
        {
            string data = Misc.getFromVault(NOTIFICATION_DATA_KEY);

            if (!string.IsNullOrEmpty(data))
            {
                // The stored text is expected to be a JSON array of objects; each element is cast
                // to IDictionary and then to Dictionary<string, object>.
                IList rawDataObjectList = (IList)Json.Deserialize(data);
                List<NotificationEntry> result = new List<NotificationEntry>();

                foreach (object rawDataObject in rawDataObjectList)
                {
                    IDictionary iRawDataObject = (IDictionary)rawDataObject;
                    Dictionary<string, object> generalData = new Dictionary<string, object>();

                    foreach (object key in iRawDataObject.Keys)
                        generalData.Add(key.ToString(), iRawDataObject[key]);


                    // CreateFromRawData returns null for a type it has no case for, such as NONE,
                    // and such entries are dropped.
                    NotificationEntry notification = NotificationEntry.CreateFromRawData((Dictionary<string, object>)rawDataObject);

                    if (notification != null)
                    {
                        // When an earlier table invite in the result has the same SenderID, the
                        // later entry's data replaces that invite's data instead of adding a new
                        // entry. For example, stored invites A(sender X), B(sender Y), C(sender X)
                        // load as two entries: A carrying C's data, then B.
                        NotificationEntry recentNotif = result.Find(entry => (entry.NotificationType == PushNotificationType.AUTO_INVITE_TABLE || entry.NotificationType == PushNotificationType.INVITE_TABLE) && entry.SenderID == notification.SenderID);

                        if (recentNotif == null)
                        {
                            result.Add(notification);
                        }
                        else
                        {
                            //this notification is a newer version, apply it's content to the older one
                            recentNotif.RawData = notification.RawData;
                        }
                    }
                }

                // The freshly built list replaces the old one instead of being appended to it.
                lstPendingNotifications = result;
            }

            else
            {
                lstPendingNotifications.Clear();
            }

            // Set after both branches, so an empty vault also counts as loaded and is not read
            // again on every access.
            LoadedFromPlayerPref = true;
        }
        #endregion

        #region Send Notification Methods

        /// <summary>
        /// Sends a NEWS_FEED push to one friend who is not in the game. It returns false only when
        /// OneSignal is not ready. True means the send was issued, not that it was delivered, since
        /// the sent callback above does nothing.
        /// </summary>
        public bool SendOflineInvite(string a_strFriendPushNotificationID, string a_strFriendPlayfabID)
        {
            //if this player has not been given his Push Notification ID, or if this player has not been registered for push notifications, this operation failes
            if (!SingletonBehaviour<OneSignalManager>.Instance.m_isReady)
                return false;

            //data is to be handled by the recieving player client
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add(NotificationEntry.NotificationDataKeys.TYPE, PushNotificationType.NEWS_FEED);
            // The news feed text is the same localized invite message, formatted with this
            // player's display name, that is used as the push body below.
            data.Add(NotificationEntry.NotificationDataKeys.NEWSFEED, string.Format(Localization.LocalizationBase<string, TextData>.Get("notif_join_fr_tabl_ofline_inv_msg"), SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName));
            // A receiver id lets the receiving client ignore the notification if the signed-in
            // account differs; see CheckReadyAndNotify.
            data.Add(NotificationEntry.NotificationDataKeys.RECEIVERID, a_strFriendPlayfabID);
            data.Add(NotificationEntry.NotificationDataKeys.SENDERAVATARURL, SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL);

            //notif id for the target
            List<string> lstSendTo = new List<string>();
            // OneSignal addresses devices by push id, not by PlayFab id, so the caller must supply
            // both.
            lstSendTo.Add(a_strFriendPushNotificationID);

            SingletonBehaviour<OneSignalManager>.Instance.SendPushNotification(lstSendTo,
                                                                           Localization.LocalizationBase<string, TextData>.Get("game_title"), 
                                                                           string.Format(LocalizationBase<string, TextData>.Get("notif_join_fr_tabl_ofline_inv_msg"), SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName),
                                                                           SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL,
                                                                           data);
            return true;
        }

        /// <summary>
        /// Looks up each PlayFab id's stored "notif_id" and, for each one found, sends a table
        /// invite through the InviteList overload. The lookups are asynchronous, so the sends
        /// happen later in the callbacks. Ids whose lookup fails or that have no "notif_id" are
        /// skipped without notice.
        /// </summary>
        public void SendJoinTableInvite(string a_strTitle, string a_strMessage, bool a_bAutoInvite, params string[] a_playfabIDs)
        {
            for (int i = 0; i < a_playfabIDs.Length; i++)
            {
                PlayFabManager.GetUserCombinedInfoByPlayfabID(a_playfabIDs[i], delegate (GetUserCombinedInfoResult result, PlayFabError error)
                {
                    UserDataRecord notifID;
                    // Both error and result are checked before result.Data is read; a user without
                    // a saved push id yields no invite.
                    if (error == null && result != null && result.Data.TryGetValue("notif_id", out notifID))
                    {
                        InviteList theEntry = new InviteList(result.PlayFabId, notifID.Value);
                        // theEntry is an InviteList, so this resolves to the bool overload that
                        // sends the push, not back to this method.
                        Instance.SendJoinTableInvite(a_strTitle, a_strMessage, a_bAutoInvite, theEntry);
                    }

                }, PlayFabManager.UserCombinedInfoFlags.UserData, JUST_NOTIFICATION_ENTRY_LIST);
            }
        }

        /// <summary>
        /// Convenience overload: the game title and the localized join-table message with this
        /// player's name, sent as a normal (not auto) invite.
        /// </summary>
        public bool SendJoinTableInvite(params InviteList[] a_FriendList)
        {
            return SendJoinTableInvite(Localization.LocalizationBase<string, TextData>.Get("game_title"), string.Format(LocalizationBase<string, TextData>.Get("notif_msg_join_tbl"), SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName), false, a_FriendList);
        }

        //in-game table inviting
        public bool SendJoinTableInvite(string a_strTitle, string a_strMessage, bool a_bAutoInvite, params InviteList[] a_FriendList)
        {
            //if this player has not been given his Push Notification ID, or if this player has not been registered for push notifications, this operation failes
            if (!SingletonBehaviour<OneSignalManager>.Instance.m_isReady)
                return false;

            for (int i = 0; i < a_FriendList.Length; ++i)
            {
                //data is to be handled by the recieving player client
                Dictionary<string, object> data = new Dictionary<string, object>();
                // The receiver builds an AutoTableInviteNotificationEntry or a
                // TableInviteNotificationEntry depending on this type value.
                data.Add(NotificationEntry.NotificationDataKeys.TYPE, a_bAutoInvite ? PushNotificationType.AUTO_INVITE_TABLE : PushNotificationType.INVITE_TABLE);
                data.Add(NotificationEntry.NotificationDataKeys.SENDERNAME, SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName);
                // The sender id is what receivers use to merge repeated invites from the same
                // player into one pending entry.
                data.Add(NotificationEntry.NotificationDataKeys.SENDERID, SingletonBehaviour<AccountManager>.Instance.PlayfabID);
                data.Add(NotificationEntry.NotificationDataKeys.RECEIVERID, a_FriendList[i].strPlayfabID);
                data.Add(NotificationEntry.NotificationDataKeys.SENDERAVATARURL, SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL);
                data.Add(NotificationEntry.NotificationDataKeys.TABLEID, THGame.Instance.PhotonClient.CurrentRoom.Name);
                // An empty password is always sent from here.
                data.Add(NotificationEntry.NotificationDataKeys.TABLEPWD, string.Empty);

                //notif id for the target
                List<string> lstSendTo = new List<string>();
                lstSendTo.Add(a_FriendList[i].strPushNotificationID);

                SingletonBehaviour<OneSignalManager>.Instance.SendPushNotification(lstSendTo,
                                                                               a_strTitle,
                                                                               a_strMessage,
                                                                               SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL,
                                                                               data);
            }

            return true;
        }

        /// <summary>
        /// Tells friends that this player signed in with Facebook, as a NEWS_FEED push per friend.
        /// The localized title, formatted with the display name, is both the push title and the
        /// news feed text stored on the receiver. Returns false only when OneSignal is not ready.
        /// </summary>
        public bool SendNewFBLoginNotification(params InviteList[] a_FriendList)
        {
            //if this player has not been given his Push Notification ID, or if this player has not been registered for push notifications, this operation failes
            if (!SingletonBehaviour<OneSignalManager>.Instance.m_isReady)
                return false;
            // Built once outside the loop because it is the same for every recipient.
            string title = string.Format(LocalizationBase<string, TextData>.Get("notif_ttl_new_fb_login"), SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName);
            string message = LocalizationBase<string, TextData>.Get("notif_msg_new_fb_login");
            for (int i = 0; i < a_FriendList.Length; ++i)
            {
                //data is to be handled by the recieving player client
                Dictionary<string, object> data = new Dictionary<string, object>();

                var type = PushNotificationType.NEWS_FEED;
                data.Add(NotificationEntry.NotificationDataKeys.TYPE, type);
                data.Add(NotificationEntry.NotificationDataKeys.NEWSFEED, title);
                data.Add(NotificationEntry.NotificationDataKeys.SENDERNAME, SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName);
                data.Add(NotificationEntry.NotificationDataKeys.SENDERID, SingletonBehaviour<AccountManager>.Instance.PlayfabID);
                data.Add(NotificationEntry.NotificationDataKeys.RECEIVERID, a_FriendList[i].strPlayfabID);
                data.Add(NotificationEntry.NotificationDataKeys.SENDERAVATARURL, SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL);

                //notif id for the target
                List<string> lstSendTo = new List<string>();
                lstSendTo.Add(a_FriendList[i].strPushNotificationID);
                SingletonBehaviour<OneSignalManager>.Instance.SendPushNotification(lstSendTo,
                                                                                   title,
                                                                                   message,
                                                                                   SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL,
                                                                                   data);
            }

            return true;
        }

        /// <summary>
        /// Asynchronous counterpart: resolves each PlayFab id's "notif_id" and sends the InviteList
        /// version from the callback. It returns false immediately, before any lookup finishes, so
        /// the return value says nothing about the sends.
        /// </summary>
        public bool SendNewFBLoginNotification(params string[] a_playfabIDs)
        {
            foreach (string playfabID in a_playfabIDs)
            {
                PlayFabManager.GetUserCombinedInfoByPlayfabID(playfabID, delegate (GetUserCombinedInfoResult result, PlayFabError error)
                {
                    UserDataRecord notifID;
                    if (error == null && result != null && result.Data.TryGetValue("notif_id", out notifID))
                    {
                        InviteList theEntry = new InviteList(result.PlayFabId, notifID.Value);
                        SendNewFBLoginNotification(theEntry);
                    }

                }, PlayFabManager.UserCombinedInfoFlags.UserData, JUST_NOTIFICATION_ENTRY_LIST);


            }

            return false;

        }


        /// <summary>
        /// Whole seconds since the Unix epoch in UTC, truncated to Int32. For example, 90.7 seconds
        /// past the epoch gives 90. The value doubles as a notification's ID, so two notifications
        /// received in the same second share an ID.
        /// </summary>
        private Int32 getTimeStamp()
        {
            DateTime utc0 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            Int32 ts = (Int32)((DateTime.UtcNow - utc0).TotalSeconds);
            return ts;
                  
        }

        /// <summary>
        /// Sends a GIFT_COINS push with the coin amount to each friend in the list. Returns false
        /// only when OneSignal is not ready; an empty list sends nothing and returns true.
        /// </summary>
        public bool SendGiftCoins(List<InviteList> a_FriendList, int a_iCoins)
        {
            //if this player has not been given his Push Notification ID, or if this player has not been registered for push notifications, this operation failes
            if (!SingletonBehaviour<OneSignalManager>.Instance.m_isReady)
                return false;

            for (int i = 0; i < a_FriendList.Count; ++i)
            {
                //data is to be handled by the recieving player client
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add(NotificationEntry.NotificationDataKeys.TYPE, PushNotificationType.GIFT_COINS);
                // The value sent under the sender id key is the display name. On the receiver,
                // CoinGiftNotificationEntry.SenderName falls back to the sender id, so this name
                // is what gets shown.
                data.Add(NotificationEntry.NotificationDataKeys.SENDERID, SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName);
                data.Add(NotificationEntry.NotificationDataKeys.RECEIVERID, a_FriendList[i].strPlayfabID);
                // Sent as an int; the receiver reads it back with int.Parse on its string form.
                data.Add(NotificationEntry.NotificationDataKeys.COINS, a_iCoins);

                //notif id for the target
                List<string> lstSendTo = new List<string>();
                lstSendTo.Add(a_FriendList[i].strPushNotificationID);
                SingletonBehaviour<OneSignalManager>.Instance.SendPushNotification(lstSendTo,
                                                                                   LocalizationBase<string, TextData>.Get("notif_ttl_gift_coins"),
                                                                                   LocalizationBase<string, TextData>.Get("notif_msg_gift_coins"),
                                                                                   SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL,
                                                                                   data);
            }

            return true;
        }
        #endregion

        #region Recieve Notification Methods
        /// <summary>
        /// Set by ReadAllNotificationsFromPlayerPrefs; setting it to false makes the next
        /// PendingNotifications read reload from the vault.
        /// </summary>
        public bool LoadedFromPlayerPref { get; set; }

        /// <summary>
        /// Turns a raw push payload into a typed entry and hands it to CheckReadyAndNotify. A
        /// payload is dropped when it has no "type", when the type is not a PushNotificationType
        /// name or number, or when a required key is missing. A NONE type also ends without storing
        /// anything, since no case handles it. Optional keys default to an empty string.
        /// </summary>
        void processNotification(IDictionary<string, object> aPayload)
        {
            if (!aPayload.ContainsKey("type"))
            {
                return;
            }

            PushNotificationType type = PushNotificationType.NONE;

            try
            {
                // Enum.Parse accepts either the member name or its numeric string, and throws for
                // anything else, which the catch below turns into a silent return.
                type = (PushNotificationType)Enum.Parse(typeof(PushNotificationType), aPayload["type"].ToString());
            }

            catch (Exception)
            {
                return;
            }

            switch (type)
            {

                case PushNotificationType.AUTO_INVITE_TABLE:
                {

                    // An invite is only usable with both a receiver and a table, so both keys are
                    // required here; sender fields are optional.
                    if (!aPayload.ContainsKey("recieverid") || !aPayload.ContainsKey("tableid"))
                    {
                        return;
                    }

                    // The timestamp is the local time of receipt, not of sending, and becomes this
                    // entry's ID.
                    AutoTableInviteNotificationEntry entry = new AutoTableInviteNotificationEntry(getTimeStamp(),
                    aPayload.ContainsKey("senderid") ? aPayload["senderid"].ToString() : string.Empty,
                    aPayload.ContainsKey("senderavurl") ? aPayload["senderavurl"].ToString() : string.Empty,
                    aPayload["recieverid"].ToString(),
                    aPayload.ContainsKey("sendername") ? aPayload["sendername"].ToString() : string.Empty,
                    aPayload["tableid"].ToString(),
                    aPayload.ContainsKey("tablepwd") ? aPayload["tablepwd"].ToString() : string.Empty);

                    CheckReadyAndNotify(entry, aPayload);
                    break;
                }

                case PushNotificationType.INVITE_TABLE:
                    {

                        if (!aPayload.ContainsKey("recieverid") || !aPayload.ContainsKey("tableid"))
                        {
                            return;
                        }

                        TableInviteNotificationEntry entry = new TableInviteNotificationEntry(getTimeStamp(),
                                                                                    aPayload.ContainsKey("senderid") ? aPayload["senderid"].ToString() : string.Empty,
                                                                                    aPayload.ContainsKey("senderavurl") ? aPayload["senderavurl"].ToString() : string.Empty,
                                                                                    aPayload["recieverid"].ToString(),
                                                                                    aPayload.ContainsKey("sendername") ? aPayload["sendername"].ToString() : string.Empty,
                                                                                    aPayload["tableid"].ToString(),
                                                                                    aPayload.ContainsKey("tablepwd") ? aPayload["tablepwd"].ToString() : string.Empty);

                        CheckReadyAndNotify(entry, aPayload);
                        break;
                    }

                case PushNotificationType.NEWS_FEED:
                    {

                        if (!aPayload.ContainsKey("newsfeed"))
                        {
                            return;
                        }

                        // Only the text is required for a news feed; without a receiver id the
                        // entry is shown to every user (see getNotificationsForUser).
                        NewsFeedNotificationEntry entry = new NewsFeedNotificationEntry(getTimeStamp(),
                                                                                aPayload["newsfeed"].ToString(),
                                                                                aPayload.ContainsKey("senderid") ? aPayload["senderid"].ToString() : string.Empty,
                                                                                aPayload.ContainsKey("senderavurl") ? aPayload["senderavurl"].ToString() : string.Empty,
                                                                                aPayload.ContainsKey("recieverid") ? aPayload["recieverid"].ToString() : string.Empty);

                        CheckReadyAndNotify(entry, aPayload);
                        break;
                    }

                case PushNotificationType.GIFT_COINS:
                    {

                        // Gift entries need no key at all; a missing "coins" gives 0, while a
                        // value whose string form is not an integer makes int.Parse throw.
                        CoinGiftNotificationEntry entry = new CoinGiftNotificationEntry(getTimeStamp(),
                                                                            aPayload.ContainsKey("senderid") ? aPayload["senderid"].ToString() : string.Empty,
                                                                            aPayload.ContainsKey("senderavurl") ? aPayload["senderavurl"].ToString() : string.Empty,
                                                                            aPayload.ContainsKey("recieverid") ? aPayload["recieverid"].ToString() : string.Empty,
                                                                            aPayload.ContainsKey("coins") ? int.Parse(aPayload["coins"].ToString()) : 0
                                                                            );

                        CheckReadyAndNotify(entry, aPayload);
                        break;
                    }


            }
        }

        /// <summary>
        /// Adds the entry to the pending list, saves the whole list, then notifies the listener.
        /// Table invites of either kind are merged per sender: an existing invite from the same
        /// sender takes the new data and moves to the end. For example, pending [inviteX, news,
        /// inviteY] plus a new invite from X becomes [news, inviteY, inviteX]. Entries are stored
        /// whatever their receiver id; filtering by receiver happens when notifying and in
        /// getNotificationsForUser.
        /// </summary>
        public void CheckReadyAndNotify(NotificationEntry a_entry, IDictionary<string, object> a_payload)
        {
            if (a_entry.NotificationType == PushNotificationType.AUTO_INVITE_TABLE || a_entry.NotificationType == PushNotificationType.INVITE_TABLE)
            {
                //find a prev table invite from this player, and update accordingly
                NotificationEntry originalNotif = PendingNotifications.Find(entry => (entry.NotificationType == PushNotificationType.INVITE_TABLE || entry.NotificationType == PushNotificationType.AUTO_INVITE_TABLE) && entry.SenderID == a_entry.SenderID);

                if (originalNotif == null)
                {
                    PendingNotifications.Add(a_entry);
                }

                else//update the original notif
                {
                    //the new data overshadows the old one.
                    originalNotif.RawData = a_entry.RawData;

                    //maintian order
                    PendingNotifications.Remove(originalNotif);
                    PendingNotifications.Add(originalNotif);
                }
            }

            //add to pending notifications
            else
            {
                PendingNotifications.Add(a_entry);
            }

            // Saved before notifying, so the vault already holds the entry when the listener runs.
            SaveAllNotificationsToPlayerPrefs();
            CheckReadyAndNotify(a_payload);
        }

        /// <summary>
        /// Calls the listener with the full pending list once the account info is loaded. With the
        /// payload given, the call happens when the payload is null, has no receiver id, or its
        /// receiver id equals the signed-in PlayfabID. For example, receiver "A" with signed-in "B"
        /// gives no call, and the entry waits in the list. The listener's bool result is not used
        /// here.
        /// </summary>
        void CheckReadyAndNotify(IDictionary<string, object> aPayload)
        {
            bool isReady = SingletonBehaviour<AccountManager>.Instance != null && SingletonBehaviour<AccountManager>.Instance.PlayerInfoRetrived;

            if (isReady && Listener != null)
            {
                //only notify if this notification is meant to this player/client
                if (aPayload == null || ((aPayload.ContainsKey("recieverid") && !aPayload["recieverid"].ToString().Equals(SingletonBehaviour<AccountManager>.Instance.PlayfabID)) == false))
                    Listener.onPushNotificationRecieved(PendingNotifications);
            }
        }
        #endregion

        #region Filter Methods

        /// <summary>
        /// Linear search by ID, which is the timestamp; the first match in list order wins, and
        /// null means no entry has that ID.
        /// </summary>
        public NotificationEntry getNotificationWithID(int a_iID)
        {

            foreach (NotificationEntry entry in PendingNotifications)
            {
                if (entry.TimeStamp == a_iID)
                    return entry;
            }

            return null;
        }

        /// <summary>
        /// Requires the AccountManager singleton to exist, since its PlayfabID is read directly.
        /// </summary>
        public List<NotificationEntry> getNotificationsForUser()
        {
            return getNotificationsForUser(SingletonBehaviour<AccountManager>.Instance.PlayfabID);
        }

        public List<NotificationEntry> getNotificationsForUser(string a_strUserID)
        {
            // Entries with a null or empty receiver id count as addressed to every user.
            return PendingNotifications.FindAll(entry => string.IsNullOrEmpty(entry.ReceiverID) || entry.ReceiverID == a_strUserID);
        }

        /// <summary>
        /// Keeps entries whose type equals any of the given types, in their original order; with no
        /// types given the result is empty.
        /// </summary>
        public List<NotificationEntry> FilterNotificationsByType(List<NotificationEntry> lstNotifications, params PushNotificationType[] types)
        {
            return lstNotifications.FindAll(entry =>
            {

                for (int i = 0; i < types.Length; ++i)
                {
                    if (entry.NotificationType == types[i])
                        return true;
                }

                return false;
            });
        }

        public List<NotificationEntry> FilterNotificationsByType(params PushNotificationType[] types)
        {
            return FilterNotificationsByType(PendingNotifications, types);
        }


        //should only be processed locally to the consumer of the notification
        internal void OnTableInviteConsumedForSenderID(int a_iNotifID)
        {

            //determine sender
            NotificationEntry storedEntry = Instance.getNotificationWithID(a_iNotifID);
            if (storedEntry == null)
                return;

            OnTableInviteConsumedForSenderID(storedEntry.SenderID);
        }

        /// <summary>
        /// Removes both invite kinds from this sender, since the list can hold one of each, then
        /// saves. It saves even when nothing matched.
        /// </summary>
        internal void OnTableInviteConsumedForSenderID(string a_strSenderID)
        {
            Instance.PendingNotifications.RemoveAll(entry =>
            {

                if (entry.NotificationType == PushNotificationType.INVITE_TABLE || entry.NotificationType == PushNotificationType.AUTO_INVITE_TABLE)
                {
                    return entry.SenderID == a_strSenderID;
                }

                return false;
            });

            //save changes to local stoarge
            Instance.SaveAllNotificationsToPlayerPrefs();
        }

        /// <summary>
        /// Removes one entry by ID and saves; an unknown ID changes nothing.
        /// </summary>
        internal void OnNotificationConsumed(int a_iNotifID)
        {
            NotificationEntry storedEntry = Instance.getNotificationWithID(a_iNotifID);
            if (storedEntry == null)
                return;

            Instance.PendingNotifications.Remove(storedEntry);
            Instance.SaveAllNotificationsToPlayerPrefs();
        }
        #endregion
        #region Notification Types and Data
        /// <summary>
        /// A Notification sent from/to a user. Can be nessesary (like a table invite), or just informative
        /// </summary>
        public abstract class NotificationEntry
        {
            /// <summary>
            /// Payload and storage keys. processNotification matches the same strings as literals,
            /// so a change here must be made there too. "recieverid" keeps its spelling for that
            /// reason.
            /// </summary>
            public static class NotificationDataKeys
            {
                public const string TYPE = "type";
                public const string TIMESTAMP = "timestamp";
                public const string SENDERID = "senderid";
                public const string SENDERNAME = "sendername";
                public const string RECEIVERID = "recieverid";
                public const string TABLEID = "tableid";
                public const string TABLEPWD = "tablepwd";
                public const string NEWSFEED = "newsfeed";
                public const string COINS = "coins";
                public const string SENDERAVATARURL  = "senderavurl"; 

            }

            /// <summary>
            /// Every property of an entry lives in this dictionary, which is why RawData alone is
            /// enough to save and rebuild an entry.
            /// </summary>
            Dictionary<string, object> m_data = new Dictionary<string, object>();

            public abstract string getMessage();

            /// <summary>
            /// Used by CreateFromRawData, which fills the entry by replacing RawData afterwards.
            /// </summary>
            public NotificationEntry()
            {

            }

            /// <summary>
            /// The type is written first, so a subclass constructor can still overwrite it, as
            /// AutoTableInviteNotificationEntry does.
            /// </summary>
            public NotificationEntry(PushNotificationType a_type, int a_iTimeStamp, string a_strSenderID = "", string a_strSenderAvatarURL = "", string a_strReceiverID = "")
            {
                NotificationType = a_type;
                TimeStamp = a_iTimeStamp;
                SenderID = a_strSenderID;
                SenderAvatarURL = a_strSenderAvatarURL;
                ReceiverID = a_strReceiverID;
            }

            /// <summary>
            /// Setting this replaces the dictionary itself, so two entries given the same
            /// dictionary share their data from then on.
            /// </summary>
            public Dictionary<string, object> RawData { get { return m_data; } set { m_data = value; } }

            /// <summary>
            /// Rebuilds an entry from a stored dictionary. The type must be stored as a string
            /// naming a PushNotificationType member or its number; a missing key or an unparsable
            /// value throws. The parsed enum is written back into the dictionary so the
            /// NotificationType getter's direct cast succeeds. A type without a case, such as NONE,
            /// returns null.
            /// </summary>
            public static NotificationEntry CreateFromRawData(Dictionary<string, object> a_rawData)
            {
                PushNotificationType type = (PushNotificationType)Enum.Parse(typeof(PushNotificationType), (string)a_rawData[NotificationDataKeys.TYPE]);
                a_rawData[NotificationDataKeys.TYPE] = type;

                NotificationEntry entry = null;

                switch (type)
                {
                    case PushNotificationType.AUTO_INVITE_TABLE:
                        entry = new AutoTableInviteNotificationEntry();
                        break;
                    case PushNotificationType.INVITE_TABLE:
                        entry = new TableInviteNotificationEntry();
                        break;
                    case PushNotificationType.NEWS_FEED:
                        entry = new NewsFeedNotificationEntry();
                        break;
                    case PushNotificationType.GIFT_COINS:
                        entry = new CoinGiftNotificationEntry();
                        break;

                }


                //apply the data
                if (entry != null)
                    entry.RawData = a_rawData;


                return entry;
            }

            /// <summary>
            /// The getter casts the stored value directly, so it needs a boxed
            /// PushNotificationType; a raw string there would throw InvalidCastException.
            /// </summary>
            public PushNotificationType NotificationType { get { return GetCustomData<PushNotificationType>(NotificationDataKeys.TYPE); } protected set { SetCustomData(NotificationDataKeys.TYPE, value); } }
            /// <summary>
            /// Read through the int overload, which parses the string form, so a boxed int, long or
            /// numeric string all give an int.
            /// </summary>
            public int TimeStamp { get { return GetCustomData(NotificationDataKeys.TIMESTAMP); } protected set { SetCustomData(NotificationDataKeys.TIMESTAMP, value); } }
            public string SenderID { get { return GetCustomData<string>(NotificationDataKeys.SENDERID); } protected set { SetCustomData(NotificationDataKeys.SENDERID, value); } }
            public string SenderAvatarURL { get { return GetCustomData<string>(NotificationDataKeys.SENDERAVATARURL); } protected set { SetCustomData(NotificationDataKeys.SENDERAVATARURL, value); } }
            public string ReceiverID { get { return GetCustomData<string>(NotificationDataKeys.RECEIVERID); } protected set { SetCustomData(NotificationDataKeys.RECEIVERID, value); } }

            /// <summary>
            /// A direct cast: a missing key throws KeyNotFoundException, and a value of another
            /// type throws InvalidCastException.
            /// </summary>
            protected T GetCustomData<T>(string a_strKey)
            {
                return (T)m_data[a_strKey];
            }

            /// <summary>
            /// Parses the string form, so a value that does not fit an int or is not numeric
            /// throws.
            /// </summary>
            protected int GetCustomData(string a_strKey)
            {
                return int.Parse(m_data[a_strKey].ToString());
            }

            protected void SetCustomData<T>(string a_strKey, T a_data)
            {
                m_data[a_strKey] = a_data;
            }

            /// <summary>
            /// The timestamp serves as the lookup key for getNotificationWithID and the consume
            /// methods.
            /// </summary>
            public int ID { get { return TimeStamp; } }
        }

        //invite another player to your table, in game.
        public class TableInviteNotificationEntry : NotificationEntry
        {
            /// <summary>
            /// Fills the base fields with INVITE_TABLE, then stores sender name, table id and
            /// password in the same dictionary.
            /// </summary>
            public TableInviteNotificationEntry(int a_iTimeStamp, string a_strSenderID, string a_strSenderAvatarURL, string a_strReceiverID, string a_strSenderName, string a_strTableID, string a_TablePassword)
                : base(PushNotificationType.INVITE_TABLE, a_iTimeStamp, a_strSenderID, a_strSenderAvatarURL, a_strReceiverID)
            {
                SenderName = a_strSenderName;
                TableID = a_strTableID;
                TablePWD = a_TablePassword;
            }

            public TableInviteNotificationEntry()
            {
            }


            public string SenderName { get { return GetCustomData<string>(NotificationDataKeys.SENDERNAME); } set { SetCustomData(NotificationDataKeys.SENDERNAME, value); } }
            /// <summary>
            /// Read by the receiver to find the room to join; set from the sender's Photon room
            /// name.
            /// </summary>
            public string TableID { get { return GetCustomData<string>(NotificationDataKeys.TABLEID); } private set { SetCustomData(NotificationDataKeys.TABLEID, value); } }
            public string TablePWD { get { return GetCustomData<string>(NotificationDataKeys.TABLEPWD); } private set { SetCustomData(NotificationDataKeys.TABLEPWD, value); } }


            public override string getMessage()
            {
                // Uses the same localized string that senders use as the default invite message.
                return string.Format(LocalizationBase<string, TextData>.Get("notif_msg_join_tbl"), SenderName);
            }

        }

        /// <summary>
        /// Differs from a normal table invite only by its type value and its message string.
        /// </summary>
        public class AutoTableInviteNotificationEntry : TableInviteNotificationEntry
        {
            public AutoTableInviteNotificationEntry(int a_iTimeStamp, string a_strSenderID, string a_strSenderAvatarURL, string a_strReceiverID, string a_strSenderName, string a_strTableID, string a_TablePassword)
                : base(a_iTimeStamp, a_strSenderID, a_strSenderAvatarURL, a_strReceiverID, a_strSenderName, a_strTableID, a_TablePassword)
            {
                // Overrides the INVITE_TABLE type that the base constructor wrote.
                NotificationType = PushNotificationType.AUTO_INVITE_TABLE;
            }
            public AutoTableInviteNotificationEntry()
            {

            }

            public override string getMessage()
            {
                return string.Format(LocalizationBase<string, TextData>.Get("notif_ttl_join_tbl_auto"), SenderName);
            }
        }

        public class NewsFeedNotificationEntry : NotificationEntry
        {

            public NewsFeedNotificationEntry(int a_iTimeStamp, string a_strNewsFeed, string a_strSenderID = "", string a_strSenderAvatarURL = "", string a_strReceiverID = "")
                : base(PushNotificationType.NEWS_FEED, a_iTimeStamp, a_strSenderID, a_strSenderAvatarURL, a_strReceiverID)
            {
                Text = a_strNewsFeed;
            }

            public NewsFeedNotificationEntry()
            {

            }


            /// <summary>
            /// Stored under the "newsfeed" key, which processNotification requires for this type.
            /// </summary>
            public string Text { get { return GetCustomData<string>(NotificationDataKeys.NEWSFEED); } private set { SetCustomData(NotificationDataKeys.NEWSFEED, value); } }


            public override string getMessage()
            {
                return Text;
            }
        }

        public class CoinGiftNotificationEntry : NotificationEntry
        {
            public CoinGiftNotificationEntry(int a_iTimeStamp, string a_strSenderID, string a_strSenderAvatarURL, string a_strReceiverID, int a_iCoins)
                : base(PushNotificationType.GIFT_COINS, a_iTimeStamp, a_strSenderID, a_strSenderAvatarURL, a_strReceiverID)
            {
                Coins = a_iCoins;
            }

            public CoinGiftNotificationEntry()
            {

            }

            /// <summary>
            /// Falls back to SenderID when no sender name was stored, which is the case for every
            /// gift built by processNotification.
            /// </summary>
            public string SenderName { get { return RawData.ContainsKey(NotificationDataKeys.SENDERNAME) ? GetCustomData<string>(NotificationDataKeys.SENDERNAME) : SenderID; } set { SetCustomData(NotificationDataKeys.SENDERNAME, value); } }
            /// <summary>
            /// Parsed from the string form, so the value must be a whole number within int range.
            /// </summary>
            public int Coins { get { return GetCustomData(NotificationDataKeys.COINS); } set { SetCustomData(NotificationDataKeys.COINS, value); } }


            public override string getMessage()
            {
                return string.Format(LocalizationBase<string, TextData>.Get("notif_msg_gift_coins"), SenderName);
            }
        }
        #endregion

        #region Public Declarations
        /// <summary>
        /// Pairs a player's PlayFab id, used as the receiver id, with the push id OneSignal sends
        /// to.
        /// </summary>
        public struct InviteList
        {
            public string strPlayfabID;
            public string strPushNotificationID;

            public InviteList(string a_strPlayfabID, string a_strPushNotificationID)
            {
                strPlayfabID = a_strPlayfabID;
                strPushNotificationID = a_strPushNotificationID;
            }
        }

        /// <summary>
        ///  Whenever a new push notification is processed, the listener is notified
        /// </summary>
        public interface IListener
        {
            /// <summary>
            /// Called after a new push notification has been processed and handled
            /// </summary>
            bool onPushNotificationRecieved(List<NotificationEntry> a_lstNotifications);
        }

        /// <summary>
        /// Values are read with Enum.Parse on the string form of the type field, which accepts
        /// either the member name or its number. Renaming or reordering members can therefore
        /// change how stored or incoming notifications are read.
        /// </summary>
        public enum PushNotificationType
        {
            /// <summary>
            /// A fired up invite of a player to join the recievers table automatically or via a table selection process
            /// </summary>
            AUTO_INVITE_TABLE,

            /// <summary>
            /// Sent to a player that was invited by a friend to play poker
            /// </summary>
            INVITE_TABLE,

            /// <summary>
            /// A News feed to advertise to users for facebook presence
            /// </summary>
            NEWS_FEED,

            /// <summary>
            /// Carries a coin amount; received as a CoinGiftNotificationEntry.
            /// </summary>
            GIFT_COINS,

            /// <summary>
            /// Unknown/Unsupported notification type
            /// </summary>
            NONE
        }
        #endregion
    }
}
