using System;
using UnityEngine;

using UI = UnityEngine.UI;

using GaltaRio.TexasHoldem.Localization;
using GaltaRio.ToolBox.Framework;
using System.Linq;

namespace GaltaRio.TexasHoldem.UI
{
  /// <summary>
  /// Pooled list entry that is rebound by Show and unbound by Hide. Fetch callbacks can arrive
  /// after the entry has been rebound to another player, so each one is checked against the current
  /// PlayerID first.
  /// </summary>
  internal class SocialScreenPlayerUIConnector : MonoBehaviour
  {
    //! This class is responsible for Social UI.
    
    //! Avatar image
    [SerializeField, Tooltip("Avatar image binder")]
    private AvatarLabel AvatarImageBinder = null;
    //! Name Text
    [SerializeField, Tooltip("Name Text")]
    private UnityEngine.UI.Text TextDisplayName = null;
    //! ID Text
    [SerializeField, Tooltip("ID Text")]
    private UnityEngine.UI.Text TextID = null;
    //! Status line 1 Text (Table detail etc.)
    [SerializeField, Tooltip("Status line 1 Text (Table detail etc)")]
    private UnityEngine.UI.Text StatusLine1 = null;
    //! Status line 2 Text (Lbdr stats detail etc.)
    [SerializeField, Tooltip("Status line 2 Text (Lbdr stats detail etc)")]
    private UnityEngine.UI.Text StatusLine2 = null;
    //! Panel status line 2
    [SerializeField, Tooltip("Table detail Panel StatusLine 2")]
    private GameObject PanelStatusLine2 = null;
    //!  Panel Request Buttons
    [SerializeField, Tooltip("Panel Request Buttons")]
    private GameObject PanelRequestButtons = null;
    //!  Button Accept Table Request
    [SerializeField, Tooltip("Button Accept Table Request")]
    private GameObject ButtonAcceptRequest = null;
    //!  Button Decline Table Request
    [SerializeField, Tooltip("Button Decline Table Request")]
    private GameObject ButtonDeclineRequest = null;
    //!  <summary> Panel InviteButtons</summary>
    [SerializeField, Tooltip("Panel InviteButtons Buttons")]
    private GameObject PanelInviteButtons = null;
    //!  <summary> Invite Button</summary>
    [SerializeField, Tooltip("Invite Button")]
    private GameObject ButtonInviteButtons = null;
    //!  <summary> Join Button</summary>
    [SerializeField, Tooltip("Join Button")]
    private GameObject ButtonJoinButtons = null;
    //!  <summary> Common Button Join invite Button</summary>
    [SerializeField, Tooltip("Common Button Join invite Button")]
    private GameObject ButtonCommonJoinInviteButtons = null;   
    //! Online Offline Image
    [SerializeField, Tooltip("Online/Offline Image")]
    private UnityEngine.UI.Image OnlineOfflineImage = null;

    //!  Player Details
    private SocialUIConnector.PlayerDetails Details = null;

    //!  <summary> Current Social type (Friends/Leaderboard etc)</summary>
    private SocialUIConnector.EScocialType CurrentSocialType;

    //!  <summary> Current Online offline filter</summary>
    private SocialUIConnector.EOnlineOfflineFilter OnlineOfflineFilter = SocialUIConnector.EOnlineOfflineFilter.All;

    //!  <summary> Player data Fetcher </summary>
    private SocialUIConnector.IPlayerDataFetcher PlayerDataFetcher; 

    // Invokes myaction and informs the Table details are fetched
    public Action<string> NotifyTableDetailsFetched;

    // Invokes myaction and informs that the request is consumed for its handing
    public Action<string> NotifyTableRequestConsumed;

    // Notify social ui for refresh request
    public Action NotifyNeedRefresh;

	/// <summary>
	/// Gets the player I.
	/// </summary>
	/// <value>The player I.</value>
	public string PlayerID { get { return Details.PlayerID; } }


    //!  <summary>Validates if the playfab Id is also one the currently assigned to the ui instance  </summary>
    //!  <param name="playFabID">Play fab I.</param>
    private bool IsForThisPlayFabID(string playFabID)
    {
      //Check that the Details is non-null
      if (Details == null) {
        // A null Details means the entry is hidden, so a callback that arrives after Hide is
        // dropped instead of writing into a recycled entry.
        return false;
      }
      //Check if the player fabIDs are equal
      return string.Compare(Details.PlayerID, playFabID) == 0;
    }

    //!  <summary>Initialize the Player Data Fetcher</summary>
    private void Awake()
    {
      //Initialize the fetcher
      PlayerDataFetcher = THSocialDataHandler.Instance;
    }

    //!  <summary>Show player details for the player doing the share </summary>
    //!  <param name="player">Player.</param>
    //!  <param name="parent"> Parent</param>
    //!  <param name="currentSocialType"> Social Type</param>
    //!  <param name="statusLine2"> status Line</param>
    //!  <param name="notifyTableDetailsFetched"> Call back Details Fetched</param>
    //!  <param name="notifyTableRequestConsumed"> Call back Table request consumed</param>
    //!  <param name="notifyNeedRefresh"> Call back Table need refresh</param>
    public void Show(ref SocialUIConnector.PlayerDetails player, UnityEngine.Transform parent, SocialUIConnector.EOnlineOfflineFilter onlineOfflineFilter, 
                     SocialUIConnector.EScocialType currentSocialType, string statusLine2, 
                     Action<string> notifyTableDetailsFetched, Action<string> notifyTableRequestConsumed, Action notifyNeedRefresh)
    {
      //Set active
      this.gameObject.SetActive(true);
      // Passing false keeps the entry's local layout values instead of preserving its world
      // position under the new parent.
      this.transform.SetParent(parent, false);
      //Set Details
      Details = player;
      // The filter must be stored before SetOffline runs below, because SetOffline reads it and
      // may deactivate this entry.
      OnlineOfflineFilter = onlineOfflineFilter;
      //Set current social type
      CurrentSocialType = currentSocialType;
      //Set Notify table details fetched
      NotifyTableDetailsFetched = notifyTableDetailsFetched;
      //Set Notify table request consumed
      NotifyTableRequestConsumed = notifyTableRequestConsumed;
      //Set Notify need refresh
      NotifyNeedRefresh = notifyNeedRefresh;
      //Reset
      Reset();
      //Check to enable the panel request buttons
      bool showRequestPanel = (CurrentSocialType == SocialUIConnector.EScocialType.Request);
      //Check that the panel request buttons reference is non-null
      if (PanelRequestButtons != null) {
        //Set button panel active
        PanelRequestButtons.SetActive(showRequestPanel);
      }
      //Check to show panel request buttons
      if (showRequestPanel) {
        //Check that the Button Accept request is non-null
        if (ButtonAcceptRequest != null) {
          //Set button accept requests
          ButtonAcceptRequest.SetActive(!showRequestPanel);
        }
        //Check that the Button decline request is non-null
        if (ButtonDeclineRequest != null) {
          //Set Button decline request
          ButtonDeclineRequest.SetActive(showRequestPanel);
        }
      }
      //Check to enable the panel invite buttons
      bool showInvitePanel = (CurrentSocialType == SocialUIConnector.EScocialType.Friends);
      //Check that the panel InviteButtons Buttons reference is non-null
      if (PanelInviteButtons != null) {
        //Set button panel active
        PanelInviteButtons.SetActive(showInvitePanel);
      }
      //Check that the Button Invite request is non-null
      if (ButtonInviteButtons != null) {
        //Set button Invite requests
        ButtonInviteButtons.SetActive(showInvitePanel);
      }

      // Join starts hidden on every Show. SetOffline turns it on only once table details are known
      // and the player is online.
      if (ButtonJoinButtons != null) {
        //Set button Join
        ButtonJoinButtons.SetActive(false);
      }

      // The common join/invite button also starts hidden on every Show. SetOffline decides its
      // state once table details are known.
      if (ButtonCommonJoinInviteButtons != null) {
        //Set common button join Invite requests
        ButtonCommonJoinInviteButtons.SetActive(false);
      }

      // A null or empty second status line hides its whole panel. Otherwise the panel is shown and
      // the text is set.
      if (string.IsNullOrEmpty(statusLine2)) {
        //Check that the Button status Line 2 is non-null
        if (PanelStatusLine2 != null) {
          //Set Panel Status Line 2
          PanelStatusLine2.SetActive(false);
        }
      } else {
        //Check that the Button status Line 2 is non-null
        if (PanelStatusLine2 != null) {
          //Set Panel Status Line 2
          PanelStatusLine2.SetActive(true);
        }
        //Check that status line 2 is non null
        if (StatusLine2 != null) {
          //Set staus line 2
          StatusLine2.text = statusLine2;
        }
      }

      // This uses the table details already cached on the player, so a reused entry shows the
      // known state before the fetch returns. With null details nothing changes, and the entry
      // keeps the red offline look set by Reset.
      SetOffline(Details.TableDetails);

      //Check to show Decline request
      if (CurrentSocialType == SocialUIConnector.EScocialType.Request) {
        // This runs after SetOffline and so overrides whatever it set for Decline. Decline is
        // shown for Request entries and hidden for every other social type, whatever the online
        // state.
        if (ButtonDeclineRequest != null) {
          ButtonDeclineRequest.SetActive(true);
        }
      } else {
        if (ButtonDeclineRequest != null) {
          ButtonDeclineRequest.SetActive(false);
        }
      }
      
      //Fetch Player data
      PlayerDataFetcher.FetchPlayerData(Details.PlayerID, onNameFetched, onAvatarFetched, onTableDetailsFetched, onLastOnlineUTCFetched);
    }

    //!  <summary>Reset the entire UI</summary>
    private void Reset()
    {
      //Reset the UI
      AvatarImageBinder.AbortLoadingAndRest(true);
      //Reset name
      TextDisplayName.text = string.Empty;
      //Reset Text ID
      TextID.text = string.Empty;
      //Check that status line 1 is non null
      if (StatusLine1 != null) {
        //Reset status line 1
        StatusLine1.text = string.Empty;
      }
      //Check that status line 2 is nons null 
      if (StatusLine2 != null) {
        //Reset status line 2
        StatusLine2.text = string.Empty;
      }
      // Red is the offline colour and green the online one. Every entry looks offline until table
      // details say otherwise.
      OnlineOfflineImage.color = Color.red; //All are offline by default
    }

    //!  <summary>Hide the ui instance and nullifies the data.</summary>
    public void Hide()
    {
      //detach details
      Details = null;
      //hide
      this.gameObject.SetActive(false);
    }

    //!  <summary>On Player name fetched</summary>
    //!  <param name="sucess">Sucess.</param>
    //!  <param name="playFabID">Play fab I.</param>
    //!  <param name="nickName">Nick name.</param>
    private void onNameFetched(bool sucess, string playFabID, string nickName)
    {
      //check if the ui instance is still for the given play fab id
      if (sucess && IsForThisPlayFabID(playFabID)) {
        //Set the name
        TextDisplayName.text = nickName;
        //Set ID Text
        TextID.text = playFabID;
        //Change name
        Details.PlayerName = nickName;
      }
    }

    //!  <summary>On Player avatar fetched</summary>
    //!  <param name="sucess">Sucess.</param>
    //!  <param name="playFabID">Play fab I.</param>
    //!  <param name="avatar">Avatar url</param>
    private void onAvatarFetched(bool sucess, string playFabID, string avatar)
    {
      //check if the ui instance is still for the given play fab id
      if (sucess && IsForThisPlayFabID(playFabID)) {
        //Set avatar
        AvatarImageBinder.setAvatar(avatar);
        //Change avatar url
        Details.AvatarURL = avatar;
      }
    }

   
    //!  <summary>On Player Table details fetched</summary>
    //!  <param name="sucess">Sucess.</param>
    //!  <param name="playFabID">Play fab I.</param>
    //!  <param name="TableDetails">Vip Table details</param>
    private void onTableDetailsFetched(bool sucess, string playFabID, SocialUIConnector.TableDetails tableDetails)
    {
      //check if the table details are fetched
      if (sucess && IsForThisPlayFabID(playFabID)) {
        //Check if the table details were not known before
        if (Details.TableDetails == null) {
          //Notify table details fetched
          NotifyTableDetailsFetched(playFabID);
        }
        //Set status
        StatusLine1.text = tableDetails.Info(CurrentSocialType);
        //Set the table details
        Details.TableDetails = tableDetails;

        // SetOffline runs again after the fresh details are stored, so buttons, colour and status
        // follow the new state. This can also deactivate the entry through the online/offline
        // filter.
        SetOffline(Details.TableDetails);
      } else if (Details != null && Details.TableDetails != null) {
        //Set status
        StatusLine1.text = Details.TableDetails.Info(CurrentSocialType);
      }
    }
    
    //!  <summary>On Player Last Online UTC time fetched</summary>
    //!  <param name="sucess">Sucess.</param>
    //!  <param name="playFabID">Play fab I.</param>
    //!  <param name="TableDetails">Vip Table details</param>
    //!  <param name="date">date</param>
    private void onLastOnlineUTCFetched(bool sucess, string playFabID, SocialUIConnector.TableDetails TableDetails, DateTime? date)
    {
      //Check details for offline
      if (sucess && IsForThisPlayFabID(playFabID) && TableDetails != null && date.HasValue && TableDetails.IsOffline(CurrentSocialType)) {
        //Fetch the text for the time
        //Set status
        StatusLine1.text = TimeDecipherUtil.GetTextCorrespondingToDiffInTime(date.Value);
      }
    }

    //!  <summary>Updates the UI for the online/offline state </summary>
    //!  <param name="TableDetails">Vip Table details</param>
    void SetOffline(SocialUIConnector.TableDetails TableDetails)
    {
      // With null table details the state left by Reset and Show is kept unchanged.
      if (TableDetails != null) {
        //Check that the panel Invite Buttons is non-null
        if (PanelInviteButtons != null) {
          //Set Panel Invite Buttons
          PanelInviteButtons.SetActive(true);
        }
        //Check that the current activity only friends
        if (CurrentSocialType == SocialUIConnector.EScocialType.Friends) {
          //Check that the invite button reference is non-null
          if (ButtonInviteButtons != null) {
            //Show invite button only when offline
            ButtonInviteButtons.SetActive(TableDetails.IsOffline(CurrentSocialType));
          }
          //Check that the ButtonCommonJoinInvite is non-null
          if (ButtonCommonJoinInviteButtons != null) {
            //Set the ButtonCommonJoinInvite is active
            ButtonCommonJoinInviteButtons.SetActive(true);
          }
        } else {
          //Check if table details are offline
          if (TableDetails.IsOffline(CurrentSocialType)) {
            //Check that the ButtonCommonJoinInvite is non-null
            if (ButtonCommonJoinInviteButtons != null) {
              //Set the ButtonCommonJoinInvite is not active
              ButtonCommonJoinInviteButtons.SetActive(false);
            }

            //Check that the panel InviteButtons Buttons reference is non-null
            if (PanelInviteButtons != null) {
              //Set button panel active
              PanelInviteButtons.SetActive(false);
            }
            //Check to show panel request buttons
            if (CurrentSocialType == SocialUIConnector.EScocialType.Request) {

              //Check that the Button Accept request is non-null
              if (ButtonAcceptRequest != null) {
                //Set button accept requests
                ButtonAcceptRequest.SetActive(false);
              }

              //Check that the Button decline request is non-null
              if (ButtonDeclineRequest != null) {
                //Set Button decline request
                ButtonDeclineRequest.SetActive(true);
              }
            }
          } else {
            //Check that the ButtonCommonJoinInvite is non-null
            if (ButtonCommonJoinInviteButtons != null) {
              //Set the ButtonCommonJoinInvite is active
              ButtonCommonJoinInviteButtons.SetActive(true);
            }
            //Check to show request buttons
            if (CurrentSocialType == SocialUIConnector.EScocialType.Request) {
              //Check that the panel invite buttons reference is non-null
              if (PanelInviteButtons != null) {
                //Set button panel active
                PanelInviteButtons.SetActive(false);
              }
              //Check that the Button Accept request is non-null
              if (ButtonAcceptRequest != null) {
                //Set button accept requests
                ButtonAcceptRequest.SetActive(true);
              }
              //Check that the Button decline request is non-null
              if (ButtonDeclineRequest != null) {
                // In Request mode an online player gets both Accept and Decline, while an offline
                // one gets only Decline.
                ButtonDeclineRequest.SetActive(true);
              }
            }
          }
        }

        //Check that the Button Join request is non-null
        if (ButtonJoinButtons != null) {
          //Set button Join Active
          ButtonJoinButtons.SetActive(!TableDetails.IsOffline(CurrentSocialType));
        }
        //Set Online/Offline Color
        OnlineOfflineImage.color = TableDetails.IsOffline(CurrentSocialType) ? Color.red : Color.green;

        //Is user lastonline
        if (TableDetails.IsOffline(CurrentSocialType)) {
          // This offline text is an interim value. onLastOnlineUTCFetched later overwrites it with
          // a relative time text.
          StatusLine1.text = Details.LastOnlineUTC.ToString();
        } else {
          //Status
          StatusLine1.text = TableDetails.Info(CurrentSocialType);
        }

        //Check to disable gameobject for online/offline 
        if ((OnlineOfflineFilter == SocialUIConnector.EOnlineOfflineFilter.Online && TableDetails.IsOffline(CurrentSocialType) == true) ||
            (OnlineOfflineFilter == SocialUIConnector.EOnlineOfflineFilter.Active && TableDetails.IsOffline(CurrentSocialType) == false)) {
          //Disable appropriate gameobjects in the final scene for supporting pool
          gameObject.SetActive(false);
        }
      }
    }

    //!  <summary>On Click Decline Table Request</summary>
    public void OnClickDeclineTableRequest()
    {
      // The localized text is formatted with the player's name as its argument. The name is
      // whatever is stored at click time and may still be the unfetched value.
      string message = string.Format(LocalizationBase<string, TextData>.Get("notif_join_fr_table_decline_confrm_msg", string.Empty), Details.PlayerName);
      //Show Yes/no message
      MessageBox.ShowOKCancel(string.Empty, message, null, LocalizationBase<string, TextData>.Get("msg_btn_yes", string.Empty), LocalizationBase<string, TextData>.Get("msg_btn_no", string.Empty),
                              a_bAction => {
                                if (a_bAction) {
                                  // Decline only goes ahead when table details are known. Without
                                  // them the request state was never fetched, so a network error
                                  // is shown instead.
                                  if (Details.TableDetails != null) {
                                    //Only remove the request from the UI for game wait for the confimation from server request
                                    NotifyTableRequestConsumed(Details.PlayerID);
                                  } else {
                                    MessageBoxPresets.ShowNetworkError();
                                  }
                                }
                              }, false);
    }
   
    //!  <summary>OnClick Play</summary>
    public void OnClickPlay()
    {
      // This expects Details.TableDetails to be non-null. The choice between invite and join
      // depends on the state at click time, not on which button was laid out.
      if (Details.TableDetails.IsOffline(CurrentSocialType)) {
        OnClickInvite();
      } else {
        OnClickJoinTable();
      }
    }
   
    //!  <summary>OnClick Delete</summary>
    public void OnClickDelete()
    {
      // Delete shares the decline flow, including its confirmation box.
      OnClickDeclineTableRequest();
    }

    //!  <summary>On Click Accept Table Request</summary>
    public void OnClickAcceptTableRequest()
    {
      // Accepting a request is joining the requester's table through the same confirmation and
      // checks.
      OnClickJoinTable();
    }

    //!  <summary>On Click Join Table</summary>
    public void OnClickJoinTable()
    {
      string message = string.Format(LocalizationBase<string, TextData>.Get("notif_join_fr_tabl_confrm_msg", string.Empty), Details.PlayerName);
      //Show Yes/no message on clicking
      MessageBox.ShowOKCancel(string.Empty, message, null, LocalizationBase<string, TextData>.Get("msg_btn_yes", string.Empty), LocalizationBase<string, TextData>.Get("msg_btn_no", string.Empty),
                              a_bAction => {
                                if (a_bAction) {
                                  if (Details.TableDetails != null) {
                                    // Player data is fetched again so the join decision uses the
                                    // table's current state rather than the one displayed. Only
                                    // the table callback does any work.
                                    PlayerDataFetcher.FetchPlayerData(Details.PlayerID
                                                                      , (success, id, name) => {
                                    }
                                                                      , (success, id, avatar) => {
                                    }
                                                                      , (success, id, table) => {
                                      //Check that the entry still belongs to this player
                                      if (!IsForThisPlayFabID(id)) {
                                        return;
                                      }
                                      //Check that the table details could be fetched
                                      if (!success || table == null) {
                                        MessageBoxPresets.ShowNetworkError();
                                        return;
                                      }
                                      //Check if the table is offline
                                      if (table.IsOffline(CurrentSocialType)) {
                                        //Notify that a refresh is needed
                                        NotifyNeedRefresh();
                                        //Nothing else to do
                                        return;
                                      }

                                      //Check if the player has sufficient chips to join the table
                                      if (AccountManager.Instance.PlayerChips < table.MinBuyIn) {
                                        //Show message box on insufficient funds
                                        MessageBoxPresets.ShowInsufficientFundsToJoinTableMessage();
                                        return;
                                      }

                                      // The social screen is hidden before the join is started.
                                      ISocialUI socialUI = UIManager.GetImplementor<ISocialUI>();
                                      socialUI.Hide();

                                      // The join passes the table's maximum buy-in, not the
                                      // minimum checked above.
                                      THGame.Instance.OnJoinVipTable(table.ID, table.MaxBuyIn, table.GameMode);

                                      //Check if this was a request to be consumed properly
                                      if (CurrentSocialType == SocialUIConnector.EScocialType.Request) {
                                        //Only remove the request from the UI for game wait for the confimation from server request
                                        NotifyTableRequestConsumed(Details.PlayerID);
                                      }
                                    }
                                                                      , (success, id, table, dt) => {

                                    });
                                  } else {
                                    // With no known table details there is nothing to join, so a
                                    // network error is shown.
                                    MessageBoxPresets.ShowNetworkError();
                                  }
                                }
                              }, false);
    }

    //!  <summary>On Click Invite</summary>
    public void OnClickInvite()
    {
      string message = string.Format(LocalizationBase<string, TextData>.Get("notif_join_fr_tabl_ofline_inv_confrm", string.Empty), Details.PlayerName);
      //Show Yes/no message on clicking
      MessageBox.ShowOKCancel(string.Empty, message, null, LocalizationBase<string, TextData>.Get("msg_btn_yes", string.Empty), LocalizationBase<string, TextData>.Get("msg_btn_no", string.Empty),
                              (bool a_bAction) => {
                                // Declining the confirmation does nothing at all.
                                if (a_bAction) {
                                  //Fetch the notification ID
                                  PlayerDataFetcher.FetchPlayerNotifID(Details.PlayerID, (bool success, string playfabID, string notificationID) => {
                                    //Validate the player ID, this is a complex case as the client UI could have changed
                                    if (IsForThisPlayFabID(playfabID)) {
                                      //Validate if information could be fetched or not
                                      if (success) {
                                        //Don't notify the callback, let the notification come through the server
                                        PushNotificationManager.Instance.SendOflineInvite(notificationID, playfabID);
                                      } else {
                                        // The notification ID could not be fetched, so no invite
                                        // is sent and the user is shown a network error.
                                        MessageBoxPresets.ShowNetworkError();
                                      }
                                    }
                                  });
                                }
                              }, false);
    }

      
    //!  <summary>on Player Icon</summary>
    public void OnClickProfile()
    {
      // The profile is looked up by player ID only, so it works even before the name or avatar
      // fetch returns.
      AvatarLabel.ShowProfile(Details.PlayerID);
    }

  }
}
