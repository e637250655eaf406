/*
 * Runs the Texas Hold'em table screen for one session. When the state is entered it picks
 * connection parameters for the current game mode and connects through the shared _client. After
 * that it reacts to the client's callbacks (connection, turn, action, table state, victory, kick)
 * by updating the in-game UI. Seated players are cached in m_gamePlayers by UID, and each is bound
 * to a UI slot rotated so the local player sits at UI index 0. A failed connection goes through a
 * retry path that rejoins the stored table, starts a fresh quick-play match or refetches the
 * Hold'em table list, and only then returns to the lobby. Timed effects use coroutines and
 * string-named Invoke calls, and ExitToLobby cancels the reconnect and turn-sound invokes.
 */
using System.Collections;
using System.Collections.Generic;
using GaltaRio.TexasHoldem.UI;
using UnityEngine;
using GaltaRio.PokerParty;
using GaltaRio.ToolBox.PokerUtils;
using GaltaRio.ToolBox.CardUtils;
using Photon.PokerParty.Data;
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.Services;
using GaltaRio.TexasHoldem.Localization;
using GaltaRio.ToolBox;

namespace GaltaRio.TexasHoldem
{
    public class StateQuickPlay : StateTHBase
    {
        /// <summary>
        /// Call amount the local player faced when the preselected Call button was pressed,
        /// captured by the callback set in Init. onPlayerTurn auto-calls only when the current call
        /// amount still equals this value.
        /// </summary>
        public long PreSelectedCallAmount { get; set; }
        #region Variables

        /// <summary>
        /// Upper bound on table-list refetches after a Hold'em join fails because the table is
        /// missing or full. It is compared against the static counter below, which OnEnter resets
        /// to 0 and each refetch increments.
        /// </summary>
        private const int HOLDEM_CONNECTION_RETRY_ATTEMPT = 5;
        /// <summary>
        /// Static, so every instance of this state shares the count. With the limit of 5, a sixth
        /// consecutive missing or full result skips the refetch and falls through to ExitToLobby
        /// and the error dialog.
        /// </summary>
        private static int m_CurrentHoldemRetryAttempt = 0;
        [SerializeField]
        private TableLoadingScreen m_TableLoadingScreen; //Shows the loading screen when joining a session and removes it when on the table.
        /// <summary>
        /// Source of the buy-in amount and table options for tournament and Hold'em, and for quick
        /// play when buy-in-at-max is off. It is read again in onGameListRetrievalAttempt and when
        /// filling the tournament table info.
        /// </summary>
        [SerializeField]
        private BuyInScreen m_BuyInScreen;
        
        private IInGameUI _InGameUI; //It's the main UI.
        private IIAPUI _IAPUI;
        /// <summary>
        /// Set by DisconnectFromGame and cleared in OnEnter. While it is true, ShowErrorDialog
        /// shows no network-error dialog for CONNECTION_ERROR.
        /// </summary>
        private bool m_bUserRequestedExitToLobby;

        /// <summary>
        /// Becomes true when onGameConnectionAborted starts the retry loop.
        /// ReconnectOnConnectionError schedules delayed retries only while it is true, and a
        /// successful connection clears it together with the attempt counter.
        /// </summary>
        private bool m_ConnectionError = false;
        private int m_ConnectionErrRetryAttempt = 0;

        /// <summary>
        /// Parameters for rejoining after a dropped connection. The quick-play branch of OnEnter
        /// fills the matchmaking values, and each successful connection overwrites the buy-in
        /// amount, auto-buy-in flag and table ID from the client. ReconnectToCurrentTable uses them
        /// either to rejoin that table or to start a new quick-play match.
        /// </summary>
        private long m_BuyInAmountToReconnect = 0;
        private bool m_AutoBuyInToReconnect = false;
        private byte m_iPlayerCountToReconnect;
        private long m_MinBuyInToReconnect;
        private long m_MaxBuyInToReconnect;
        private int m_SmallBlindToReconnect;
        private int m_BigBlindToReconnect;
        /// <summary>
        /// Empty until a connection succeeds. ReconnectOnConnectionError returns false while it is
        /// empty, so such a failure goes straight to the lobby.
        /// </summary>
        private string m_TableIDToReconnect = string.Empty;
        private TimerType m_SelectedGameSpeedToReconnect = TimerType.Normal;

        /// <summary>
        /// Please-wait box opened by DisconnectFromGame; ExitToLobby disposes it when it is not
        /// null.
        /// </summary>
        internal IMessageBoxUI _MessageBoxPlzWait;
        /// <summary>
        /// A value of -1 means there is no fixed amount. onPlayerTurn resets it on each local turn
        /// and sets it to the maximum raise when the minimum raise is 0. The RaiseAllIn action then
        /// sends this value instead of the whole stack.
        /// </summary>
        private long FixedRaise = -1;
        /// <summary>
        /// User-data keys requested for each friend in ExecuteShowInviteButtonPressed; the callback
        /// copies notif_id and avatar into the invite entry when present.
        /// </summary>
        readonly List<string> FRIEND_ENTRY_DATA_LIST = new List<string>
        {
            "notif_id",
            "nickname",
            "avatar"           
        };

        /// <summary>
        /// Read-only keys requested in the same profile call; both values are copied into the
        /// invite entry when present.
        /// </summary>
        readonly List<string> FRIEND_ENTRY_READONLY_DATA_LIST = new List<string>
        {
            "table_name",
            "table_props"
        };

        /// <summary>
        /// Set by ExitToLobby and cleared in OnEnter. While it is true, scheduled reconnects return
        /// early and aborted-connection callbacks skip the retry logic.
        /// </summary>
        private bool m_ExitingToLobby = false;
        /// <summary>
        /// Last status from a connection attempt or abort. ReconnectOnConnectionError and
        /// ReconnectToCurrentTable use it to tell table-missing or table-full cases apart from
        /// plain connection errors.
        /// </summary>
        private PhotonClientStatusCode _lastPhotonConnectionStatusCode;

        #endregion

        /// <summary>
        /// Seated players keyed by PhotonPlayer UID. GetPokerPlayerByPhotonPlayer creates entries
        /// on first use; they are removed when a player leaves or is absent from a status update,
        /// and the whole cache is cleared in OnEnter.
        /// </summary>
        Dictionary<string, PokerPlayer> m_gamePlayers = new Dictionary<string, PokerPlayer>();

        /// <summary>
        /// Raise amounts for the raise selector, rebuilt by ListOutRaiseValues on each local turn
        /// that offers the selector; the UI's SelectedRaiseIndex indexes into this list.
        /// </summary>
        List<long> m_lstRaiseValues = new List<long>();

        /// <summary>
        /// Non-winning players who reached showdown in the last hand, sorted in onTableVictory. Its
        /// count decides whether ShowVictory compares the winner against m_BestLooserHand.
        /// </summary>
        List<PokerPlayer> m_lstLooserPlayers = new List<PokerPlayer>();

        /// <summary>
        /// Preset chat lines for the current language, set by setupChatScreen; a preset's ID is its
        /// index into ChatTexts.
        /// </summary>
        ChatPresets m_chatPresets;
        /// <summary>
        /// Resolves the UI implementors and registers the button, action-button and slot callbacks
        /// that route player input into this state. The preselect-call callback snapshots the local
        /// call amount so a later turn can check it is unchanged. The raise selector's text lookup
        /// reads from m_lstRaiseValues.
        /// </summary>
        protected override void Init()
        {
            base.Init();

           
            _InGameUI = UIManager.GetImplementor<IInGameUI>();
            _IAPUI = UIManager.GetImplementor<IIAPUI>();

            _InGameUI.SetCallback_OnButtonPressed(OnButtonPressed);
            _InGameUI.SetCallback_OnActionButtonPressed(OnActionButtonPressed);
            _InGameUI.SetCallback_OnSlotPressed(OnSlotPressed);

            _InGameUI.OnPreselectedCallActionCallback = delegate ()
            {
                PreSelectedCallAmount = _client.LocalPhotonPlayer.CallAmount;
            };

            _InGameUI.GetSelectionTextByIndex = GetSelectionTextByIndex;
        }

        /// <summary>
        /// Resets the table UI and per-session flags and sets the loading screen's city info. It
        /// then builds connection parameters in two steps: the first switch picks speed, seat
        /// count, table entry and buy-in for the mode, and the second calls the client method for
        /// that mode. The result arrives later through onGameConnectionAttempt.
        /// </summary>
        protected override void OnEnter()
        {
            // Cleared before ClearTable runs, so ClearTable here only resets table cards and the
            // pot. Per-player visuals are reset by ResetPlayerUI across every slot.
            m_gamePlayers.Clear();
            THGame.GotInToTheGameCount++;
            // Registers this state as the client's listener so the overridden on* callbacks
            // receive events; OnExit sets it back to null.
            _client.m_listener = this;

            TournamentVictory = false;
            _InGameUI.InvitePanel.SetVisible(false);
            _InGameUI.ProfilePanel.SetVisible(false);
            _InGameUI.TableInfo.SetVisible(false);
            _InGameUI.ShowChatScreen(false);
            _InGameUI.ClearChatEntries();

            ClearTable();
            ResetPlayerUI();

            m_bUserRequestedExitToLobby = false;
            m_bLocalPlayerKicked = false;

            m_TableLoadingScreen.Show();
            // Hold'em shows the selected table's city. Other modes show the mode's name and the
            // last unlocked city's image when one exists; otherwise the previous image is kept.
            if (THGame.Instance.GameMode == THGame.GameModes.Holdem)
            {
                m_TableLoadingScreen.CityName = Game.GetCityName(Game.SelectedHoldemTableInfo.CityID);
                m_TableLoadingScreen.CityImageURL = Game.GetCityImageURL(Game.SelectedHoldemTableInfo.CityID);
            }
            else
            {
                m_TableLoadingScreen.CityName = getGameModeString(THGame.Instance.GameMode);
                string l_strLastUnlockedCityImgURL = Game.GetLastUnlockedCityImageURL();
                if(!string.IsNullOrEmpty(l_strLastUnlockedCityImgURL))
                {
                    m_TableLoadingScreen.CityImageURL = l_strLastUnlockedCityImgURL;
                }
            }

            //Connect to game, show error if failed.
            m_CurrentHoldemRetryAttempt = 0;
            m_ConnectionErrRetryAttempt = 0;
            m_ConnectionError = false;
            ExitingToLobby = false;
            // Cancels any retry scheduled in an earlier session so it cannot fire into the new
            // connection.
            CancelInvoke("ReconnectToCurrentTable");

            THGame.GameModes l_eGameMode = THGame.Instance.GameMode;
            // Defaults for modes the first switch does not cover, such as VIP: five seats, normal
            // speed, an empty table entry, buy-in 0 and no auto-rebuy.
            byte l_iPlayerCount = 5;
            TimerType l_eGameSpeed = TimerType.Normal;
            THGame.TableEntry l_Entry = new THGame.TableEntry();
            long l_lBuyInAmount = 0;
            bool l_bBuyInAtMax = false;
            bool l_bAutoBuyBuyIn = false;
            
            switch (l_eGameMode)
            {
                case THGame.GameModes.QuickPlay:
                 {
                        l_eGameSpeed = Game.GetTableOptionsGameSpeed(l_eGameMode);
                        l_iPlayerCount = (byte)Game.GetTableOptionsPlayerCount(l_eGameMode);
                        l_Entry = Game.GetTableOptionsSelectedTable(l_eGameMode);
                        l_lBuyInAmount = l_Entry.MinBuyIn;
                        l_bBuyInAtMax = Game.GetTableOptionsBuyInAtMax(l_eGameMode);
                        l_bAutoBuyBuyIn = Game.GetTableOptionsAutoRebuy(l_eGameMode);

                        // With buy-in-at-max on, the buy-in is the table maximum capped by the
                        // player's chips: 3,000 chips with MaxBuyIn 5,000 gives 3,000, and 8,000
                        // chips gives 5,000. Otherwise the value chosen on the buy-in screen is
                        // used. Either way, the min buy-in assigned above is overwritten.
                        if(l_bBuyInAtMax)
                        {
                            if (AccountManager.Instance.PlayerChips < l_Entry.MaxBuyIn)
                            {
                                l_lBuyInAmount = AccountManager.Instance.PlayerChips;
                            }
                            else
                            {
                                l_lBuyInAmount = l_Entry.MaxBuyIn;
                            }
                        }  
                        else
                        {
                            l_lBuyInAmount = m_BuyInScreen.BuyInSelectedValue;
                        }
                        // Stored so ReconnectToCurrentTable can start a fresh quick-play match
                        // with the same settings if the table is gone or full.
                        m_SelectedGameSpeedToReconnect = l_eGameSpeed;
                        m_iPlayerCountToReconnect = l_iPlayerCount;
                        m_MinBuyInToReconnect = l_Entry.MinBuyIn;
                        m_MaxBuyInToReconnect = l_Entry.MaxBuyIn;
                        m_BuyInAmountToReconnect = l_lBuyInAmount;
                        m_AutoBuyInToReconnect = l_bAutoBuyBuyIn;
                        m_SmallBlindToReconnect = (int)l_Entry.SmallBlind;
                        m_BigBlindToReconnect = (int)l_Entry.BigBlind;
   
                        break;
                    }
                case THGame.GameModes.Tournament:
                    {
                        l_Entry = m_BuyInScreen.GetSelectedTableForTournament();
                        l_eGameSpeed = Game.ConvertTableOptionsGameSpeed(m_BuyInScreen.TableOptionsGameSpeed);
                       
                        l_iPlayerCount = (byte)m_BuyInScreen.TableOptionsPlayerCount;

                        // Tournament speed and seat count come from the buy-in screen and are
                        // saved back into the mode's table options.
                        Game.TableData[l_eGameMode].eGameSpeed = m_BuyInScreen.TableOptionsGameSpeed;
                        Game.TableData[l_eGameMode].PlayerCount = l_iPlayerCount;
                        Game.SaveTableOptionsData(l_eGameMode);

                        l_lBuyInAmount = m_BuyInScreen.BuyInSelectedValue;

                        // For Facebook accounts, the invite panel opens right away and friend
                        // loading starts.
                        if (AccountManager.Instance.AccountType == PlayFabManager.AccountType.FACEBOOK)
                        {
                            ExecuteShowInviteButtonPressed();
                            _InGameUI.InvitePanel.SetVisible(true);
                        }
                  
                        break;
                    }
                case THGame.GameModes.Holdem:
                    {
                        // Hold'em takes speed and seat count from the selected table, and the
                        // buy-in amount and auto-rebuy flag from the buy-in screen.
                        IHoldemTableInfo l_HoldemTableInfo = Game.SelectedHoldemTableInfo;
                        l_eGameSpeed = l_HoldemTableInfo.GameSpeed;
                        l_iPlayerCount = (byte)l_HoldemTableInfo.SlotSize;

                        l_lBuyInAmount = m_BuyInScreen.BuyInSelectedValue;
                        l_bAutoBuyBuyIn = m_BuyInScreen.TableOptionsAutoRebuyToggle;

                        l_bBuyInAtMax = m_BuyInScreen.TableOptionsBuyInAtMaxToggle;
                        break;
                    }
                default:
                    break;
            }

            string l_strServerIP = AccountManager.Instance.ServerIP;
            string l_strSessionTicket = AccountManager.Instance.Sessionticket;
            string l_strPlayFabID = AccountManager.Instance.PlayfabID;
            switch (Game.GameMode)
            {
                case THGame.GameModes.VIP:
                    {
                        // A VIP entry with a table ID but no VIP code joins that existing table,
                        // using Game.TableMaxBuyIn as the buy-in. Otherwise a private table named
                        // "VIP_" plus the player's PlayFab ID is created under the VIP code, with
                        // the defaults or values chosen above.
                        if(string.IsNullOrEmpty(THGame.Instance.GameVipCode)
                            && !string.IsNullOrEmpty(THGame.Instance.TableIDToJoin))
                        {
                            _client.connectToNamedTable(l_strServerIP, l_strPlayFabID, l_strSessionTicket
                                , Game.TableMaxBuyIn
                                , false, Game.TableIDToJoin, string.Empty);
                        }
                        else
                        {
                            _client.createPrivateTable(l_strServerIP,
                            l_strPlayFabID,
                            l_strSessionTicket,
                            "VIP_" + l_strPlayFabID, l_strPlayFabID, THGame.Instance.GameVipCode, 
                            l_eGameSpeed,
                            l_iPlayerCount,
                            0, /* not used*/
                            l_Entry.MinBuyIn,
                            l_Entry.MaxBuyIn,
                            l_lBuyInAmount,
                            (int)l_Entry.SmallBlind, (int)l_Entry.BigBlind);
                        }
                    }
                    break;
                case THGame.GameModes.Tournament:
                    {
                        _client.connectToGameTournament(l_strServerIP,
                            l_strPlayFabID,
                            l_strSessionTicket,
                            l_eGameSpeed,
                            l_iPlayerCount,
                            0,/* not used */
                            l_Entry.MaxBuyIn,
                            l_Entry.MaxBuyIn,
                            l_lBuyInAmount,
                            0/* not used */,
                            0/* not used */);
                        break;
                    }
                case THGame.GameModes.Holdem:
                    {
                        // Joins the table whose ID was chosen in the lobby; a missing or full
                        // table triggers the table-list refetch in onGameConnectionAttempt.
                        _client.connectToNamedTable(l_strServerIP, l_strPlayFabID, l_strSessionTicket, l_lBuyInAmount, l_bAutoBuyBuyIn, Game.TableIDToJoin, string.Empty);
                        break;
                    }
                // Quick play and any other mode not listed go to matchmaking with the selected
                // entry's blinds and buy-in range.
                default:
                    {
                        _client.connectToGameQuickPlay(l_strServerIP,
                            l_strPlayFabID,
                            l_strSessionTicket,
                            l_eGameSpeed,
                            l_iPlayerCount,
                            0,/* not used */
                            l_Entry.MinBuyIn,
                            l_Entry.MaxBuyIn,
                            l_lBuyInAmount,
                            l_bAutoBuyBuyIn,
                            (int)l_Entry.SmallBlind, (int)l_Entry.BigBlind);
                        break;
                    }
            }
        }

        /// <summary>
        /// Sends the chosen action to the client and hides the action buttons so the player cannot
        /// act twice before the server replies. onPlayerTurn also calls this method to carry out
        /// preselected actions.
        /// </summary>
        void OnActionButtonPressed(EInGameUIActionButtons a_eAction)
        {
            switch (a_eAction)
            {
                case EInGameUIActionButtons.Check:
                    {
                        _client.actionCheck();
                        HideActionButtons();
                        break;
                    }
                case EInGameUIActionButtons.Fold:
                    {
                        _client.actionFold();
                        HideActionButtons();
                        break;
                    }
                case EInGameUIActionButtons.Call:
                    {
                        _client.actionCall();
                        HideActionButtons();
                        break;
                    }
                case EInGameUIActionButtons.Raise:
                    {
                        // The index comes from the raise selector and is valid only after
                        // ListOutRaiseValues has filled the list on this turn.
                        long l_lRaiseAmount = m_lstRaiseValues[_InGameUI.SelectedRaiseIndex];
                        _client.actionRaise(l_lRaiseAmount);
                        HideActionButtons();
                        break;
                    }
                case EInGameUIActionButtons.AllIn:
                    {
                        // All-in is sent as a raise of the local player's whole chip count.
                        long l_lAmount = _client.LocalPhotonPlayer.Chips;
                        _client.actionRaise(l_lAmount);
                        HideActionButtons();
                        break;
                    }
                case EInGameUIActionButtons.RaiseAllIn:
                    {
                        // When onPlayerTurn set a fixed raise, the button raises exactly that
                        // amount; otherwise FixedRaise is -1 and the whole stack is raised.
                        long l_lRaiseAmount = FixedRaise != -1 ? FixedRaise : _client.LocalPhotonPlayer.Chips;
                        _client.actionRaise(l_lRaiseAmount);
                        HideActionButtons();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Looks for the seated player shown in the pressed slot by comparing UI player references.
        /// A match fills the profile panel: stale hand and ID fields are cleared before the profile
        /// fetch, and level, name and avatar come from the session data. An empty slot opens the
        /// invite screen, which only Facebook accounts see.
        /// </summary>
        void OnSlotPressed(IUISlot a_Slot)
        {
            bool l_bIsEmptySlot = true;
            foreach (var l_kvp in m_gamePlayers)
            {
                if(l_kvp.Value.UIPlayer == a_Slot.Player)
                {
                    _InGameUI.ProfilePanel.PlayerBestHandText = string.Empty;
                    _InGameUI.ProfilePanel.PlayerBestHandCards = null;
                    _InGameUI.ProfilePanel.PlayerIDText = string.Empty;

                    THGame.FetchProfile(l_kvp.Value.PhotonPlayerUID, _InGameUI.ProfilePanel);

                    PhotonPlayer l_Player = l_kvp.Value.PhotonPlayer;
                    _InGameUI.ProfilePanel.PlayerLevelText = l_Player.Level.ToString();
                    // This is XPCurrent / XPNextLevel written as a reciprocal: 250 of 1,000 XP
                    // gives 1 / 4 = 0.25. With XPCurrent 0 and a positive XPNextLevel, the float
                    // division yields infinity and the slider gets 0.
                    _InGameUI.ProfilePanel.PlayerLevelSlider = 1f / ((float)l_Player.XPNextLevel / (float)l_Player.XPCurrent);
                    _InGameUI.ProfilePanel.PlayerNameText = a_Slot.Player.DisplayName;
                    _InGameUI.ProfilePanel.PlayerAvatarURL = a_Slot.Player.ProfilePictureURL;
                    l_bIsEmptySlot = false;
                    break;
                }
            }

            if(l_bIsEmptySlot)
            {
                ShowInviteScreen();
            }
        }

        /// <summary>
        /// Greys out every action button but leaves them visible, unlike HideActionButtons. Both
        /// restore the short placeholder labels and the localized all-in title, so the next turn
        /// starts from the same labels.
        /// </summary>
        private void DisableActionButtons()
        {
            _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.Fold, false);
            _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.Call, false);
            _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.Raise, false);
            _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.AllIn, false);
            _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.RaiseAllIn, false);
            _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.Check, false);

            _InGameUI.CallButtonText = "C";
            _InGameUI.AllInButtonText = "A";
            _InGameUI.RaiseAllInButtonText = "R";
            _InGameUI.RaiseAllInButtonTitle = LocalizationBase<string, TextData>.Get("allin");
        }

        /// <summary>
        /// Hides all six action buttons and restores their labels. It is called after a local
        /// action, when the table is shown, and when the local player can no longer act.
        /// </summary>
        private void HideActionButtons()
        {
            _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Fold, false);
            _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Call, false);
            _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Raise, false);
            _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.AllIn, false);
            _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.RaiseAllIn, false);
            _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Check, false);


            _InGameUI.CallButtonText = "C";
            _InGameUI.AllInButtonText = "A";
            _InGameUI.RaiseAllInButtonText = "R";
            _InGameUI.RaiseAllInButtonTitle = LocalizationBase<string, TextData>.Get("allin");
        }

        /// <summary>
        /// Shows only the preselected-fold button.
        /// </summary>
        private void EnablePreselectionButtons()
        {
            _InGameUI.ShowPreselectButtons(new[] { EPreSelectUIActions.PreSelectFold });
        }

        /// <summary>
        /// Shows a please-wait box and asks the client to leave the table. The flag is set first so
        /// a CONNECTION_ERROR dialog is suppressed, and ExitToLobby later disposes the box.
        /// </summary>
        public void DisconnectFromGame()
        {
            _MessageBoxPlzWait = MessageBox.Show(string.Empty, "msg_plz_wait", string.Empty);
            m_bUserRequestedExitToLobby = true;
            _client.disconnectFromTable();
        }

        /// <summary>
        /// Routes the in-game toolbar buttons. Chat and Social do nothing here, and Tip sends the
        /// small blind as the tip. TableInfo shows the waiting message only while the local player
        /// is in the Waiting state.
        /// </summary>
        void OnButtonPressed(EInGameUIButtons obj)
        {
            switch (obj)
            {
                case EInGameUIButtons.None:
                    break;
                case EInGameUIButtons.Back:
                    DisconnectFromGame();
                    break;
                case EInGameUIButtons.ShowInvite:
                    {
                        ShowInviteScreen();
                        break;
                    }
                case EInGameUIButtons.Invite:
                    {
                        ExecuteInviteButtonPressed();
                        break;
                    }
                case EInGameUIButtons.BuyChips:
                    {
                        // Guests get an offer screen with digit-grouped referral and video reward
                        // amounts, links to the referral screen and the free-chip prompt, and
                        // their chip total. Other accounts just open the store UI as already
                        // configured.
                        if (AccountManager.Instance.AccountType == PlayFabManager.AccountType.GUEST)
                        {
                            _IAPUI.ShowInviteButtton = true;
                            _IAPUI.InviteText = string.Format(LocalizationBase<string, TextData>.Get("iap_invite_msg"), Misc.DigitGroup3(THGame.Instance.GameConfig.ReferralBonusAmount.ToString()));
                            _IAPUI.WatchVideoText = string.Format(LocalizationBase<string, TextData>.Get("iap_video_msg"), Misc.DigitGroup3(AdColonyManager.Instance.getV4VCRewardAmount().ToString()));
                            _IAPUI.SetOnInviteClickCallback(() => {
                                StateMainMenu l_StateMainMenu = THGame.Instance.GetRegisteredState<StateMainMenu>();
                                l_StateMainMenu.OnClickShowReferralScreen();
                            });
                            _IAPUI.SetOnWatchVideoClickCallback(()=> {
                                MessageBoxPresets.ShowGetFreeChipMessageIfAvilable();
                            });

                            _IAPUI.PlayerCoinsText = LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(AccountManager.Instance.PlayerChips);
                            _IAPUI.Show();
                        }
                        else
                        {
                            _IAPUI.Show();
                        }
                        break;
                    }
                case EInGameUIButtons.Chat:
                    {
                        break;
                    }
                case EInGameUIButtons.Social:
                    {
                        break;
                    }
                case EInGameUIButtons.Tip:
                    _client.actionTip(_client.m_gameBlindSmall);
                    break;
                case EInGameUIButtons.TableInfo:
                    SetTableInfoScreenMessage(_client.LocalPhotonPlayer.State == PlayerState.Waiting);
                    break;
                default:
                    break;
            }
        }

        private bool ExitingToLobby { get { return m_ExitingToLobby; } set { m_ExitingToLobby = value; } }
        /// <summary>
        /// Leaves the table view. It marks the exit so pending reconnects stop, closes the
        /// please-wait and waiting screens, cancels the reconnect timer and the turn-end sound, and
        /// hides the loading screen. Control then passes to THGame; callers that report an error
        /// call ShowErrorDialog after it.
        /// </summary>
        void ExitToLobby()
        {
            ExitingToLobby = true;
            if (_MessageBoxPlzWait != null)
            {
                _MessageBoxPlzWait.Dispose();
            }

            WaitingScreen.Instance.Hide();
            CancelInvoke("ReconnectToCurrentTable");
            m_TableLoadingScreen.Hide();
            StopPlayTurnTimerEndSound();
            THGame.Instance.OnExitToLobby();
        }        

        /// <summary>
        /// Preset IDs are the indices assigned in LoadchatPresets, so parsing the ID gives the
        /// position in ChatTexts.
        /// </summary>
        void OnSendChatPresetPressed(string ID)
        {
            SoundManager.Instance.Play("click");
            int l_iID = int.Parse(ID);
            string l_strText = m_chatPresets.ChatTexts[l_iID];
            _client.actionChat(l_strText);
            _InGameUI.ShowChatScreen(false);
        }

        /// <summary>
        /// Null or empty text is ignored and the chat screen stays open.
        /// </summary>
        void OnSendChatCustomPressed(string strText)
        {
            if (string.IsNullOrEmpty(strText))
            {
                return;
            }
            _client.actionChat(strText);
            _InGameUI.ShowChatScreen(false);
        }
        bool IsChatScreenSetup { get; set; }
        /// <summary>
        /// Runs once per instance: the flag is set before anything else, so later calls from
        /// ShowInGame return at once. The send callbacks are always wired. Preset buttons are added
        /// only when the account's preset JSON parses to a non-null result containing an entry
        /// whose LanguageName matches the current language.
        /// </summary>
        internal void setupChatScreen()
        {
            if (IsChatScreenSetup)
            {
                return;
            }
            IsChatScreenSetup = true;
            _InGameUI.ChatButtonCallback = OnSendChatPresetPressed;
            _InGameUI.ChatCustomSendButtonCallback = OnSendChatCustomPressed;
            ChatData l_UserChatPresets = JsonUtility.FromJson<ChatData>(AccountManager.Instance.ChatPresetsJson);
            if (l_UserChatPresets != null)
            {
                ChatPresets l_chatPresets = System.Array.Find(l_UserChatPresets.ChatPresetArray, delegate (ChatPresets a_chatPresets) { return a_chatPresets.LanguageName == LocalizationBase<string, TextData>.CurrentLanguageName; });
                if (l_chatPresets != null)
                {
                    m_chatPresets = l_chatPresets;
                    LoadchatPresets();
                }
            }
        }

        /// <summary>
        /// Turns each preset line into a chat entry whose ID is its index as a string, so three
        /// lines get IDs "0", "1" and "2", and adds them to the UI as buttons.
        /// </summary>
        private void LoadchatPresets()
        {
            int l_iEntryCount = m_chatPresets.ChatTexts.Length;
            ChatEntry[] l_ChatPresetEntries = new ChatEntry[l_iEntryCount];
            for (int i = 0; i < m_chatPresets.ChatTexts.Length; i++)
            {
                string l_strID = i.ToString();
                string l_strText = m_chatPresets.ChatTexts[i];
                l_ChatPresetEntries[i] = new ChatEntry(l_strID, l_strText);
            }

            _InGameUI.AddChatButtons(false, l_ChatPresetEntries);
        }

        /// <summary>
        /// Fills the invite panel with the player's Facebook friends who are not seated at this
        /// table. Each remaining friend triggers a separate profile request, and its callback adds
        /// the friend with the notification ID, avatar and table fields found in user and read-only
        /// data. Missing fields fall back to empty strings, and the nickname is the Facebook full
        /// name. The no-friends message appears when the friend list is null, empty or holds only
        /// players already at the table.
        /// </summary>
        void ExecuteShowInviteButtonPressed()
        {
            _InGameUI.InvitePanel.clearAvatarEntries();
            bool bShowNoFriendsAvailable = true;
            AccountManager.Instance.FBGetFriends(delegate (List<PlayFab.ClientModels.FriendInfo> a_data)
            {
                if (a_data != null)
                {
                    foreach (PlayFab.ClientModels.FriendInfo el in a_data)
                    {
                        if (isPlayerPlayingOnCurrentTable(el.FriendPlayFabId))
                        {
                        }
                        else
                        {
                            // Cleared before the per-friend profile request, so a friend counts as
                            // available even if that request later fails.
                            bShowNoFriendsAvailable = false;
                            string l_strFacebookFullName = el.FacebookInfo.FullName;
                            PlayFabManager.GetUserCombinedInfoByPlayfabID(el.FriendPlayFabId, delegate (PlayFab.ClientModels.GetUserCombinedInfoResult result, PlayFab.PlayFabError error)
                            {
                                // A failed or empty lookup adds no entry for that friend.
                                if (error == null && result != null)
                                {
                                    string l_strDataNotifID = string.Empty;
                                    string l_strDataNickName = l_strFacebookFullName;
                                    string l_strDataTexasHoldemAvatar = string.Empty;
                                    string l_strReadOnlyDataTableName = string.Empty;
                                    string l_strReadOnlyDataTableProperties = string.Empty;
                                    PlayFab.ClientModels.UserDataRecord l_Data;
                                    if (result.Data.TryGetValue("notif_id", out l_Data))
                                    {
                                        l_strDataNotifID = l_Data.Value;
                                    }
                                    if (result.Data.TryGetValue("avatar", out l_Data))
                                    {
                                        l_strDataTexasHoldemAvatar = l_Data.Value;
                                    }
                                    if (result.ReadOnlyData.TryGetValue("table_name", out l_Data))
                                    {
                                        l_strReadOnlyDataTableName = l_Data.Value;
                                    }
                                    if (result.ReadOnlyData.TryGetValue("table_props", out l_Data))
                                    {
                                        l_strReadOnlyDataTableProperties = l_Data.Value;
                                    }

                                    _InGameUI.InvitePanel.addFriend(result.PlayFabId, l_strDataNotifID, l_strDataNickName, l_strDataTexasHoldemAvatar, l_strReadOnlyDataTableName, l_strReadOnlyDataTableProperties);
                                }
                            }, PlayFabManager.UserCombinedInfoFlags.UserData | PlayFabManager.UserCombinedInfoFlags.ReadOnlyUserData, FRIEND_ENTRY_DATA_LIST, FRIEND_ENTRY_READONLY_DATA_LIST);
          
                        }
                    }

                }
                if (bShowNoFriendsAvailable)
                {
                    _InGameUI.InvitePanel.showNoFriends();
                }
            }, false);
        }

        /// <summary>
        /// Sends a join-table invite to every friend selected in the invite panel.
        /// </summary>
        void ExecuteInviteButtonPressed()
        {
            List<PushNotificationManager.InviteList> l_lstSelectedFriends = _InGameUI.InvitePanel.getSelectedFriend();
            PushNotificationManager.Instance.SendJoinTableInvite(l_lstSelectedFriends.ToArray());
        }

        /// <summary>
        /// Only Facebook accounts get the friend list and the invite panel; for other accounts the
        /// call has no effect.
        /// </summary>
        void ShowInviteScreen()
        {
            if (AccountManager.Instance.AccountType == PlayFabManager.AccountType.FACEBOOK)
            {
                ExecuteShowInviteButtonPressed();
                _InGameUI.InvitePanel.SetVisible(true);
            }
        }

        /// <summary>
        /// Switches from the loading screen to the table and shows the in-game UI exclusively. It
        /// clears table cards and action buttons, enables Social only for Facebook accounts, shows
        /// the account level and sets up chat once. It also keeps the device screen awake until
        /// OnExit restores the system setting.
        /// </summary>
        private void ShowInGame()
        {
            m_TableLoadingScreen.Hide();
            _InGameUI.ShowExclusive();
            _InGameUI.Table.HideTableCards();
            HideActionButtons();
            _InGameUI.SetButtonEnability(EInGameUIButtons.Social, AccountManager.Instance.AccountType == PlayFabManager.AccountType.FACEBOOK);

            _InGameUI.PlayerLevelText = string.Format(LocalizationBase<string, TextData>.Get("ingamelevelformat"), AccountManager.Instance.PlayerLevel);
            _InGameUI.PlayerLevelSlider = AccountManager.Instance.PlayerLevelUpFraction;
            setupChatScreen();
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        /// <summary>
        /// Stops the repeating turn sound, hides the UI, detaches from client callbacks and gives
        /// screen sleep back to the system.
        /// </summary>
        protected override void OnExit()
        {
            StopPlayTurnTimerEndSound();
            _InGameUI.Hide();
            _client.m_listener = null;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        /// <summary>
        /// Binds each listed player with a UID to a UI slot and shows them; players with a null UID
        /// are skipped.
        /// </summary>
        void SpawnTablePlayers()
        {
            List<PhotonPlayer> lstPlayers = _client.PlayerList;
            foreach (var l_Player in lstPlayers)
            {
                if (l_Player.UID != null)
                {
                    SpawnTablePlayer(l_Player);
                }
            }
        }

        /// <summary>
        /// Gets or creates the cached player, pushes all of its data to its slot and marks the slot
        /// as occupied.
        /// </summary>
        void SpawnTablePlayer(PhotonPlayer a_player)
        {
            var player = GetPokerPlayerByPhotonPlayer(a_player);

            player.UpdateAllUIData();
            player.UIPlayer.Slot.ShowingPlayer = true;
        }

        /// <summary>
        /// Frees the slot and drops the cache entry; unknown UIDs are ignored.
        /// </summary>
        void DespawnTablePlayer(PhotonPlayer aPlayer)
        {
            if (m_gamePlayers.ContainsKey(aPlayer.UID))
            {
                var player = m_gamePlayers[aPlayer.UID];
                player.UIPlayer.Slot.ShowingPlayer = false;
                m_gamePlayers.Remove(aPlayer.UID);
            }
        }

        /// <summary>
        /// Returns the cached wrapper for a player, creating it on first use. Null players and null
        /// or empty UIDs are logged and return null. A new wrapper stores the UID and is bound to
        /// the UI slot found by rotating the player's game seat around the local player's seat.
        /// </summary>
        public PokerPlayer GetPokerPlayerByPhotonPlayer(PhotonPlayer a_player)
        {
            if (a_player == null)
            {
                Debug.LogErrorFormat("===> GetPokerPlayerByPhotonPlayer: Player cannot be null!");
                return null;
            }

            if (string.IsNullOrEmpty(a_player.UID))
            {
                Debug.LogErrorFormat("===> GetPokerPlayerByPhotonPlayer: Player UID cannot be empty!");
                return null;
            }

            if (m_gamePlayers.ContainsKey(a_player.UID))
            {
                return m_gamePlayers[a_player.UID];
            }

            // All wrappers share this static client reference, and the first wrapper created here
            // sets it.
            if (PokerPlayer.PhotonClient == null)
                PokerPlayer.PhotonClient = _client;

            PokerPlayer l_Player = new PokerPlayer();

            l_Player.PhotonPlayerUID = a_player.UID;
            int iUISlotIndex = GetUISlotIndexByGameSlotIndex(a_player.Slot);
            l_Player.UIPlayer = _InGameUI.Table.GetSlotByIndex(iUISlotIndex).Player;            
            m_gamePlayers.Add(a_player.UID, l_Player);
            return l_Player;
        }

        /// <summary>
        /// Maps a 1-based game seat to a 0-based UI slot so the local player sits at UI index 0 and
        /// the others follow in seat order, wrapping around. Example with a slot count whose
        /// integer value is 5 and the local player in seat 4: seat 2 gives 1 - 3 = -2, so 5 - 2 =
        /// 3, and seat 5 gives 4 - 3 = 1. It relies on LocalPhotonPlayer.Slot already being set.
        /// </summary>
        public int GetUISlotIndexByGameSlotIndex(int a_iGameSlotIndex)
        {
            a_iGameSlotIndex--;
            int l_iMySlotIndex = _client.LocalPhotonPlayer.Slot - 1;

            int l_iDiff = a_iGameSlotIndex - l_iMySlotIndex;
            int l_iUISlotIndex;
            if(l_iDiff<0)
            {
                l_iUISlotIndex = (int)_InGameUI.Table.TableSlotCount + l_iDiff;
            }
            else
            {
                l_iUISlotIndex = l_iDiff;
            }
            return l_iUISlotIndex;
        }

        /// <summary>
        /// Handles the result of each connect call. On OK it shows the table, saves reconnect data,
        /// resets the retry state, configures slot count, name and table info, and spawns players
        /// one frame later. On failure, Hold'em may refetch the table list or retry and quick play
        /// may retry. Anything else goes to the lobby with an error dialog.
        /// </summary>
        protected override void onGameConnectionAttempt(PhotonClientStatusCode aCode)
        {
            // Saved before branching, so the retry logic below and later reconnects see the latest
            // status.
            _lastPhotonConnectionStatusCode = aCode;
            if (aCode == PhotonClientStatusCode.OK)
            {
                WaitingScreen.Instance.Hide();
                ShowInGame();


                // In tournaments, when auto dialogs are enabled and the local player is still
                // waiting, the free-chip offer is shown.
                if (THGame.Instance.GameMode == THGame.GameModes.Tournament)
                {
                    if(THGame.Instance.GameConfig.EnableV4VCAutoDialogs)
                    {
                        if (_client.LocalPhotonPlayer.State == PlayerState.Waiting)
                        {
                            //Offer free chips if available
                            MessageBoxPresets.ShowGetFreeChipMessageIfAvilable(true);
                        }
                    }
                }



                m_ConnectionErrRetryAttempt = 0;
                m_ConnectionError = false;
                // The room name becomes the reconnect target, so later drops rejoin this exact
                // table.
                m_TableIDToReconnect = _client.CurrentRoom.Name;
                m_BuyInAmountToReconnect = _client.m_buyInAmount;
                m_AutoBuyInToReconnect = _client.m_autoBuyIn;

                CancelInvoke("ReconnectToCurrentTable");

                // Shows the waiting-for-players text if the table is in that state, and a
                // waiting-for-new-game message otherwise.
                if (_client.m_state == TableState.WaitingForPlayers)
                {
                    ShowWatingForPlayersIfRequired();
                }
                else
                {
                   _InGameUI.Table.TableMessageText = LocalizationBase<string, TextData>.Get("waitingfornewgame");
                }

                // Only seat counts 5, 7 and 9 change the layout; other values keep the current
                // layout, which GetUISlotIndexByGameSlotIndex then uses for wrapping.
                if (_client.m_gameMaxPlayers == 5)
                {
                    _InGameUI.Table.TableSlotCount = global::GaltaRio.TexasHoldem.UI.TableSlots.Table5;
                }
                else if (_client.m_gameMaxPlayers == 7)
                {
                    _InGameUI.Table.TableSlotCount = global::GaltaRio.TexasHoldem.UI.TableSlots.Table7;
                }
                else if (_client.m_gameMaxPlayers == 9)
                {
                    _InGameUI.Table.TableSlotCount = global::GaltaRio.TexasHoldem.UI.TableSlots.Table9;
                }

                string l_strGameMode = string.Empty;
                // VIP tables are labelled with the invited table's mode, or with quick play when
                // no invited mode is set.
                if (THGame.Instance.GameMode == THGame.GameModes.VIP)
                {
                    if (THGame.Instance.InvitedTableGameMode == THGame.GameModes.None)
                    {
                        l_strGameMode = getGameModeString(THGame.GameModes.QuickPlay);
                    }
                    else
                    {
                        l_strGameMode = getGameModeString(THGame.Instance.InvitedTableGameMode);
                    }
                }
                else
                {
                    l_strGameMode = getGameModeString(THGame.Instance.GameMode);
                }

                _InGameUI.Table.Name = l_strGameMode;

                THGame.GameModes l_eGameMode = THGame.Instance.GameMode;
                // Quick play and tournament take the buy-in range from the selected table entry
                // and the blinds from the client. Hold'em takes both from the selected Hold'em
                // table info. Other modes leave the table info panel as it was.
                if (l_eGameMode == THGame.GameModes.QuickPlay || l_eGameMode == THGame.GameModes.Tournament)
                {
                    THGame.TableEntry l_Entry = (l_eGameMode == THGame.GameModes.Tournament) ? m_BuyInScreen.GetSelectedTableForTournament() : Game.GetTableOptionsSelectedTable(l_eGameMode);

                    _InGameUI.TableInfo.setTableInfo(l_strGameMode,
                        LocalizationBase<string, TextData>.Get("ingame_tblinfo_wait_nexthand"),
                        _client.m_timerType.ToString(),
                        LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(_client.m_gameBlindSmall) + " / "
                        + LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(_client.m_gameBlindBig),
                        LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(l_Entry.MinBuyIn) + " / "
                        + LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(l_Entry.MaxBuyIn), THGame.Instance.GameMode
                        );
                }
                else if(l_eGameMode == THGame.GameModes.Holdem)
                {
                    IHoldemTableInfo l_HoldemTableInfo = Game.SelectedHoldemTableInfo;

                    _InGameUI.TableInfo.setTableInfo(l_strGameMode,
                        LocalizationBase<string, TextData>.Get("ingame_tblinfo_wait_nexthand"),
                        _client.m_timerType.ToString(),
                        LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(l_HoldemTableInfo.BlindSmall) + " / "
                        + LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(l_HoldemTableInfo.BlindBig),
                        LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(l_HoldemTableInfo.BuyInMin) + " / "
                        + LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(l_HoldemTableInfo.BuyInMax), THGame.Instance.GameMode
                        );
                }

                AutoPushNotifier.OnPlayerJoinedTable();
                // Every slot is closed before players are spawned; the argument is true only for
                // Facebook accounts.
                _InGameUI.Table.CloseAllSlots(AccountManager.Instance.AccountType == PlayFabManager.AccountType.FACEBOOK);
               

                _InGameUI.PlaySound("Lobby Enter");
                //Hack to set the players correctly 
                StartCoroutine(HackWaitAFrameAndThenSpawnPlayers());
            }
            else
            {
                // Hold'em gets up to HOLDEM_CONNECTION_RETRY_ATTEMPT refetches when the table is
                // missing or full: the client asks for the game list, and
                // onGameListRetrievalAttempt joins another table in the same city. Other Hold'em
                // errors and all quick-play failures try ReconnectOnConnectionError, which returns
                // true when a retry has started, been scheduled or is already pending.
                if (THGame.Instance.GameMode == THGame.GameModes.Holdem && m_CurrentHoldemRetryAttempt < HOLDEM_CONNECTION_RETRY_ATTEMPT)
                {
                    if (aCode == PhotonClientStatusCode.TABLE_DOES_NOT_EXIST || aCode == PhotonClientStatusCode.TABLE_IS_FULL)
                    {
                        m_CurrentHoldemRetryAttempt++;

                        string l_strServerIP = AccountManager.Instance.ServerIP;
                        string l_strPlayFabID = AccountManager.Instance.PlayfabID;
                        string l_strSessionTicket = AccountManager.Instance.Sessionticket;

                        _client.retrieveGameList(l_strServerIP, l_strPlayFabID, l_strSessionTicket, GameType.HoldEm);
                        return;
                    }
                    else
                    {
                        if (ReconnectOnConnectionError()) return;
                    }
                }
                else if (THGame.Instance.GameMode == THGame.GameModes.QuickPlay)
                {
                    if (ReconnectOnConnectionError()) return;
                }

                // Reached when no retry applies: tournament and VIP failures, Hold'em past its
                // refetch limit, or a retry path that returned false.
                ExitToLobby();
                ShowErrorDialog(aCode);
            }
        }

        /// <summary>
        /// Clears the table message, then shows the waiting-for-players text unless the local
        /// player is in the Waiting state. In tournaments the text is shown regardless of state.
        /// </summary>
        private void ShowWatingForPlayersIfRequired()
        {
            _InGameUI.Table.TableMessageText = string.Empty;
            bool l_bShowWaitForPlayers = true;

            if (THGame.Instance.GameMode == THGame.GameModes.Tournament)
            {
                l_bShowWaitForPlayers = true;
            }
            else if(_client.LocalPhotonPlayer.State == PlayerState.Waiting)
            {
                l_bShowWaitForPlayers = false;
            }

            if(l_bShowWaitForPlayers)
            {
                _InGameUI.Table.TableMessageText = LocalizationBase<string, TextData>.Get("waitingforplayers");
            }
        }

        /// <summary>
        /// Continues a Hold'em retry. From the cached Hold'em list it keeps the tables in the
        /// selected city, makes the first one the selected table and joins it with the buy-in
        /// screen's amount and auto-rebuy flag. If no table matches, the player goes to the lobby
        /// with the error for the status passed in. Without a Hold'em entry or with a null list,
        /// nothing happens.
        /// </summary>
        protected override void onGameListRetrievalAttempt(PhotonClientStatusCode aCode, GameType aType)
        {
            Dictionary<GameType, List<TableInfo>> l_CachedGameList = _client.CachedGameList;
            if (l_CachedGameList != null &&
                l_CachedGameList.ContainsKey(GameType.HoldEm))
            {
                List<TableInfo> l_AllGames = l_CachedGameList[GameType.HoldEm];
                if (l_AllGames != null)
                {
                    var l_lstGames = l_AllGames.FindAll(delegate (TableInfo a_info)
                    {
                        return a_info.m_city == Game.SelectedHoldemTableInfo.CityID;
                    });

                    if (l_lstGames.Count == 0)
                    {
                        ExitToLobby();
                        ShowErrorDialog(aCode);
                    }
                    else
                    {
                        var l_Game = l_lstGames.ToArray();
                        IHoldemTableInfo[] l_HoldemTableInfos = StateMainMenu.Convert(l_Game);
                        // Replacing the selected table info and join ID makes the table info panel
                        // describe the new table.
                        Game.SelectedHoldemTableInfo = l_HoldemTableInfos[0];
                        Game.TableIDToJoin = l_HoldemTableInfos[0].ID;
                        string l_strServerIP = AccountManager.Instance.ServerIP;
                        string l_strSessionTicket = AccountManager.Instance.Sessionticket;
                        string l_strPlayFabID = AccountManager.Instance.PlayfabID;

                        long l_lBuyInAmount = m_BuyInScreen.BuyInSelectedValue;
                        bool l_bAutoBuyBuyIn = m_BuyInScreen.TableOptionsAutoRebuyToggle;
                        _client.connectToNamedTable(l_strServerIP, l_strPlayFabID, l_strSessionTicket, l_lBuyInAmount, l_bAutoBuyBuyIn, Game.TableIDToJoin, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the localized label for a mode; modes without a label, such as None, give an
        /// empty string.
        /// </summary>
        string getGameModeString(THGame.GameModes a_eGameModes)
        {
            switch (a_eGameModes)
            {
                case THGame.GameModes.QuickPlay:
                    return LocalizationBase<string, TextData>.Get("gamemode_quickplay");
                case THGame.GameModes.VIP:
                    return LocalizationBase<string, TextData>.Get("gamemode_vip");
                case THGame.GameModes.Tournament:
                    return LocalizationBase<string, TextData>.Get("gamemode_tournament");
                case THGame.GameModes.Holdem:     
                    return LocalizationBase<string, TextData>.Get("gamemode_holdem");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps a connection status to a localized error dialog. Nothing is shown after a kick,
        /// since onPlayerKicked already showed the reason. Otherwise the main menu is flagged as
        /// having faced an error, and CONNECTION_ERROR shows the shared network-error box unless
        /// the user asked to leave. Codes not listed get the generic message.
        /// </summary>
        void ShowErrorDialog(PhotonClientStatusCode aCode)
        {
            if (m_bLocalPlayerKicked)
                return;

            StateMainMenu.FacedSomeErrorInGame = true;
            if (aCode == PhotonClientStatusCode.TABLE_IS_FULL)
            {
                MessageBox.ShowOK("msg_heading_error", "tbl_err_table_full", "msg_btn_ok");
            }
            else if (aCode == PhotonClientStatusCode.TABLE_ALREADY_EXISTS)
            {
                MessageBox.ShowOK("msg_heading_error", "tbl_err_table_already_exists", "msg_btn_ok");
            }
            else if (aCode == PhotonClientStatusCode.TABLE_DOES_NOT_EXIST)
            {
                MessageBox.ShowOK("msg_heading_error", "tbl_err_table_not_exists", "msg_btn_ok");
            }
            else if (aCode == PhotonClientStatusCode.MULTIPLE_LOGIN_NOT_ALLOWED)
            {
                MessageBox.ShowOK("msg_heading_error", "tbl_err_multiple_login", "msg_btn_ok");
            }
            else if (aCode == PhotonClientStatusCode.CONNECTION_ERROR)
            {                
                if (!m_bUserRequestedExitToLobby)
                {
                    MessageBoxPresets.ShowNetworkError();
                }         
            }
            else if (aCode == PhotonClientStatusCode.CLIENT_ID_MISMATCH)
            {
                MessageBox.ShowOK("msg_heading_error", "tbl_err_client_id_mismatch", "msg_btn_ok");
            }
            else if (aCode == PhotonClientStatusCode.CLIENT_VERSION_MISMATCH)
            {
                MessageBox.ShowOK("msg_heading_error", "tbl_err_client_ver_mismatch", "msg_btn_ok");
            }
            else
            {
                MessageBox.ShowOK("msg_heading_error", "tbl_err_generic", "msg_btn_ok");
            }
        }

        /// <summary>
        /// Repeats each second near the end of the local player's turn; InvokeRepeating in
        /// onPlayerTurn starts it.
        /// </summary>
        void PlayTurnTimerEndSound()
        {
            Game.Vibrate();
            _InGameUI.PlaySound("Player turn");
        }

        /// <summary>
        /// Cancels every pending call of PlayTurnTimerEndSound, repeating or not.
        /// </summary>
        void StopPlayTurnTimerEndSound()
        {
            CancelInvoke("PlayTurnTimerEndSound");
        }

        /// <summary>
        /// Waits until the end of the frame before binding players to slots and showing table cards
        /// and the pot.
        /// </summary>
        IEnumerator HackWaitAFrameAndThenSpawnPlayers()
        {
            yield return new WaitForEndOfFrame();
            SpawnTablePlayers();
            UpdateTableStatus();
        }
        /// <summary>
        /// Any disconnection result returns to the lobby without a dialog.
        /// </summary>
        protected override void onGameDisconnectionAttempt(PhotonClientStatusCode aCode)
        {
            ExitToLobby();
        }

        /// <summary>
        /// Decides whether a failure is retried; true means a reconnect was started, scheduled or
        /// is already pending. It returns false when no table ID is stored. A table-missing or
        /// table-full status reconnects at once without counting an attempt. After a connection
        /// error, retries are scheduled with a growing delay until ConnectionErrRetryMaxAttempts is
        /// reached, after which it returns false and the caller exits.
        /// </summary>
        bool ReconnectOnConnectionError()
        {
            if (string.IsNullOrEmpty(m_TableIDToReconnect))
            {
                return false;
            }

            if (_lastPhotonConnectionStatusCode == PhotonClientStatusCode.TABLE_IS_FULL
                || _lastPhotonConnectionStatusCode == PhotonClientStatusCode.TABLE_DOES_NOT_EXIST)
            {
                ReconnectToCurrentTable();
                return true;
            }

            if (m_ConnectionError && m_ConnectionErrRetryAttempt < Game.GameConfig.ConnectionErrRetryMaxAttempts)
            {
                // Only one retry is scheduled at a time and none while exiting; true is still
                // returned so the caller waits for the pending retry instead of exiting.
                if (!IsInvoking("ReconnectToCurrentTable") && !ExitingToLobby)
                {
                    // The delay grows linearly with the attempt count: base 2 s and multiplier 3
                    // give 2 s, 5 s and 8 s for attempts 0, 1 and 2. The counter is incremented
                    // after scheduling, so the waiting text shows the new count when the retry
                    // fires.
                    float l_fDelay = Game.GameConfig.ConnectionErrRetryBaseDelay + Game.GameConfig.ConnectionErrRetryDurationMultiplier * m_ConnectionErrRetryAttempt;
                    Invoke("ReconnectToCurrentTable", l_fDelay);
                    m_ConnectionErrRetryAttempt++;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs directly or through Invoke by name, so renaming it breaks the string references. It
        /// returns at once if an exit has started. For quick play after a table-missing or
        /// table-full status it starts a new match with the saved settings; otherwise it rejoins
        /// the saved table ID with the saved buy-in settings.
        /// </summary>
        void ReconnectToCurrentTable()
        {
            if (ExitingToLobby) return;
            WaitingScreen.Instance.Text = string.Format(global::GaltaRio.TexasHoldem.Localization.LocalizationBase<string, global::GaltaRio.TexasHoldem.Localization.TextData>.Get("msg_reconnecting"), m_ConnectionErrRetryAttempt, Game.GameConfig.ConnectionErrRetryMaxAttempts);

            string l_strServerIP = AccountManager.Instance.ServerIP;
            string l_strSessionTicket = AccountManager.Instance.Sessionticket;
            string l_strPlayFabID = AccountManager.Instance.PlayfabID;
            if (THGame.Instance.GameMode == THGame.GameModes.QuickPlay && (_lastPhotonConnectionStatusCode == PhotonClientStatusCode.TABLE_IS_FULL || _lastPhotonConnectionStatusCode == PhotonClientStatusCode.TABLE_DOES_NOT_EXIST))
            {
                _client.connectToGameQuickPlay(l_strServerIP
                        , l_strPlayFabID
                        , l_strSessionTicket
                        , m_SelectedGameSpeedToReconnect
                        , m_iPlayerCountToReconnect,

                        0,
                        m_MinBuyInToReconnect,
                        m_MaxBuyInToReconnect,
                        m_BuyInAmountToReconnect, m_AutoBuyInToReconnect, m_SmallBlindToReconnect, m_BigBlindToReconnect);
            }
            else
            {
                _client.connectToNamedTable(l_strServerIP, l_strPlayFabID, l_strSessionTicket, m_BuyInAmountToReconnect, m_AutoBuyInToReconnect, m_TableIDToReconnect, string.Empty);
            }
        }

        /// <summary>
        /// Handles a dropped session. Outside tournaments, connection errors, timeouts and
        /// table-missing or table-full codes start the reconnect loop while attempts remain. The
        /// first abort shows the waiting screen, sets m_ConnectionError and schedules a retry;
        /// later aborts during the loop return without scheduling more. Everything else goes to the
        /// lobby, with an error dialog unless a tournament was just won.
        /// </summary>
        protected override void onGameConnectionAborted(PhotonClientStatusCode aCode)
        {
            _lastPhotonConnectionStatusCode = aCode;

            StopPlayTurnTimerEndSound();

            // Once ExitToLobby has run, an abort only stops the turn sound.
            if (ExitingToLobby) return;
            if (THGame.Instance.GameMode != THGame.GameModes.Tournament)
            {
                if (aCode == PhotonClientStatusCode.CONNECTION_ERROR
                    || aCode == PhotonClientStatusCode.CONNECTION_TIMEOUT  
                || aCode == PhotonClientStatusCode.TABLE_DOES_NOT_EXIST
                    || aCode == PhotonClientStatusCode.TABLE_IS_FULL
                 || aCode == PhotonClientStatusCode.TABLE_DOES_NOT_EXIST
)
                {
                    if (m_ConnectionErrRetryAttempt < Game.GameConfig.ConnectionErrRetryMaxAttempts)
                    {
                        if (!m_ConnectionError)
                        {
                            WaitingScreen.Instance.Show();
                            WaitingScreen.Instance.Text = "Reconnecting";
                            m_ConnectionError = true;
                            ReconnectOnConnectionError();
                        }

                        return;
                    }
                }
            }

            ExitToLobby();

            if (!TournamentVictory)
            {
                ShowErrorDialog(aCode);
            }
        }

        private bool m_bLocalPlayerKicked;
        /// <summary>
        /// Only a kick of the local player is handled. It sets the kick flag so ShowErrorDialog
        /// stays silent, shows the localized reason (or a generic one for other reasons) and
        /// returns to the lobby.
        /// </summary>
        protected override void onPlayerKicked(PhotonPlayer aPlayer, KickReason aReason)
        {
            if (aPlayer.IsLocal)
            {
                m_bLocalPlayerKicked = true;

                string l_strReason = LocalizationBase<string, TextData>.Get("GenericKickReson");
                switch (aReason)
                {
                    case KickReason.InsufficientFunds:
                        l_strReason = LocalizationBase<string, TextData>.Get("InsufficientFunds");
                        break;
                    case KickReason.Inactivity:
                        l_strReason = LocalizationBase<string, TextData>.Get("Inactivity");
                        break;
                    case KickReason.OwnerVengeance:
                        l_strReason = LocalizationBase<string, TextData>.Get("OwnerVengeance");
                        break;
                    default:
                        break;
                }

                MessageBox.ShowOK("INFO", l_strReason, "OK", (System.Action)null, false);

                ExitToLobby();
            }
        }
        /// <summary>
        /// Enables the tip button once the local player's stack exceeds the small blind, which is
        /// the amount a tip sends.
        /// </summary>
        protected override void onPlayerBuyIn(PhotonPlayer aPlayer, long aAmount)
        {
            if (aPlayer.IsLocal)
            {
                if (_client.m_gameBlindSmall < _client.LocalPhotonPlayer.Chips)
                {
                    _InGameUI.SetButtonEnability(EInGameUIButtons.Tip, true);
                }
            }
        }

        /// <summary>
        /// Binds the joining player to their slot, then plays a sound and logs the join.
        /// </summary>
        protected override void onPlayerJoined(PhotonPlayer aPlayer)
        {
            SpawnTablePlayer(aPlayer);
            _InGameUI.PlaySound("New Player Join");
            _InGameUI.AddGameActionEntry(aPlayer.ProfileAvatar, string.Format(LocalizationBase<string, TextData>.Get("game_action_player_joined"), aPlayer.ProfileName));
        }

        /// <summary>
        /// Logs the departure before removing the player from the cache and freeing the slot.
        /// </summary>
        protected override void onPlayerLeft(PhotonPlayer aPlayer)
        {
            _InGameUI.AddGameActionEntry(aPlayer.ProfileAvatar, string.Format(LocalizationBase<string, TextData>.Get("game_action_player_left"), aPlayer.ProfileName));
            DespawnTablePlayer(aPlayer);
            _InGameUI.PlaySound("Player Leave");
        }

        /// <summary>
        /// Starts the turn timer for the acting player. For the local player, a preselected action
        /// may be performed at once; otherwise the turn sound starts and the action buttons are set
        /// from the call, minimum raise and maximum raise amounts. On another player's turn, the
        /// local player's preselect buttons are refreshed from the local call amount while the
        /// local player is still playing.
        /// </summary>
        protected override void onPlayerTurn(PhotonPlayer aPlayer, long aCallAmount, long aMaxRaiseAmount, bool aCheckAvailable)
        {
            _InGameUI.AddGameActionEntry(aPlayer.ProfileAvatar, string.Format(LocalizationBase<string, TextData>.Get("game_action_player_turn"), aPlayer.ProfileName));

            PokerPlayer l_CurrentPlayer = GetPokerPlayerByPhotonPlayer(aPlayer);

            l_CurrentPlayer.UIPlayer.StartTimer(_client.m_timerDuration);

            long l_lMaxRaise = aMaxRaiseAmount;
            long l_lCallAmount = aCallAmount;
            long l_lMinRaise = _client.m_gameMinRaiseAmount;

            if (l_CurrentPlayer.UIPlayer.IsLocal)
            {                
                // Preselects that resolve here act and return before any action button is shown.
                // Check falls through to a normal turn when a call is needed, call-any when no
                // raise above the call is possible, exact-call when the amount changed, and all-in
                // when the stack exceeds the call.
                switch (_InGameUI.PreselectedUI)
                {
                    case EPreSelectUIActions.PreSelectNone:
                        {
                            break;
                        }
                    case EPreSelectUIActions.PreSelectFold:
                        OnActionButtonPressed(EInGameUIActionButtons.Fold);
                        _InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectAll);
                        return;
                        case EPreSelectUIActions.PreSelectCheckFold:
                        {
                            // Check/fold checks when nothing is owed (call amount 0) and folds
                            // otherwise.
                            if (l_lCallAmount == 0)
                            {
                                OnActionButtonPressed(EInGameUIActionButtons.Check);
                            }
                            else
                            {
                                OnActionButtonPressed(EInGameUIActionButtons.Fold);
                            }
                            _InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectAll);
                            return;
                        }
                    case EPreSelectUIActions.PreSelctCheck:
                        {
                            _InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectAll);
                            if (l_lCallAmount == 0)
                            {
                                OnActionButtonPressed(EInGameUIActionButtons.Check);
                                return;
                            }
                            break;
                        }
                    case EPreSelectUIActions.PreSelectCallAny:
                        {
                            if (l_lMaxRaise > l_lCallAmount)
                            {
                                OnActionButtonPressed(EInGameUIActionButtons.Call);
                                _InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectAll);
                                return;
                            }
                            break;
                        }
                    case EPreSelectUIActions.PreSelectCall:
                        {
                            // Calls only if the amount still matches the snapshot from Init's
                            // callback: preselecting at 200 and facing 200 calls, while facing 400
                            // shows the normal buttons instead.
                            if (PreSelectedCallAmount == l_lCallAmount)
                            {
                                OnActionButtonPressed(EInGameUIActionButtons.Call);
                                _InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectAll);
                                return;
                            }
                            break;
                        }
                    case EPreSelectUIActions.PreSelectAllIn:
                        {
                            // Goes all in only when the stack is no larger than the call, so
                            // calling would use every chip.
                            if (aPlayer.Chips <= l_lCallAmount)
                            {
                                OnActionButtonPressed(EInGameUIActionButtons.AllIn);
                                _InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectAll);
                                return;
                            }
                            break;
                        }
                    default:
                        break;
                }
                

                // Any preselect that did not act is dropped before the manual choice.
                _InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectAll);

                if (_InGameUI.IsShowingChatPresets())
                {
                    _InGameUI.ShowChatScreen(false);
                }
                // Starts the warning three seconds before the timer ends and repeats it every
                // second, so a 15-second timer first fires at 12 s. It stops on any player action,
                // on victory and on exit.
                InvokeRepeating("PlayTurnTimerEndSound", _client.m_timerDuration - 3, 1f);
                Game.Vibrate();
                _InGameUI.PlaySound("Player turn");
                _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Fold, true);
                _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.Fold, true);

                _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Call, false);
                _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Check, false);
                _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.AllIn, false);
                _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Raise, false);
                _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.RaiseAllIn, false);

                FixedRaise = -1;
                // With no minimum raise, a stack no larger than the call offers only all-in.
                // Otherwise a possible raise uses RaiseAllIn for exactly the maximum: call 100 and
                // max 600 show Raise 600. With a minimum raise, a stack above it gets the raise
                // selector and a smaller one gets RaiseAllIn for the whole stack. When no raise
                // above the call is possible but the maximum differs from the call, Raise is shown
                // disabled.
                if (l_lMinRaise == 0)
                {
                    if (aPlayer.Chips <= l_lCallAmount)
                    {
                        _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.AllIn, true);
                        _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.AllIn, true);
                    }
                    else if (l_lMaxRaise > l_lCallAmount)
                    {
                        FixedRaise = l_lMaxRaise;

                        _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.RaiseAllIn, true);
                        _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.RaiseAllIn, true);

                        _InGameUI.RaiseAllInButtonTitle = "Raise";
                        _InGameUI.RaiseAllInButtonText = Misc.ConvertToCurrencyString(FixedRaise);
                    }
                }
                else if (l_lMaxRaise > l_lCallAmount)
                {
                    if (aPlayer.Chips > l_lMinRaise)
                    {
                        _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Raise, true);
                        _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.Raise, true);
                        ListOutRaiseValues(_client.m_gameBlindBig, l_lMinRaise, l_lMaxRaise);
                    }
                    else
                    {
                        _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.RaiseAllIn, true);
                        _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.RaiseAllIn, true);
                    }
                }
                else if(l_lMaxRaise != l_lCallAmount)
                {
                    _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Raise, true);
                    _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.Raise, false);
                }

                // Check is offered when the server allows it. Otherwise the call button shows the
                // call amount if the stack exceeds it, and all-in shows the full stack if not.
                if (aCheckAvailable)
                {
                    _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Check, true);
                    _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.Check, true);
                }
                else
                {
                    if (aPlayer.Chips > l_lCallAmount)
                    {
                        _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.Call, true);
                        _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.Call, true);
                        _InGameUI.CallButtonText = Misc.ConvertToCurrencyString(l_lCallAmount);
                    }
                    else
                    {
                        _InGameUI.SetActionButtonVisibility(EInGameUIActionButtons.AllIn, true);
                        _InGameUI.SetActionButtonEnability(EInGameUIActionButtons.AllIn, true);
                        _InGameUI.AllInButtonText = Misc.ConvertToCurrencyString(aPlayer.Chips);
                    }
                }

            }
            else
            {

                // On another player's turn, the local player's own call amount drives the
                // preselect buttons.
                l_lCallAmount = _client.LocalPhotonPlayer.CallAmount;

                // Fold is offered whenever the local player is playing. With nothing owed, the
                // check options and call-any appear; when the call covers the whole stack, only
                // all-in remains. Otherwise the exact-call preselect is hidden if the amount
                // changed, and then call-any and call are shown.
                if (_client.LocalPhotonPlayer.State == PlayerState.Playing)
                {
                    _InGameUI.ShowPreselectButtons(new []{ 
                        EPreSelectUIActions.PreSelectFold});

                    if (l_lCallAmount == 0)
                    {
                        _InGameUI.HidePreselectButtons(new[] { EPreSelectUIActions.PreSelectCall, EPreSelectUIActions.PreSelectAllIn});

                        _InGameUI.ShowPreselectButtons(new[] { EPreSelectUIActions.PreSelctCheck, EPreSelectUIActions.PreSelectCheckFold, EPreSelectUIActions.PreSelectCallAny });
                    }
                    else
                    {
                        _InGameUI.HidePreselectButtons(new[] { EPreSelectUIActions.PreSelctCheck, EPreSelectUIActions.PreSelectCheckFold });

                        var l_Self = _client.LocalPhotonPlayer;
                        if (l_lCallAmount >= l_Self.Chips)
                        {
                            _InGameUI.HidePreselectButtons(new[] { EPreSelectUIActions.PreSelectCallAny, EPreSelectUIActions.PreSelectCall});
                            _InGameUI.ShowPreselectButtons(new[] { EPreSelectUIActions.PreSelectAllIn });
                        }
                        else
                        {
                            if(l_lCallAmount != PreSelectedCallAmount)
                            {
                                _InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectCall);
                            }
                            _InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectAllIn);
                            _InGameUI.ShowPreselectButtons(new[] { EPreSelectUIActions.PreSelectCallAny, EPreSelectUIActions.PreSelectCall});
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Fills the raise list from the minimum raise upward in big-blind steps, ending at the
        /// maximum, and gives the UI labels for the first, middle and last positions. Example: min
        /// 200, max 1,000 and big blind 200 give 200, 400, 600, 800, then 1,000 is appended. The
        /// labels read 200, 600 (index 5 / 2 = 2) and 1,000, or the all-in text if 1,000 equals the
        /// local chip count. Min 500 with max 500 gives the single entry 500.
        /// </summary>
        void ListOutRaiseValues(long a_lBigBlindAmount, long a_lMinRaise, long a_lMaxRaise)
        {
            long l_lMax = a_lMaxRaise;
            long l_lMin = a_lMinRaise;
            long l_lBB = a_lBigBlindAmount;

            m_lstRaiseValues.Clear();

            for (long l_lRaiseValue = l_lMin; l_lRaiseValue < l_lMax; l_lRaiseValue += l_lBB)
            {
                m_lstRaiseValues.Add(l_lRaiseValue);
            }

            int l_iMaxIndex = m_lstRaiseValues.Count - 1;
            if (l_iMaxIndex < 0 || m_lstRaiseValues[l_iMaxIndex] != l_lMax)
            {
                m_lstRaiseValues.Add(l_lMax);
            }

            l_iMaxIndex = m_lstRaiseValues.Count - 1;
            string l_strLastValue = m_lstRaiseValues[l_iMaxIndex] == _client.LocalPhotonPlayer.Chips ? LocalizationBase<string, TextData>.Get("allin") : GetSelectionTextByIndex(l_iMaxIndex);

            string[] l_strSelecTexts = new string[]
            {
                GetSelectionTextByIndex(0),
                GetSelectionTextByIndex(m_lstRaiseValues.Count / 2),
                l_strLastValue
            };
            _InGameUI.SetRaiseIndexText(m_lstRaiseValues.Count, l_strSelecTexts, m_lstRaiseValues[l_iMaxIndex]);
        }

        /// <summary>
        /// Formats the raise value at an index as currency; the index must lie within
        /// m_lstRaiseValues.
        /// </summary>
        private string GetSelectionTextByIndex(int a_iIndex)
        {
            long l_lValue = m_lstRaiseValues[a_iIndex];

            return Misc.ConvertToCurrencyString(l_lValue);
        }

        /// <summary>
        /// Reacts to an action by any player. Betting actions play a sound, stop that player's
        /// timer, show the action label with the amount (blank for 0 chips), add the all-in
        /// animation or hide folded cards, and log a line. Chat shows a speech bubble and a chat
        /// entry, and tips play the tip animation. The turn-end sound is cancelled for every action
        /// type, chat included.
        /// </summary>
        protected override void onPlayerAction(PhotonPlayer aPlayer, PlayerActionInfo aActionInfo)
        {
            CancelInvoke("PlayTurnTimerEndSound");
            PokerPlayer l_CurrentPlayer = GetPokerPlayerByPhotonPlayer(aPlayer);

            bool l_bActionPerformed = false;

            switch (aActionInfo.m_type)
            {
                case PlayerActionType.Check:
                    _InGameUI.PlaySound("Check1");
                    l_CurrentPlayer.UIPlayer.HideTimer();
                    l_bActionPerformed = true;
                    break;
                case PlayerActionType.AllIn:
                    _InGameUI.PlaySound("AllIn"); 
                    l_CurrentPlayer.UIPlayer.HideTimer();
                    l_bActionPerformed = true;
                    break;
                case PlayerActionType.Call:
                    _InGameUI.PlaySound("Bet2");
                    l_CurrentPlayer.UIPlayer.HideTimer();
                    l_bActionPerformed = true;
                    break;
                case PlayerActionType.Raise:
                    _InGameUI.PlaySound("Bet3");
                    l_CurrentPlayer.UIPlayer.HideTimer();
                    l_bActionPerformed = true;
                    break;
                case PlayerActionType.Fold:
                    _InGameUI.PlaySound("Pack Sound");
                    l_CurrentPlayer.UIPlayer.HideTimer();
                    l_bActionPerformed = true;
                    break;
                case PlayerActionType.Chat:
                    l_CurrentPlayer.UIPlayer.OnPlayerSpeaks(aActionInfo.m_chatMessage);
                    _InGameUI.AddChatEntry(aPlayer.ProfileAvatar, aActionInfo.m_chatMessage);
                    break;
                case PlayerActionType.Tip:
                    string l_strTipAmount = LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(aActionInfo.m_chips);
                    l_CurrentPlayer.UIPlayer.PlayTipAnimation(l_strTipAmount);
                    break;
                default:
                    break;
            }
            
            if(l_bActionPerformed)
            {
                if(aActionInfo.m_type == PlayerActionType.Fold)
                {
                    l_CurrentPlayer.UIPlayer.HideCards();
                }

                string l_strAmount = LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(aActionInfo.m_chips);
                l_CurrentPlayer.UIPlayer.PerformAction(ConvertAction(aActionInfo.m_type), aActionInfo.m_chips == 0 ? string.Empty : l_strAmount);

                if (aActionInfo.m_type == PlayerActionType.AllIn)
                {
                    l_CurrentPlayer.UIPlayer.ShowAllInAnimation();
                }

                switch (aActionInfo.m_type)
                {
                    case PlayerActionType.Call:
                        _InGameUI.AddGameActionEntry(aPlayer.ProfileAvatar, string.Format(LocalizationBase<string, TextData>.Get("game_action_call"), aPlayer.ProfileName, l_strAmount));
                        break;
                    case PlayerActionType.Raise:
                        _InGameUI.AddGameActionEntry(aPlayer.ProfileAvatar, string.Format(LocalizationBase<string, TextData>.Get("game_action_raise"), aPlayer.ProfileName, l_strAmount));
                        break;
                    case PlayerActionType.Check:
                        _InGameUI.AddGameActionEntry(aPlayer.ProfileAvatar, string.Format(LocalizationBase<string, TextData>.Get("game_action_check"), aPlayer.ProfileName));
                        break;
                    case PlayerActionType.Fold:
                        _InGameUI.AddGameActionEntry(aPlayer.ProfileAvatar, string.Format(LocalizationBase<string, TextData>.Get("game_action_fold"), aPlayer.ProfileName));
                        break;
                    case PlayerActionType.AllIn:
                        _InGameUI.AddGameActionEntry(aPlayer.ProfileAvatar, string.Format(LocalizationBase<string, TextData>.Get("game_action_allin"), aPlayer.ProfileName, l_strAmount));
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a betting action to its button type; chat, tip and anything else map to None.
        /// </summary>
        EInGameUIActionButtons ConvertAction(PlayerActionType a_action)
        {
            switch (a_action)
            {
                case PlayerActionType.Unknown:
                    return EInGameUIActionButtons.None;
                case PlayerActionType.Call:
                    return EInGameUIActionButtons.Call;
                case PlayerActionType.Raise:
                    return EInGameUIActionButtons.Raise;
                case PlayerActionType.Check:
                    return EInGameUIActionButtons.Check;
                case PlayerActionType.Fold:
                    return EInGameUIActionButtons.Fold;
                case PlayerActionType.AllIn:
                    return EInGameUIActionButtons.AllIn;
            }
            return EInGameUIActionButtons.None;
        }

        /// <summary>
        /// Syncs cached players with the client's player list. Players still listed refresh their
        /// dynamic data except during RoundEnd. Players no longer listed have their slot freed and
        /// are removed after the loop, because removing from a Dictionary while enumerating it
        /// throws. It also clears buttons when the local player cannot act, disables tipping below
        /// the small blind and marks the dealer seat.
        /// </summary>
        protected override void onTableStatusUpdated()
        {
            List<PhotonPlayer> lstPlayers = _client.PlayerList;

            List<string> l_lstPlayersToHide = new List<string>();
            foreach (KeyValuePair<string, PokerPlayer> pair in m_gamePlayers)
            {
                PokerPlayer player = pair.Value;

                if (lstPlayers.Contains(player.PhotonPlayer))
                {
                    if(_client.m_state != TableState.RoundEnd)
                    {
                        player.UpdateDynamicData(_client.LocalPhotonPlayer.State == PlayerState.Waiting);
                    }
                }
                else
                {
                    l_lstPlayersToHide.Add(pair.Key);
                    player.UIPlayer.Slot.ShowingPlayer = false;
                }
            }

            // Waiting, standing, folded and all-in players cannot act, so preselects and action
            // buttons are cleared.
            if (
                _client.LocalPhotonPlayer.State == PlayerState.Waiting 
                || _client.LocalPhotonPlayer.State == PlayerState.Standing
                || _client.LocalPhotonPlayer.State == PlayerState.Folded
                || _client.LocalPhotonPlayer.State == PlayerState.AllIn)
            {
                _InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectAll);
                HideActionButtons();
            }

            foreach (var l_strPlayerID in l_lstPlayersToHide)
            {
                m_gamePlayers.Remove(l_strPlayerID);
            }


            if (_client.LocalPhotonPlayer.Chips < _client.m_gameBlindSmall)
            {
                _InGameUI.SetButtonEnability(EInGameUIButtons.Tip, false);
            }


            ShowButtonTypeForPlayer();
        }

        /// <summary>
        /// true shows the localized waiting text in the table info panel; false clears it.
        /// </summary>
        private void SetTableInfoScreenMessage(bool a_bWating)
        {
            if(a_bWating)
            {
                _InGameUI.TableInfo.setTableInfoMessage(LocalizationBase<string, TextData>.Get("table_info_wating"));
            }
            else
            {
                _InGameUI.TableInfo.setTableInfoMessage(string.Empty);
            }
        }

        /// <summary>
        /// Drives the per-phase table effects. Flop, turn and river each wait for the action-label
        /// animation before sweeping bets into the pot, then after half the round delay play a deal
        /// sound and reveal new table cards. Pre-flop resets the table and deals the cards, and
        /// round end schedules the chat presets.
        /// </summary>
        protected override void onTableStateChanged(TableState aPrevState, TableState aNewState)
        {
            switch (aNewState)
            {
                case TableState.WaitingForPlayers:
                    {
                        SetTableInfoScreenMessage(true);
                        ShowWatingForPlayersIfRequired();
                        // Waiting for players resets the board and shows the pot value from the
                        // client.
                        ClearTable();

                        _InGameUI.Table.PotAmount = _client.m_gamePot;
                        break;
                    }
                case TableState.RoundBegin:
                    {
                        break;
                    }
                case TableState.PreFlop:
                    {
                        _InGameUI.AddGameActionEntry(null, LocalizationBase<string, TextData>.Get("game_action_round_begin"));
                        _InGameUI.AddGameActionEntry(null, LocalizationBase<string, TextData>.Get("game_action_round_distributing_cards"));

                        // Tipping is blocked from the start of the hand until the bookend delay
                        // has passed.
                        _InGameUI.SetButtonEnability(EInGameUIButtons.Tip, false);
                        Timer.AddTimerEntry(_client.m_gameBookendDelay, delegate ()
                          {
                              _InGameUI.SetButtonEnability(EInGameUIButtons.Tip, true);
                          });
                       
                        StartCoroutine(SetTableMessageAndClearLater(LocalizationBase<string, TextData>.Get("distributingcards"), _client.m_gameRoundDelay));
                        ClearTable();

                        if (_InGameUI.IsShowingChatPresets())
                        {
                            _InGameUI.ShowChatScreen(false);
                        }
                        UpdateTableStatus();

                        // Only the local player's two pocket cards are set face up; every cached
                        // player, the local one included, receives the dealing animation.
                        if (_client.LocalPhotonPlayer.PocketCards.Count == 2)
                        {
                            var l_Player = GetPokerPlayerByPhotonPlayer(_client.LocalPhotonPlayer);
                            l_Player.UIPlayer.SetCards(_client.LocalPhotonPlayer.PocketCards[0], _client.LocalPhotonPlayer.PocketCards[1]);
                        }

                        IUIPlayer[] l_CardReceivers = new IUIPlayer[m_gamePlayers.Count];

                        int l_iIndex = 0;
                        foreach (var gamePlayer in m_gamePlayers)
                        {
                            l_CardReceivers[l_iIndex] = gamePlayer.Value.UIPlayer;
                            l_iIndex++;
                        }

                        _InGameUI.Table.ShowCardDistribution(_client.m_gameRoundDelay, l_CardReceivers);

                        // A second refresh after the dealing animation shows any table state that
                        // arrived in the meantime.
                        StartCoroutine(WaitAndCall(_client.m_gameRoundDelay, delegate ()
                       {
                           UpdateTableStatus();
                       }));

                        break;
                    }
                case TableState.Flop:
                    {
                        var l_Player = GetPokerPlayerByPhotonPlayer(_client.LocalPhotonPlayer);
                        // Bets are swept after the action label's duration, and the sweep takes
                        // half the round delay; a round delay of 4 gives a sweep of 2.
                        StartCoroutine(WaitAndCall(l_Player.UIPlayer.GetPerformActionDuration(), delegate ()
                                 {
                                     CollectMoneyToPot(_client.m_gameRoundDelay / 2);
                                 }));
                        _InGameUI.AddGameActionEntry(null, LocalizationBase<string, TextData>.Get("game_action_round_flop"));

                        StartCoroutine(WaitAndCall(_client.m_gameRoundDelay / 2, delegate ()
                            {
                                _InGameUI.Table.PotAmount = _client.m_gamePot;

                                _InGameUI.PlaySound("DealCard2");
                                UpdateTableStatus();
                            }));



                        break;
                    }
                case TableState.Turn:
                    {
                        var l_Player = GetPokerPlayerByPhotonPlayer(_client.LocalPhotonPlayer);
                        StartCoroutine(WaitAndCall(l_Player.UIPlayer.GetPerformActionDuration(), delegate ()
                                 {
                                     CollectMoneyToPot(_client.m_gameRoundDelay / 2);
                                 }));
                        _InGameUI.AddGameActionEntry(null, LocalizationBase<string, TextData>.Get("game_action_round_turn"));

                        StartCoroutine(WaitAndCall(_client.m_gameRoundDelay / 2, delegate ()
                        {
                            _InGameUI.PlaySound("DealCard1");
                            UpdateTableStatus();
                        }));
                        break;
                    }
                case TableState.River:
                    {
                        var l_Player = GetPokerPlayerByPhotonPlayer(_client.LocalPhotonPlayer);
                        StartCoroutine(WaitAndCall(l_Player.UIPlayer.GetPerformActionDuration(), delegate ()
                                 {
                                     CollectMoneyToPot(_client.m_gameRoundDelay / 2);
                                 }));
                        _InGameUI.AddGameActionEntry(null, LocalizationBase<string, TextData>.Get("game_action_round_river"));

                        StartCoroutine(WaitAndCall(_client.m_gameRoundDelay / 2, delegate ()
                            {
                                _InGameUI.PlaySound("DealCard2");
                                UpdateTableStatus();
                            }));
                        break;
                    }
                case TableState.RoundEnd:
                    {
                        _InGameUI.AddGameActionEntry(null, LocalizationBase<string, TextData>.Get("game_action_round_end"));

                        // Chat presets appear after the bookend delay only for players who took
                        // part in the hand.
                        if(_client.LocalPhotonPlayer.State != PlayerState.Waiting &&
                            _client.LocalPhotonPlayer.State != PlayerState.Standing)
                        {
                            Invoke("ShowChatPresets", _client.m_gameBookendDelay);
                        }

                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Marks the dealer's UI slot; a dealer seat of 0 or less changes nothing.
        /// ClearButtonTypeForAllPlayer and ClearTable clear the markers per player.
        /// </summary>
        private void ShowButtonTypeForPlayer()
        {
            if (_client.m_gameSlotDealer > 0)
            {
                int l_uiSlotIndex = GetUISlotIndexByGameSlotIndex(_client.m_gameSlotDealer);
                IUIPlayer l_Dealer = _InGameUI.Table.GetSlotByIndex(l_uiSlotIndex).Player;
                l_Dealer.ButtonType = ButtonType.Dealer;
            }
        }

        private void ShowChatPresets()
        {
            _InGameUI.ShowChatPresets();
        }

        /// <summary>
        /// Reveals only table cards not yet shown, so repeated calls during a round add cards
        /// without dealing them again, then refreshes the pot and the local hand strength.
        /// </summary>
        private void UpdateTableStatus()
        {
            for (int i = 0; i < _client.m_tableCards.Count; i++)
            {
                var l_photonCard = _client.m_tableCards[i];

                if (!_InGameUI.Table.IsTableCardShown(i))
                {
                    _InGameUI.Table.ShowTableCard(l_photonCard, i);
                }
            }

            _InGameUI.Table.PotAmount = _client.m_gamePot;
            _InGameUI.Table.LocalPlayerHandStrength = _client.LocalPhotonPlayer.HandStrength;
            
        }

        /// <summary>
        /// Shows a table message and clears it after the delay.
        /// </summary>
        IEnumerator SetTableMessageAndClearLater(string a_strMessage, float a_fDelay)
        {
            _InGameUI.Table.TableMessageText = a_strMessage;
            yield return new WaitForSeconds(a_fDelay);
            _InGameUI.Table.TableMessageText = string.Empty;
        }


        /// <summary>
        /// Hand of the strongest non-winner, built in onTableVictory only when there were such
        /// players and five table cards; ShowVictory reads it under the same two conditions.
        /// </summary>
        Poker.PokerHand m_BestLooserHand;
        bool m_bTournamentVictory;
        /// <summary>
        /// Set when a tournament victory arrives and cleared in OnEnter; while it is true, an abort
        /// skips its error dialog.
        /// </summary>
        public bool TournamentVictory { get { return m_bTournamentVictory; } set { m_bTournamentVictory = value; } }
        /// <summary>
        /// Ends the hand: stops the local timer and turn sound, disables buttons, and clears
        /// preselects, action labels and dealer markers. Tournaments go straight to ShowVictory.
        /// Other victories schedule the next-round message, reveal non-winners' cards at showdown,
        /// find the best losing hand for highlighting and then start ShowVictory.
        /// </summary>
        protected override void onTableVictory(TableVictoryType aVictoryType, List<TableVictoryInfo> aVictoryInfoList)
        {

			PokerPlayer l_LocalPlayer = GetPokerPlayerByPhotonPlayer(_client.LocalPhotonPlayer);

            CancelInvoke("PlayTurnTimerEndSound");
			l_LocalPlayer.UIPlayer.HideTimer();

            DisableActionButtons();
			_InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectAll);

            ClearActions(true);
            ClearButtonTypeForAllPlayer();

            if (aVictoryType == TableVictoryType.Tournament)
            {
                TournamentVictory = true;
                StartCoroutine(ShowVictory(aVictoryType, aVictoryInfoList));
            }
            else
            {
                // Waits one bookend delay per winner plus one second, matching ShowVictory's
                // per-winner pauses: a 3 s delay with two winners gives 7 s. The coroutine runs on
                // THGame's behaviour, so its lifetime follows that object rather than this state.
                float l_fWaitTime = (_client.m_gameBookendDelay) * aVictoryInfoList.Count;
                THGame.Instance.THBehaviour.StartCoroutine(WaitAndCall(l_fWaitTime + 1f, delegate ()
                {
                    if (l_LocalPlayer.PhotonPlayer.State == PlayerState.Waiting ||
                        (_client.PlayerList != null && _client.PlayerList.Count == 1))
                    {
                        if (THGame.Instance.GameMode != THGame.GameModes.Tournament)
                        {
                            ShowWatingForPlayersIfRequired();
                        }
                    }
                    else
                    {
                        if (THGame.Instance.GameMode != THGame.GameModes.Tournament)
                        {
                            _InGameUI.Table.TableMessageText = LocalizationBase<string, TextData>.Get("startingnewround");
                        }
                    }
                }));

                _InGameUI.PlaySound("Result");
                m_lstLooserPlayers.Clear();

                foreach (var l_kvp in m_gamePlayers)
                {
                    var l_Player = l_kvp.Value.PhotonPlayer;
                    // On last-man-standing no cards are revealed. Otherwise, players still in the
                    // hand who did not win show both pocket cards and join the loser list.
                    if (aVictoryType != TableVictoryType.LastManStanding)
                    {
                        if (l_Player.State == PlayerState.Playing || l_Player.State == PlayerState.AllIn)
                        {
                            if (IsPlayerIsInWinner(l_Player, aVictoryInfoList))
                            {

                            }
                            else
                            {
                                PokerPlayer l_PlayerLoser = GetPokerPlayerByPhotonPlayer(l_Player);
                                l_PlayerLoser.UIPlayer.ShowCards(l_Player.PocketCards[0], l_Player.PocketCards[1]);                  
                                m_lstLooserPlayers.Add(l_PlayerLoser);
                            }
                        }
                    }

                    l_kvp.Value.UIPlayer.HideAllInAnimation();
                }

                // Losers are sorted from weakest to strongest hand strength, so the last index is
                // the best loser. That loser is compared against each winner.
                m_lstLooserPlayers.Sort(delegate (PokerPlayer a_p1, PokerPlayer a_p2) {
                    float l_fStrength = a_p1.PhotonPlayer.HandStrength - a_p2.PhotonPlayer.HandStrength;

                    if (l_fStrength == 0)
                    {
                        return 0;
                    }

                    return l_fStrength > 0 ? 1 : -1;
                });

                if(m_lstLooserPlayers.Count>0)
                {
                    // The best losing hand is built only with a full board of five cards.
                    if(_client.m_tableCards.Count>=5)
                    {
                        Card[] l_cards = new Card[]
                        {
                            m_lstLooserPlayers[m_lstLooserPlayers.Count - 1].PhotonPlayer.PocketCards[0],
                            m_lstLooserPlayers[m_lstLooserPlayers.Count - 1].PhotonPlayer.PocketCards[1],
                            _client.m_tableCards[0],
                            _client.m_tableCards[1],
                            _client.m_tableCards[2],
                            _client.m_tableCards[3],
                            _client.m_tableCards[4]
                        };

                        m_BestLooserHand = Poker.PokerHand.Create(l_cards);
                        m_BestLooserHand.CalculateHandType();
                    }
                }

                StartCoroutine(ShowVictory(aVictoryType, aVictoryInfoList));
            }
        }

        /// <summary>
        /// Runs the action once after the given number of seconds.
        /// </summary>
        IEnumerator WaitAndCall(float a_fDelay, System.Action a_Action)
        {
            yield return new WaitForSeconds(a_fDelay);
            a_Action();
        }

        /// <summary>
        /// A player counts as a winner when their seat matches the winner seat of any victory
        /// entry.
        /// </summary>
        bool IsPlayerIsInWinner(PhotonPlayer a_Player, List<TableVictoryInfo> aVictoryInfoList)
        {
			TableVictoryInfo l_Info;
			for (int i=0; i< aVictoryInfoList.Count; i++)
			{
				l_Info = aVictoryInfoList[i];
                if (l_Info.m_winner.Slot == a_Player.Slot)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Presents each victory entry in turn. Tournament entries show the bonus message and a
        /// winner animation with no pause between entries. Other entries show the result message,
        /// reveal the winner's cards, highlight the cards that beat the best losing hand, enlarge
        /// the winner and log the win. They then play a win or lose sound and wait one bookend
        /// delay before the next entry.
        /// </summary>
        IEnumerator ShowVictory(TableVictoryType aVictoryType, List<TableVictoryInfo> aVictoryInfoList, float waitTime = 0f)
        {
            yield return new WaitForSeconds(waitTime);

            float l_fShowVictoryWaitTime = _client.m_gameBookendDelay;

			TableVictoryInfo l_Info;
            PhotonPlayer l_Player;

            for (int i = 0; i < aVictoryInfoList.Count; i++)
            {
				l_Info = aVictoryInfoList[i];
                l_Player = l_Info.m_winner;
                if (aVictoryType == TableVictoryType.Tournament)
                {
                    PokerPlayer l_PlayerWinner = GetPokerPlayerByPhotonPlayer(l_Player);
                    if (l_PlayerWinner != null)
                    {
                        string l_strTourneyVictoryStr = l_PlayerWinner.PhotonPlayer.ProfileName + " GOT TOURNAMENT BONUS $" + l_Info.m_bonusAmount;
                        
                        _InGameUI.Table.TableMessageText = l_strTourneyVictoryStr;                       
                        _InGameUI.AddGameActionEntry(l_PlayerWinner.PhotonPlayer.ProfileAvatar, l_strTourneyVictoryStr);
                        l_PlayerWinner.UIPlayer.ShowWinAnimation("winner", l_fShowVictoryWaitTime);
                    }
                }
                else
                {
                    if (aVictoryType == TableVictoryType.LastManStanding)
                    {
                        StopCoroutine(SetTableMessageAndClearLater(LocalizationBase<string, TextData>.Get("allotherfolded"), l_fShowVictoryWaitTime));
                        StartCoroutine(SetTableMessageAndClearLater(LocalizationBase<string, TextData>.Get("allotherfolded"), l_fShowVictoryWaitTime));
                    }
                    else if (aVictoryType == TableVictoryType.Showdown)
                    {
                        StopCoroutine(SetTableMessageAndClearLater(THGame.getHandTypeString(l_Info.m_hand), l_fShowVictoryWaitTime));
                        StartCoroutine(SetTableMessageAndClearLater(THGame.getHandTypeString(l_Info.m_hand), l_fShowVictoryWaitTime));
                    }

                    bool bLocalPlayerIsWinner = false;
                    PokerPlayer player = GetPokerPlayerByPhotonPlayer(l_Info.m_winner);

                    if (l_Info.m_winner.IsLocal)
                    {
                        bLocalPlayerIsWinner = true;
                    }
                    else
                    {
                        if (aVictoryType != TableVictoryType.LastManStanding)
                        {
                            if (l_Info.m_winner.PocketCards.Count > 1)
                            {
                                player.UIPlayer.ShowCards(l_Info.m_winner.PocketCards[0], l_Info.m_winner.PocketCards[1]);
                            }
                        }
                    }

                    // With losers and a full board, the highlighted cards are the first N of the
                    // winner's evaluated hand, where N comes from comparing it with the best
                    // losing hand; otherwise the cards sent with the victory entry are used.
                    List<Card> lstCardsToHighlight = new List<Card>();
                    if (m_lstLooserPlayers.Count > 0 && _client.m_tableCards.Count >= 5)
                    {
                        Card[] l_WinnerCards = new Card[]
                        {
                            l_Info.m_winner.PocketCards[0],
                            l_Info.m_winner.PocketCards[1],
                            _client.m_tableCards[0],
                            _client.m_tableCards[1],
                            _client.m_tableCards[2],
                            _client.m_tableCards[3],
                            _client.m_tableCards[4]
                        };

                        var l_WinnerHand = Poker.PokerHand.Create(l_WinnerCards);
                        l_WinnerHand.CalculateHandType();

                        int l_iCount = Poker.GetWinningCardCount(l_WinnerHand, m_BestLooserHand);
                        for (int c = 0; c < l_iCount; c++)
                        {
                            lstCardsToHighlight.Add(l_WinnerHand.Cards[c]);
                        }
                    }
                    else
                    {
                        lstCardsToHighlight.AddRange(l_Info.m_cards);
                    }

                    // Every table card is raised; the third argument separates cards in the
                    // winning set from the rest.
                    for (int j = _client.m_tableCards.Count - 1; j >= 0; j--)
                    {
                        if (isInCards(_client.m_tableCards[j], lstCardsToHighlight))
                        {
                            _InGameUI.Table.RaiseUpTableCard(j, true);
                        }
                        else
                        {
                            _InGameUI.Table.RaiseUpTableCard(j, true, true);
                        }
                    }


                    if (isInCards(l_Info.m_winner.PocketCards[0], lstCardsToHighlight))
                    {
                        player.UIPlayer.Cards[0].RaiseUp(true);
                    }

                    if (isInCards(l_Info.m_winner.PocketCards[1], lstCardsToHighlight))
                    {
                        player.UIPlayer.Cards[1].RaiseUp(true);
                    }


                    player.UIPlayer.setScaleBig();
                    // Undoes the enlargement and card highlights after the same wait that
                    // ShowVictory pauses for.
                    StartCoroutine(WaitAndCall(l_fShowVictoryWaitTime, player.UIPlayer));
                    player.UIPlayer.ShowWinAnimation("winner", l_fShowVictoryWaitTime);


                    string l_strVictoryStr = string.Format(LocalizationBase<string, TextData>.Get("game_action_winner"), player.PhotonPlayer.ProfileName, l_Info.m_amount, THGame.getHandTypeString(l_Info.m_hand));
                    _InGameUI.AddGameActionEntry(player.PhotonPlayer.ProfileAvatar, l_strVictoryStr);

                    if (bLocalPlayerIsWinner)
                    {
                        SoundManager.Instance.Play("win_orchestral");
                        Game.Vibrate();
                    }
                    else
                    {
                        SoundManager.Instance.Play("lose_orchestral");
                    }

                                
                    yield return new WaitForSeconds(l_fShowVictoryWaitTime);
                    
                       
                }     
            }
        }

        /// <summary>
        /// Runs after a victory display to reset all table cards, the winner's enlargement and
        /// darkening, and the winner's raised pocket cards.
        /// </summary>
        IEnumerator WaitAndCall(float a_fDelay, IUIPlayer a_player)
        {
            yield return new WaitForSeconds(a_fDelay);
            _InGameUI.Table.RaiseUpTableCard(-1, false, true);
            _InGameUI.Table.RaiseUpTableCard(-1, false, false);
            a_player.setScaleNormal();
            a_player.Cards[1].Darken(false);
            a_player.Cards[0].Darken(false);
            a_player.Cards[0].RaiseUp(false);
            a_player.Cards[1].RaiseUp(false);
        }

        /// <summary>
        /// Compares with Card's == operator, so the result depends on how Card defines equality.
        /// </summary>
        bool isInCards(Card a_card, List<Card> a_cards)
        {
            foreach (Card l_card in a_cards)
            {
                if (l_card == a_card)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Hides action labels. A forced clear affects every cached player; otherwise folded,
        /// all-in and waiting players keep their labels.
        /// </summary>
        void ClearActions(bool a_bForceClear = false)
        {

		    PokerPlayer l_kvpValue;
			foreach (KeyValuePair<string, PokerPlayer> l_kvp in m_gamePlayers)
            {
				l_kvpValue = l_kvp.Value;
				if (a_bForceClear || 
					(l_kvpValue.PhotonPlayer.State != PlayerState.Folded
					&& l_kvpValue.PhotonPlayer.State != PlayerState.AllIn
					&& l_kvpValue.PhotonPlayer.State != PlayerState.Waiting))
                {
					l_kvpValue.UIPlayer.HideActions();
                }
            }
        }

        /// <summary>
        /// Animates the bets of active players into the pot over the given time, then clears their
        /// action labels with the non-forced rule.
        /// </summary>
        void CollectMoneyToPot(float a_fDuration)
        {
            PokerPlayer l_kvpValue;
			foreach (KeyValuePair<string, PokerPlayer> l_kvp in m_gamePlayers)
            {
				l_kvpValue = l_kvp.Value;
				if (l_kvpValue.PhotonPlayer.State != PlayerState.Folded
					&& l_kvpValue.PhotonPlayer.State != PlayerState.AllIn
					&& l_kvpValue.PhotonPlayer.State != PlayerState.Waiting)
                {
					l_kvpValue.UIPlayer.CollectMoneyToPot(a_fDuration);
                }
            }

            StartCoroutine(WaitAndHideActions(a_fDuration));
        }

        IEnumerator WaitAndHideActions(float a_fDuration)
        {
            yield return new WaitForSeconds(a_fDuration);
            ClearActions();
        }

        void ClearButtonTypeForAllPlayer()
        {
            foreach (KeyValuePair<string, PokerPlayer> l_kvp in m_gamePlayers)
            {
                l_kvp.Value.UIPlayer.ButtonType = ButtonType.None;
            }
        }

        /// <summary>
        /// Resets every non-null UI slot, occupied or not, and hides all preselect buttons; unlike
        /// ClearTable it does not depend on the player cache.
        /// </summary>
        void ResetPlayerUI()
        {
            foreach (IUISlot l_Slot in _InGameUI.Table.Slots)
            {
                if (l_Slot != null)
                {
                    l_Slot.Player.HideSpeakBubble();
                    l_Slot.Player.setScaleNormal();
                    l_Slot.Player.SetNonSemiTransparent();
                    l_Slot.Player.ButtonType = ButtonType.None;
                    l_Slot.Player.HideAction();
                }
            }

            _InGameUI.HidePreselectButtons(EPreSelectUIActions.PreSelectAll);
        }

        /// <summary>
        /// Resets each cached player's visuals and status text, hides the table cards and sets the
        /// pot display to 0.
        /// </summary>
        void ClearTable()
        {
            PokerPlayer l_kvpValue;
			foreach (KeyValuePair<string, PokerPlayer> l_kvp in m_gamePlayers)
            {
				l_kvpValue = l_kvp.Value;
				l_kvpValue.ClearStatusString();
				l_kvpValue.UIPlayer.HideCards();
				l_kvpValue.UIPlayer.HideWinAnimation();
				l_kvpValue.UIPlayer.HideAllInAnimation();
				l_kvpValue.UIPlayer.HideTimer();
				l_kvpValue.UIPlayer.setScaleNormal();
				l_kvpValue.UIPlayer.HideActions();
				l_kvpValue.UIPlayer.SetNonSemiTransparent();
				l_kvpValue.UIPlayer.ButtonType = ButtonType.None;
            }
            
            _InGameUI.Table.HideTableCards();
            _InGameUI.Table.PotAmount = 0;
        }

        /// <summary>
        /// Checks seated players by comparing each UID with the given PlayFab ID; null entries and
        /// null players are skipped.
        /// </summary>
        bool isPlayerPlayingOnCurrentTable(string a_strPlayFabID)
        {
            foreach (KeyValuePair<string, PokerPlayer> l_kvp in m_gamePlayers)
            {
                if (l_kvp.Value != null)
                {
                    if (l_kvp.Value.PhotonPlayer != null)
                    {
                        if (l_kvp.Value.PhotonPlayer.UID == a_strPlayFabID)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        protected override void onDealerSpeak(string aMessage)
        {
            _InGameUI.OnDealerSpeaks(aMessage);
        }

        /// <summary>
        /// Shows the gain on the player's slot. For the local player, the level bar is set to
        /// XPCurrent / XPNextLevel, so 300 of 1,200 gives 0.25.
        /// </summary>
        protected override void onPlayerXPIncreased(PhotonPlayer aPlayer, int aXP)
        {
            PokerPlayer l_TablePlayer = GetPokerPlayerByPhotonPlayer(aPlayer);
            l_TablePlayer.UIPlayer.showXP("+" + aXP + "xp");
            if(aPlayer == _client.LocalPhotonPlayer)
            {
                float l_fPlayerLevelSlider = 0;
                if(_client.LocalPhotonPlayer.XPCurrent == 0)
                {
                    l_fPlayerLevelSlider = 0;
                }
                l_fPlayerLevelSlider = 1f / ((float)_client.LocalPhotonPlayer.XPNextLevel / (float)_client.LocalPhotonPlayer.XPCurrent);
                _InGameUI.PlayerLevelSlider = l_fPlayerLevelSlider;
            }
        }
        /// <summary>
        /// Shows the new level on the slot and, for the local player, updates the level label.
        /// </summary>
        protected override void onPlayerLevelIncreased(PhotonPlayer aPlayer, int aNewLevel)
        {
            PokerPlayer l_TablePlayer = GetPokerPlayerByPhotonPlayer(aPlayer);
            l_TablePlayer.UIPlayer.showXP("Level " + aNewLevel);
            if (aPlayer == _client.LocalPhotonPlayer)
            {
                _InGameUI.PlayerLevelText = string.Format(LocalizationBase<string, TextData>.Get("ingamelevelformat"), aNewLevel);
            }
        }
        /// <summary>
        /// Shows the new title in the same slot text used for XP gains.
        /// </summary>
        protected override void onPlayerTitleChanged(PhotonPlayer aPlayer, string aNewTitle)
        {
            PokerPlayer l_TablePlayer = GetPokerPlayerByPhotonPlayer(aPlayer);
            l_TablePlayer.UIPlayer.showXP("" + aNewTitle);
        }
    }
}
