/*
 * Wraps the OneSignal push SDK in a scene singleton that reports to one optional IListener. Awake
 * sets up logging, starts the SDK with the app and sender IDs from the current game profile, and
 * asks for the player ID and push token; the manager counts as ready once both are non-empty.
 * Received notifications go through HandleNotification, which turns a stacked notification into
 * one listener call per entry. SendPushNotification checks its inputs, builds the request
 * dictionary and reports the outcome through onOneSignalPushSent, while the tag methods forward
 * straight to the SDK.
 */
using UnityEngine;
using System.Collections.Generic;

using GaltaRio.ToolBox.Framework;

namespace GaltaRio.ToolBox.Services
{
    public class OneSignalManager : SingletonBehaviour<OneSignalManager>
    {
        /// <summary>
        /// Events go to the single Listener property and are dropped while it is null. Nothing
        /// replays them once a listener is set, so a listener assigned late should check m_isReady.
        /// </summary>
        public interface IListener
        {
            void onOneSignalReady(bool aReady);
            void onOneSignalPushSent(bool aSuccess);
            void onOneSignalPushRecieved(string aTitle, string aMessage, IDictionary<string, object> aPayload, bool aUserIsActive);
        }
        public IListener Listener { get; set; }

        //////////////////////////////////////////
        // OneSignal AppID
        private static string kOneSignalAppID
        {
            // Read once in Awake; CurrentGameProfile returns null when no GameProfileHandler is in
            // the scene.
            get { return GameProfileHandler.CurrentGameProfile.OneSignalAppID; }
        }
        
        // Your GCM (Google Cloud Messaging) SenderID
        private static string kGCMProjectID
        {
            get { return GameProfileHandler.CurrentGameProfile.GCMSenderID; }
        }
        //////////////////////////////////////////

        //////////////////////////////////////////
        private string _playerUID = string.Empty;
        private string _pushToken = string.Empty;

        public string m_playerUID
        {
            get { return _playerUID; }
        }
        public string m_pushToken
        {
            get { return _pushToken; }
        }
        /// <summary>
        /// True only after GetIdsAvailable has delivered both a player ID and a push token.
        /// </summary>
        public bool m_isReady
        {
            get
            {
                return !string.IsNullOrEmpty(_playerUID) && !string.IsNullOrEmpty(_pushToken);
            }
        }
        //////////////////////////////////////////

        protected void Awake()
        {
            // Debug builds log verbosely, while release builds keep only errors in the log and
            // show no on-screen output.
            if(Debug.isDebugBuild)
            {
                OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.VERBOSE, OneSignal.LOG_LEVEL.ERROR);
            }
            else
            {
                OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.ERROR, OneSignal.LOG_LEVEL.NONE);
            }
            
            // HandleNotification is the callback function that will handle payload data when the user taps the notification or while your app is open.
            OneSignal.Init(kOneSignalAppID, kGCMProjectID, HandleNotification, true);

            // Turns off the SDK's own alert and notification display while the app is active.
            OneSignal.EnableInAppAlertNotification(false);
            OneSignal.EnableNotificationsWhenActive(false);

            // Both IDs are stored even when empty, so m_isReady turns true only after a complete
            // report; the listener receives true or false to match.
            OneSignal.GetIdsAvailable((string playerID, string pushToken) =>
            {
                _playerUID = playerID;
                _pushToken = pushToken;
                if(!string.IsNullOrEmpty(_playerUID) && !string.IsNullOrEmpty(_pushToken))
                {
                    if (Listener != null)
                    {
                        Listener.onOneSignalReady(true);
                    }
                }
                else
                {
                    Debug.LogError("OneSignalManager: Initialization failed!");
                    if (Listener != null)
                    {
                        Listener.onOneSignalReady(false);
                    }
                }
            });
        }

        // Callback function will be called when the user taps a notification or when the app is open and a notification is recieved.
        void HandleNotification(string aMessage, IDictionary<string, object> aPayload, bool aIsActive)
        {
            string strTitle = string.Empty;

            // Title is often sent as part of the payload. We'll just remove it from the payload and use it here.
            if(aPayload != null && aPayload.ContainsKey("title"))
            {
                // The title is taken with ToString and removed from the caller's own payload
                // dictionary, so anything that reads aPayload afterwards no longer sees it.
                strTitle = aPayload["title"].ToString();
                aPayload.Remove("title");
            }

            if (aPayload != null)
            {
                foreach (KeyValuePair<string, object> entry in aPayload)
                {
                    if (entry.Key == "stacked_notifications")
                    {
                        int stackedID = 0;
                        foreach (Dictionary<string, object> data in (List<object>)entry.Value)
                        {
                            foreach (KeyValuePair<string, object> entry2 in data)
                            {
                            }
                            stackedID++;
                        }
                    }
                }
            }

            // Without a listener nothing more is done, and the title has already been removed from
            // the payload by this point.
            if (Listener == null)
            {
                return;
            }

            // We're going to parse the payload here. 
            if (aPayload != null && aPayload.ContainsKey("stacked_notifications"))
            {
                // In the stacked case each element has to be a string-keyed dictionary. Each one
                // yields a listener call with its own title and message (empty when absent) and
                // its remaining keys as the payload, while aMessage and the top-level title are
                // not passed on. For example, three stacked entries give three calls.
                List<object> lObjs = (List<object>)aPayload["stacked_notifications"];

                foreach (Dictionary<string, object> data in lObjs)
                {
                    string strPushTitle = string.Empty;
                    string strPushMsg = string.Empty;

                    if (data.ContainsKey("title"))
                    {
                        strPushTitle = (string)data["title"];
                        data.Remove("title");
                    }
                    if (data.ContainsKey("message"))
                    {
                        strPushMsg = (string)data["message"];
                        data.Remove("message");
                    }
                    Listener.onOneSignalPushRecieved(strPushTitle, strPushMsg, data, aIsActive);
                }
            }
            else
            {
                // A plain notification gives one call with the extracted title or an empty string,
                // the message, and the payload, which may be null.
                Listener.onOneSignalPushRecieved(strTitle, aMessage, aPayload, aIsActive);
            }
        }

        // aLargeIcon: Valid formats are http://, https://, or content:// for images in your apps /res/drawable folder, Default: OneSignal Logo
        // aPayload:
        // aStackingGroupName: Post notifications as group summaries to combine multiple notifications into one. When set Heading will be shown in bold on the combined notification
        // aDelayInSeconds: Delivery is guaranteed but not always instantaneous, network conditions and devices in power save mode prevent immediate delivery. Schedule notifications at least 5 minutes in the future.
        public void SendPushNotification(IList<string> aPlayerUIDList
                                         ,IDictionary<string, string> aTitleList
                                         ,IDictionary<string, string> aMessageList
                                         ,string aLargeIcon = null
                                         ,IDictionary<string, object> aPayload = null
                                         ,string aStackingGroupName = null
                                         ,uint aDelayInSeconds = 0
                                         )
        {
            // Each rejected request still reports onOneSignalPushSent(false) before returning.
            // Only null and the counts are checked, not the strings inside.
            if (aPlayerUIDList == null || aTitleList == null || aMessageList == null || aPlayerUIDList.Count == 0 ||
                aTitleList.Count == 0 || aMessageList.Count == 0)
            {
                Debug.LogError("OneSignalManager: SendNotification: Player list, titles and messages cannot be null or empty!");
                if (Listener != null)
                {
                    Listener.onOneSignalPushSent(false);
                }
                return;
            }

            // Other locale keys are sent along unchanged next to the required en entry.
            if (!aTitleList.ContainsKey("en") || !aMessageList.ContainsKey("en"))
            {
                Debug.LogError("OneSignalManager: SendNotification: An entry for English locale (en) is mandatory!");
                if (Listener != null)
                {
                    Listener.onOneSignalPushSent(false);
                }
                return;
            }

            // These keys are the request fields handed to OneSignal.PostNotification, and the
            // optional ones are added only when they are given.
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict["headings"] = aTitleList;
            dict["contents"] = aMessageList;
            dict["include_player_ids"] = aPlayerUIDList;
            dict["isIos"] = true;
            dict["isAndroid"] = true;
            if (!string.IsNullOrEmpty(aLargeIcon))
            {
                dict["large_icon"] = aLargeIcon;
            }
            if (aPayload != null)
            {
                dict["data"] = aPayload;
            }
            if (!string.IsNullOrEmpty(aStackingGroupName))
            {
                dict["android_group"] = aStackingGroupName;
            }
            // Zero leaves send_after out, so the push is sent at once. For example, 300 with the
            // device clock at 12:00:00 UTC gives a send time of 12:05:00.
            if (aDelayInSeconds > 0)
            {
                // The delay is measured from the device clock in UTC and formatted as invariant
                // date/time text with an explicit GMT offset.
                dict["send_after"] = System.DateTime.Now.ToUniversalTime().AddSeconds(aDelayInSeconds).ToString("yyyy-MM-dd HH:mm:ss 'GMT+0000'", System.Globalization.CultureInfo.InvariantCulture);
            }

            // Exactly one of these two handlers reports the outcome, and a failure also logs the
            // response serialized as JSON.
            OneSignal.PostNotification(dict, (Dictionary<string, object> responseSuccess) => {
                if (Listener != null)
                {
                    Listener.onOneSignalPushSent(true);
                }
            }, (Dictionary<string, object> responseFailure) => {
                Debug.LogError("OneSignalManager: SendNotification: Failure: " + OneSignalPush.MiniJSON.Json.Serialize(responseFailure));
                if (Listener != null)
                {
                    Listener.onOneSignalPushSent(false);
                }
            });
        }

        // Convenient version.
        public void SendPushNotification(IList<string> aPlayerUIDList
                                        ,string aTitle
                                        ,string aMessage
                                        ,string aLargeIcon = null
                                        ,IDictionary<string, object> aPayload = null
                                        , string aStackingGroupName = null
                                        , uint aDelayInSeconds = 0
                                        )
        {
            // Wraps each string as the en entry, which satisfies the locale check. Null strings
            // are not caught, since the validation only counts entries.
            Dictionary<string, string> dictTitle = new Dictionary<string, string>();
            dictTitle.Add("en", aTitle);
            Dictionary<string, string> dictMsg = new Dictionary<string, string>();
            dictMsg.Add("en", aMessage);

            SendPushNotification(aPlayerUIDList, dictTitle, dictMsg, aLargeIcon, aPayload, aStackingGroupName, aDelayInSeconds);
        }

        public void setTag(string aTagName, string aTagValue)
        {
            // Forwards one tag to the SDK; no result is reported to the listener.
            OneSignal.SendTag(aTagName, aTagValue);
        }

        public void setTags(IDictionary<string, string> aTagList)
        {
            OneSignal.SendTags(aTagList);
        }

    }
}
