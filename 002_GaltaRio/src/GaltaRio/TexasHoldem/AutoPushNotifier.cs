/*
 * Sends a join-table invite push notification to the player's friends at most once per cooldown
 * period, triggered when the player joins a table. OnPlayerJoinedTable runs Init on first use;
 * Init restores the last send time from the player vault and parses the cooldown constant into
 * seconds. Each join compares the elapsed time with the cooldown. When the cooldown has passed,
 * the new send time is saved to the vault before the friend list is requested, and the callback
 * builds a localized title and text and sends one invite to every returned friend id. All state is
 * static and shared across calls.
 */
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using GaltaRio.TexasHoldem.Localization;

namespace GaltaRio.TexasHoldem
{
    public static class AutoPushNotifier
    {
        //--------------------Public enums-----------------------------
        //--------------------------------------------------------------
        
        
        //--------------------Private/Protected Variables---------------
        private const string LAST_TABLE_AUTO_INVITE_NOTIF_TIME = "ltjnt";
        /// <summary>
        /// Cooldown in seconds, held as a string; 86400 seconds is 24 hours. Init parses it, and a
        /// value of 0 turns the invites off.
        /// </summary>
        private const string TABLE_AUTO_INVITE_COOLDOWN_SECONDS = "86400";
        
        /// <summary>
        /// Stays at DateTime.MinValue when the vault holds no parsable time, so the first join
        /// always exceeds the cooldown.
        /// </summary>
        private static DateTime s_lastTimeTableJoinNotifSent;
        private static int s_iTableAutoInviteCooldownInSeconds = 0;
        //--------------------------------------------------------------
        
        
        //--------------------Other member variables--------------------
        private static bool IsInited { get; set; }
        //--------------------------------------------------------------
        
        
        //--------------------Getters/Setters --------------------------
        //-------------------------------------------------------------- 
        
        
        //--------------------API Functions-----------------------------
        //--------------------------------------------------------------
        private static void Init()
        {
            IsInited = true;
            
            DateTime timeValue;
            // A missing or unparsable vault value leaves the send time unchanged instead of
            // failing.
            var bRes =  DateTime.TryParse(
                AccountManager.Instance.GetFromPlayerVault(LAST_TABLE_AUTO_INVITE_NOTIF_TIME), 
                out timeValue
            );

            if (bRes)
            {
                s_lastTimeTableJoinNotifSent = timeValue;
            }

            var strCoolDown = TABLE_AUTO_INVITE_COOLDOWN_SECONDS;
            int iCoolDown = 0;
            if (Int32.TryParse(strCoolDown, out iCoolDown))
            {
                s_iTableAutoInviteCooldownInSeconds = iCoolDown;
            }
        }
        
        
        public static void OnPlayerJoinedTable()
        {
            if (!IsInited)
            {
                Init();
            }

            // A cooldown of 0, which is also the result if the parse in Init fails, disables the
            // invite entirely.
            if (s_iTableAutoInviteCooldownInSeconds == 0)
            {
                return;
            }

            var lastTimeNotifSent = s_lastTimeTableJoinNotifSent;
            var nowTime = DateTime.UtcNow;
            // The saved time was taken from UtcNow, so subtracting raw ticks compares like with
            // like.
            var timeDifference = new TimeSpan(nowTime.Ticks - lastTimeNotifSent.Ticks);
            
            // Seconds are truncated and must strictly exceed the cooldown: with 86400, a gap of
            // 86400.9 seconds counts as 86400 and sends nothing.
            if((long)timeDifference.TotalSeconds > s_iTableAutoInviteCooldownInSeconds)
            {
                // The send time is stored and persisted before the friend fetch, so joins made
                // while the fetch is pending do not send a second invite.
                s_lastTimeTableJoinNotifSent = nowTime;
                AccountManager.Instance.SetToPlayerVault(LAST_TABLE_AUTO_INVITE_NOTIF_TIME, s_lastTimeTableJoinNotifSent.ToString());
                                
                AccountManager.Instance.FBGetFriends(
                    delegate(List<FriendInfo> a_friendList)
                    {
                        // A null friend list sends nothing, but the send time has already been
                        // updated.
                        if (a_friendList != null)
                        {
                            var playfabIds = new List<string>();
                            foreach (var friendInfo in a_friendList)
                            {
                                playfabIds.Add(friendInfo.FriendPlayFabId);
                            }

                            var notifTitle = string.Format(
                                LocalizationBase<string, TextData>.Get("notif_ttl_join_tbl_auto", string.Empty),
                                AccountManager.Instance.PlayerDisplayName
                            );
                            var notifText = LocalizationBase<string, TextData>.Get("notif_msg_join_tbl_auto", string.Empty);

                            PushNotificationManager.Instance.SendJoinTableInvite(
                                notifTitle,
                                notifText,
                                true,
                                playfabIds.ToArray()
                            );
                        }
                    },
                    false
                );
            }
        }

        private static void OnFriendsRetrieved(List<FriendInfo> a_friendList)
        {
            var finalList = new List<string>();
            foreach (var friendInfo in a_friendList)
            {
                finalList.Add(friendInfo.FriendPlayFabId);
            }
        }
        //--------------------------------------------------------------
    }
} //GaltaRio.TexasHoldem
