/*
 * Runs the poker main menu as a game state. Init looks up the UI screens once and hooks their
 * callbacks to this class. OnEnter fills those screens from AccountManager, may show rating or
 * free-chip prompts, and starts a repeating stat ticker; OnExit stops the ticker and clears the
 * client listener. A play request goes through table options and the buy-in screen, and a chip
 * check diverts to the IAP shop whenever the player cannot cover the minimum. Holdem mode asks the
 * client for a table list and fills each city when onGameListRetrievalAttempt reports back. Some
 * UI handles are static so static entry points can refresh screens, which means Init must have run
 * before those entry points are used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GaltaRio.TexasHoldem.UI;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.Services;
using GaltaRio.TexasHoldem.Localization;
using System.Linq;

namespace GaltaRio.TexasHoldem
{
    public class StateMainMenu : StateTHBase
    {
        /// <summary>
        /// Player-vault key that marks the social-center intro dialog as seen. OnClickShowSocial
        /// writes the string "true" under it and reads it back with bool.TryParse.
        /// </summary>
        private const string SOCIAL_CENTER_DIALOG_SHOWN = "social_dialog_shown";

        /// <summary>
        /// These handles are static because static members such as ShowProfileScreen,
        /// SetupIAPScreen and onPlayerDataRetriveComplete use them without an instance. They are
        /// only assigned in Init, so those static calls need Init to have run first.
        /// </summary>
        private static IMainMenuUI _MainMenuUI;
        private static IPlayerProfileUI _PlayerProfileUI;
        private ISettingUI _SettingUI;
        private ISocialUI _SocialUI;
        private ILeaderboardUI _LeaderboardUI;
        private IInviteScreenUI _InviteScreenUI;
        private static IHoldemUI _HoldemUI;
        private static IIAPUI _IAPUI;
        private IVipScreenUI _VipScreenUI;

        /// <summary>
        /// Static, so the first-login rate-us campaign dialog appears at most once per process,
        /// however many times the menu is entered.
        /// </summary>
        private static bool RateUsCampaignHackUsed { get; set; }

        /// <summary>
        /// Other code sets this flag. The next OnEnter then skips the rating and free-chip prompts
        /// once and clears it, so one error suppresses exactly one round of prompts.
        /// </summary>
        public static bool FacedSomeErrorInGame { get; set; }

        /// <summary>
        /// Resolves each UI interface through UIManager and registers this state's handlers on it.
        /// The _MainMenuUI and m_BuyInScreen calls need the implementors and the serialized buy-in
        /// screen to exist, or they fail on a null reference.
        /// </summary>
        protected override void Init()
        {
            // Base setup runs before any UI lookup.
            base.Init();

            _MainMenuUI = UIManager.GetImplementor<IMainMenuUI>();
            _PlayerProfileUI = UIManager.GetImplementor<IPlayerProfileUI>();
            _SettingUI = UIManager.GetImplementor<ISettingUI>();
            _SocialUI = UIManager.GetImplementor<ISocialUI>();
            _LeaderboardUI = UIManager.GetImplementor<ILeaderboardUI>();
            _InviteScreenUI = UIManager.GetImplementor<IInviteScreenUI>();
            _VipScreenUI = UIManager.GetImplementor<IVipScreenUI>();
            _HoldemUI = UIManager.GetImplementor<IHoldemUI>();
            _IAPUI = UIManager.GetImplementor<IIAPUI>();

            // Each Set...Callback call gives a screen a handler from this class. Renaming or
            // removing a handler here silently disconnects that button.
            _MainMenuUI.SetPlayGameCallback(OnClickPlayGame);
            _MainMenuUI.SetShowProfileScreenCallback(OnClickShowProfile);
            _MainMenuUI.SetShowSettingScreenCallback(OnClickShowSetting);
            _MainMenuUI.SetShowSocialScreenCallback(OnClickShowSocial);
            _MainMenuUI.SetShowLeaderboardScreenCallback(OnClickShowLeaderboard);
            _MainMenuUI.SetShowIAPScreenCallback(OnClickShowIAP);
            _MainMenuUI.SetShowInviteScreenCallback(OnClickShowInviteScreen);
            _MainMenuUI.SetShowReferralScreenCallback(OnClickShowReferralScreen);
            _MainMenuUI.SetClickRateUsCallback(OnClickRateUs);
            _MainMenuUI.SetClickPlayVideoCallback(()=>{MessageBoxPresets.ShowGetFreeChipMessageIfAvilable(false);});
            _MainMenuUI.SetClickiOSStoreBadgeCallback(()=>{Game.OnClickOpeniOSWebLink();});
            _MainMenuUI.SetClickAndroidStoreBadgeCallback(()=>{Game.OnClickOpenAndroidWebLink();});
            _MainMenuUI.SetTableOptionsTableSliderChangeCallback(OnTableOptionsTableSliderChange);
            _MainMenuUI.SetToggleTableOptionsMaxBuyInCallback(OnToggleTableOptionsMaxBuyIn);
            _MainMenuUI.SetToggleTableOptionsAutoRebuyCallback(OnToggleTableOptionsAutoRebuy);
            _MainMenuUI.SetShowTableOptionsScreenCallback(OnShowTableOptionsScreen);
            _MainMenuUI.SetTableOptionsConfirmCallback(OnTableOptionsConfirm);

            m_BuyInScreen.SetConfirmButtonCallback(OnBuyInConfirm);
            m_BuyInScreen.SetTableSliderChangeCallback(OnBuyInSliderChange);

            _PlayerProfileUI.SetEditedPlayerNameCallback(OnEditedPlayerName);
            _PlayerProfileUI.SetEditedPlayerAvatarCallback(OnEditedPlayerAvatar);

            _SettingUI.SetFacebookLogInOutCallback(OnClickSettingScreenFacebookLogInLogOut);
            // Account information closes settings first so the profile screen is not shown over
            // it.
            _SettingUI.SetAccountInformationCallback(
                ()=>{
                    _SettingUI.Hide();
                    ShowProfileScreen();
                });
            _SettingUI.SetCustomerSupportLegalCallback(OnClickCustomerSupportLegal);
            _SettingUI.SetOnTnCButtonCallback(OnClickTnCButton);
            _SettingUI.SetOnHandStrengthHelpButtonCallback(OnClickHandStrengthHelpButton);
            _SettingUI.SetVibrationCallback(OnSetVibration);
            _SettingUI.SetVolumeCallback(OnSetVolume);

            // Create and Enter share one handler; it reads whatever code text the VIP screen
            // holds.
            _VipScreenUI.SetOnClickCreateCallback(onClickPlayVipGame);
            _VipScreenUI.SetOnClickEnterCallback(onClickPlayVipGame);

            _InviteScreenUI.SetInviteButtonPressedCallback(OnClickCustomInvite);

            // Uses +=, so every call to Init adds one more subscription to the player-data event.
            AccountManager.onPlayerDataUpdated += new AccountManager.PlayerDataUpdatedEvent(onPlayerDataUpdateComplete);

            // A plain assignment replaces any delegate AdColonyManager held before, so only this
            // state receives ad reward results.
            SingletonBehaviour<AdColonyManager>.Instance.onAdRewardComplete = new AdColonyManager.RewardCompletionDelegate(onAdRewardComplete);
        }


        /// <summary>
        /// Entering the menu: it claims the client listener, shows the menu exclusively, refreshes
        /// the menu and settings screens, then runs the one-time campaign and prompt checks.
        /// </summary>
        protected override void OnEnter()
        {
            base.OnEnter();

            // Routes client callbacks such as onGameListRetrievalAttempt to this state while it is
            // active. OnExit sets it back to null.
            _client.m_listener = this;

            // The menu is shown before its fields are filled; SetupMainMenuScreen writes into the
            // now-visible screen.
            _MainMenuUI.ShowExclusive();
            SetupMainMenuScreen();
            SetupSettingsScreen();

            PerformTeenPattiHackForShwoingCampaignMessages();

            // Rating and free-chip prompts depend on the entry count matching a configured
            // interval, and both can appear on the same entry. After an error neither is checked,
            // and the flag is reset instead.
            if (!FacedSomeErrorInGame) {
                if (IsGoodTimeToShowRatingMessage()) {
                    Helpers.showRatingQuery();
                }
                if (IsGoodTimeToShowV4VCAutoDialog()) {
                    MessageBoxPresets.ShowGetFreeChipMessageIfAvilable(true);
                }
            } else {
                FacedSomeErrorInGame = false;
            }

            // Starts after one second and repeats every GameStatSwitchingDelay seconds. The method
            // is named by string, so renaming UpdateGameStats breaks this call and the
            // CancelInvoke in OnExit without a compile error.
            InvokeRepeating("UpdateGameStats", 1.0f, Game.GameConfig.GameStatSwitchingDelay);
            Game.showBonuses();
        }

        /// <summary>
        /// Copies chips, avatar, name, level and level progress from AccountManager onto the main
        /// menu. It then refreshes the Holdem lock state and the buy-in captions on the mode
        /// buttons.
        /// </summary>
        private void SetupMainMenuScreen()
        {
            // Chips are shown with DigitGroup3 grouping and no currency symbol here. The profile
            // and IAP screens format the same number differently.
            _MainMenuUI.PlayerCoinsText = SingletonBehaviour<AccountManager>.Instance.PlayerChips.ToString().DigitGroup3();
            _MainMenuUI.PlayerAvatarURL = SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL;
            _MainMenuUI.PlayerNameText = SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName;
            _MainMenuUI.PlayerLevelText = SingletonBehaviour<AccountManager>.Instance.PlayerLevel.ToString();
            _MainMenuUI.PlayerLevelSlider = SingletonBehaviour<AccountManager>.Instance.PlayerLevelUpFraction;
            // Guest accounts get the guest variant of the menu.
            _MainMenuUI.SetupMenuForGuest = (SingletonBehaviour<AccountManager>.Instance.AccountType == PlayFabManager.AccountType.GUEST);

            UIUpdateForHoldem();
            SetupMainMenuGameOptionInfo();
        }

        /// <summary>
        /// Each mode button shows the max buy-in of the table currently selected for that mode. The
        /// value is formatted as the localized "$" symbol plus a currency string, inserted into the
        /// "mode_btn_text_buy_in" template.
        /// </summary>
        private void SetupMainMenuGameOptionInfo()
        {
            long maxBuyIn = Game.GetTableOptionsSelectedTable(THGame.GameModes.QuickPlay).MaxBuyIn;
            _MainMenuUI.QuickPlayTableInfo = string.Format(LocalizationBase<string, TextData>.Get("mode_btn_text_buy_in", string.Empty), LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(maxBuyIn));

            maxBuyIn = Game.GetTableOptionsSelectedTable(THGame.GameModes.Tournament).MaxBuyIn;
            _MainMenuUI.TournamentTableInfo = string.Format(LocalizationBase<string, TextData>.Get("mode_btn_text_buy_in", string.Empty), LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(maxBuyIn));
        }

        /// <summary>
        /// Static and true at start, so the guest avatar picker is filled only once per process. A
        /// later call skips the rebuild even when the config list has changed.
        /// </summary>
        private static bool _SetupAvatarScreen = true;
        /// <summary>
        /// Fills the profile screen from AccountManager on every call. Only guests can edit the
        /// name and only guests get the avatar list.
        /// </summary>
        private static void SetupProfileScreen()
        {
            _PlayerProfileUI.PlayerNameText = SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName;
            _PlayerProfileUI.PlayerNameTextEditable = (SingletonBehaviour<AccountManager>.Instance.AccountType == PlayFabManager.AccountType.GUEST);
            _PlayerProfileUI.PlayerCoinsText = LocalizationBase<string, TextData>.Get("$", string.Empty) + " " + SingletonBehaviour<AccountManager>.Instance.PlayerChips.ToString().DigitGroup3();
            _PlayerProfileUI.PlayerAvatarURL = SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL;
            _PlayerProfileUI.PlayerLevelText = SingletonBehaviour<AccountManager>.Instance.PlayerLevel.ToString();
            _PlayerProfileUI.PlayerGamesPlayedText = SingletonBehaviour<AccountManager>.Instance.PlayerGamesPlayed.ToString();
            // The win rate is won divided by played times 100, formatted with ".0". For example, 3
            // wins in 8 games gives 37.5 and 1 in 3 gives "33.3". When played or won is zero, the
            // literal "0" is used, which also avoids dividing by zero.
            _PlayerProfileUI.PlayerGamesWonText = string.Format(LocalizationBase<string, TextData>.Get("gameswonformat", string.Empty), SingletonBehaviour<AccountManager>.Instance.PlayerGamesWon,
                (SingletonBehaviour<AccountManager>.Instance.PlayerGamesPlayed > 0 && SingletonBehaviour<AccountManager>.Instance.PlayerGamesWon > 0) ?
                ((float)SingletonBehaviour<AccountManager>.Instance.PlayerGamesWon / (float)SingletonBehaviour<AccountManager>.Instance.PlayerGamesPlayed * 100.0f).ToString(".0") : "0");

            long value;
            // An empty biggest-win string shows "-". A string that does not parse as long leaves
            // whatever text the screen already had, because neither branch runs.
            if(string.IsNullOrEmpty(SingletonBehaviour<AccountManager>.Instance.PlayerBiggestWin))
            {
                _PlayerProfileUI.PlayerBiggestWinText = "-";
            }
            else if (long.TryParse(SingletonBehaviour<AccountManager>.Instance.PlayerBiggestWin, out value))
            {
                _PlayerProfileUI.PlayerBiggestWinText = LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(value);
            }
            // The biggest-loss field follows the same rules as biggest win: empty shows "-", and
            // an unparsable value leaves the old text.
            if (string.IsNullOrEmpty(SingletonBehaviour<AccountManager>.Instance.PlayerBiggestLoss))
            {
                _PlayerProfileUI.PlayerBiggestLossText = "-";
            }
            else if (long.TryParse(SingletonBehaviour<AccountManager>.Instance.PlayerBiggestLoss, out value))
            {
                _PlayerProfileUI.PlayerBiggestLossText = LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(value);
            }
            _PlayerProfileUI.PlayerBestHandText = SingletonBehaviour<AccountManager>.Instance.PlayerBestHandType;
            _PlayerProfileUI.PlayerBestHandCards = SingletonBehaviour<AccountManager>.Instance.PlayerBestHandCards;
            _PlayerProfileUI.PlayerIDText = SingletonBehaviour<AccountManager>.Instance.PlayfabID;

            // The flag is cleared before the entries are added, so the list is built a single time
            // even for a later guest session.
            if (_SetupAvatarScreen && SingletonBehaviour<AccountManager>.Instance.AccountType == PlayFabManager.AccountType.GUEST)
            {
                _SetupAvatarScreen = false;
                _PlayerProfileUI.ClearAvatarEntries();
                foreach (string Avtar in GameConfigLoader.AvatarListConfig.AvatarURLList)
                {
                    _PlayerProfileUI.AddAvatarSelectEntry(Avtar);
                }
            }
        }

        /// <summary>
        /// Settings shows the app version, a login or logout label that depends on whether the
        /// account is Facebook, and the stored vibration and volume. VibrationOff is stored
        /// inverted, so the toggle is its negation.
        /// </summary>
        private void SetupSettingsScreen()
        {
            _SettingUI.VersionText = Application.version;
            _SettingUI.FacebookButtonText = (SingletonBehaviour<AccountManager>.Instance.AccountType == PlayFabManager.AccountType.FACEBOOK) ? LocalizationBase<string, TextData>.Get("logout", string.Empty) : LocalizationBase<string, TextData>.Get("login", string.Empty);
            _SettingUI.VibrationToggle = !THGame.GameSettings.VibrationOff;
            _SettingUI.VolumeSlider = THGame.GameSettings.SoundVolume;
        }

        /// <summary>
        /// Reverses OnEnter: it drops the client listener, stops the stat ticker by the same
        /// method-name string, and hides the menu.
        /// </summary>
        protected override void OnExit()
        {
            base.OnExit();
            _client.m_listener = null;

            CancelInvoke("UpdateGameStats");

            _MainMenuUI.Hide();
        }

        #region UI_Callbacks

        /// <summary>
        /// Writes "hasRated" = "1" only when no rated value exists yet, so a "2" written by the
        /// campaign path is kept. It then opens the store rating flow and shows a thank-you box
        /// three seconds later.
        /// </summary>
        public void OnClickRateUs()
        {
            if (THGame.IsLoginNewlyCreated && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
            {
                if(string.IsNullOrEmpty(SingletonBehaviour<AccountManager>.Instance.HasPlayerRatedValue))
                {
                    SingletonBehaviour<AccountManager>.Instance.updateUserData("hasRated", "1", false);
                }
            }
            else
            {
                if(string.IsNullOrEmpty(SingletonBehaviour<AccountManager>.Instance.HasPlayerRatedValue))
                {
                    SingletonBehaviour<AccountManager>.Instance.updateUserData("hasRated", "1", false);
                }
            }

            Game.onClickRateUs();
            // Invoked by name after three seconds; renaming ShowRatingThanks breaks this call
            // silently.
            Invoke("ShowRatingThanks", 3.0f);
        }

        private void ShowRatingThanks()
        {
            MessageBox.ShowOK("rating_ttl_thanks_nochips", "rating_msg_thanks_nochips", "msg_btn_ok", null, true);
        }

        /// <summary>
        /// Runs two independent checks on each menu entry. A newly created login with the campaign
        /// enabled gets one rate prompt per process. A newly created Facebook login also fetches
        /// friends and sends each of them a new-login push notification.
        /// </summary>
        private void PerformTeenPattiHackForShwoingCampaignMessages()
        {
            if (THGame.IsLoginNewlyCreated && THGame.NewUserRateUsCampaignEnabled && !RateUsCampaignHackUsed)
            {
                RateUsCampaignHackUsed = true;
                // The callback gets true for the rate button. "Later" does nothing, and because
                // the flag was set before the box opened it will not ask again this process.
                MessageBox.ShowOKCancel("rating_ttl_android_first_login", "rating_msg_android_first_login", "rating_btn_rate", "rating_btn_later", (bool a_Action) =>
                {
                    if (a_Action)
                    {
                        MessageBox.ShowOK("rating_ttl_thanks", "rating_msg_thanks", "msg_btn_ok");
                        OnRateUsCampaignHackButtonPressed();
                    }
                });
            }

            if((SingletonBehaviour<AccountManager>.Instance.AccountType == PlayFabManager.AccountType.FACEBOOK) && THGame.IsLoginNewlyCreated)
            {
                // When the callback receives a null list, nothing is sent. Each friend gets a
                // separate notification call with a one-element id array.
                SingletonBehaviour<AccountManager>.Instance.FBGetFriends((List<PlayFab.ClientModels.FriendInfo> a_data)=>
                    {
                        if(a_data != null)
                        {
                            foreach (PlayFab.ClientModels.FriendInfo playfabFriendInfo in a_data)
                            {
                                PushNotificationManager.Instance.SendNewFBLoginNotification(new string[] { playfabFriendInfo.FriendPlayFabId });
                            }
                        }
                    }, false);
            }
        }

        /// <summary>
        /// Marks the user as rated with "2", which the campaign path writes without checking an
        /// existing value. It then opens the rating flow.
        /// </summary>
        private void OnRateUsCampaignHackButtonPressed()
        {
            SingletonBehaviour<AccountManager>.Instance.updateUserData("hasRated", "2", false);
            Game.onClickRateUs();
        }

        /// <summary>
        /// True only when the entry count is one of the listed values. For example, if
        /// RateDialogIntervals holds 3 and 10, the prompt can appear at counts 3 and 10 and at no
        /// others.
        /// </summary>
        private bool IsGoodTimeToShowRatingMessage()
        {
            return THGame.RateDialogIntervals.Contains(THGame.GotInToTheGameCount);
        }

        /// <summary>
        /// Needs both the config switch and an interval match. With EnableV4VCAutoDialogs off, the
        /// list is never consulted.
        /// </summary>
        private bool IsGoodTimeToShowV4VCAutoDialog()
        {
            return (THGame.Instance.GameConfig.EnableV4VCAutoDialogs && THGame.V4VCAutoDialogIntervals.Contains(THGame.GotInToTheGameCount));
        }

        /// <summary>
        /// Hides the VIP screen before starting, so its code text is read after Hide; Hide must not
        /// clear CodeText.
        /// </summary>
        public void onClickPlayVipGame()
        {
            _VipScreenUI.Hide();
            Game.OnPlayVipGame(_VipScreenUI.CodeText);
        }

        /// <summary>
        /// Maps a mode string to an action. "VIP" opens the code screen, "Tournament" and "Holdem"
        /// start their flows, and any other string, including "QuickPlay" from
        /// GameModes.ToString(), falls through to quick play.
        /// </summary>
        public void OnClickPlayGame(string a_gameMode)
        {
            switch (a_gameMode)
      		{
            case "VIP":
              _VipScreenUI.Show();
              break;
            case "Tournament":
                Game.OnPlayTounamentGame();
          			break;
            case "Holdem":
                // An empty city list counts as locked and shows "-" as the unlock level.
                if (IsHoldemModeUnloked()) {
                    ShowHoldemUI();
                } else {
                    MessageBox.ShowOK(LocalizationBase<string, TextData>.Get("gamemode_holdem", string.Empty), string.Format(LocalizationBase<string, TextData>.Get("mode_is_locked", string.Empty), Game.HoldemData.Cities.Length > 0 ? (object)Game.HoldemData.Cities[0].UnlockLevel : "-"), "OK", null, false);
                }
          			break;
            default:
                Game.OnQuickPlayGame();
                break;
      		}
        }

        /// <summary>
        /// Static so other code can open the profile. It refreshes the profile data before showing
        /// the screen, so the stats are current.
        /// </summary>
        public static void ShowProfileScreen()
        {
            SetupProfileScreen();
            SoundManager.Instance.Play("click");
            _PlayerProfileUI.Show();
        }

        public void OnClickShowProfile()
        {
            ShowProfileScreen();
        }

        public void OnClickShowSetting()
        {
            _SettingUI.Show();
        }

        /// <summary>
        /// The referral dialog reports one char: 'w', 'f' and 'o' start the matching invite, and
        /// 'c' or any unlisted char does nothing. The bonus amount comes from config. The Facebook
        /// option depends on the account type, and the last flag is false when the device model
        /// contains "iPad".
        /// </summary>
        public void OnClickShowReferralScreen()
        {
            System.Action<char> onReferralOptionSelected = delegate(char option) {
                switch (option) {
                    case 'c':
                        break;
                    case 'w':
                        //Send WhatsApp Dialog
                        Game.onClickReferralInviteWhatsApp();
                        break;
                    case 'f':
                        //Send FB App Request
                        Game.onClickReferralInviteFacebook();
                        break;
                    case 'o':
                        //Send Email Or SMS Or Others
                        Game.onClickReferralInviteOther();
                        break;
                }
            };
            PlayFabManager.AccountType accountType = SingletonBehaviour<AccountManager>.Instance.AccountType;
            MessageBoxPresets.ShowReferralUI(Game.GameConfig.ReferralBonusAmount, onReferralOptionSelected, (accountType == PlayFabManager.AccountType.FACEBOOK), !SystemInfo.deviceModel.Contains("iPad"));
        }

        /// <summary>
        /// Number of uninvited friends the invite list was last built with. The start value of -1
        /// can never equal a real count, so the first SetupInviteScreen always builds the list.
        /// </summary>
        private int m_FriendCount = -1;

        /// <summary>
        /// The screen is shown first and filled afterwards, so it appears immediately and the
        /// entries arrive in the same call.
        /// </summary>
        private void OnClickShowInviteScreen()
        {
            _InviteScreenUI.Show();
            SetupInviteScreen();
        }

        /// <summary>
        /// Counts uninvited friends from the current Facebook page and rebuilds the entries only
        /// when that count differs from m_FriendCount. The first 50 uninvited friends start
        /// checked. For example, with 70 uninvited friends and m_FriendCount at -1, 70 entries are
        /// added, 50 of them checked, and m_FriendCount becomes 70.
        /// </summary>
        private void SetupInviteScreen()
        {
            _InviteScreenUI.TitleText = LocalizationBase<string, TextData>.Get("invite_scr_title_msg", string.Empty);

            FacebookManager.InvitableFriendsData friendData = SingletonBehaviour<FacebookManager>.Instance.GetInvitableFriends(Game.GameConfig.FriendsFetchedPerPage);

            List<IInviteScreenEntryUIData> entries = new List<IInviteScreenEntryUIData>();

            // The loading indicator is turned off before the list is built, whether or not entries
            // are added.
            _InviteScreenUI.ShowLoading(false);

            int friendCount = 0;

            foreach (var item in friendData.FriendList)
            {
                if (item.IsInvited)
                    continue;
                friendCount++;
            }

            // An unchanged count means an unchanged list, so the UI keeps its existing entries and
            // checks.
            if (m_FriendCount != friendCount)
            {
                int i = 0;
                foreach (var item in friendData.FriendList)
                {
                    if (item.IsInvited)
                        continue;

                    entries.Add(new InviteScreenFriendUIEntry());

                    int index = entries.Count - 1;
                    entries[index].ID = item.FBID;
                    entries[index].DisplayName = item.FullName;
                    entries[index].Avatar = item.AavatarURL;
                    entries[index].TextOnRight = string.Empty;
                    // i counts only uninvited friends, so the first 50 of them are preselected no
                    // matter how many invited friends sit before them.
                    entries[index].SelectedCheck = (i < 50);
                    i++;
                }
                m_FriendCount = i;
                _InviteScreenUI.AddEntries(entries);
            }
        }

        /// <summary>
        /// Sends one Facebook app request to at most 50 of the checked friends; any further
        /// selected friends are ignored this round. Only on an OK result does it update the list
        /// state and log the event.
        /// </summary>
        public void OnClickCustomInvite()
        {
            List<IInviteScreenEntryUIData> selectedFriendList = _InviteScreenUI.GetSelectedFriends();

            // theChoosenOnes mirrors toIDs so the callback knows which entries to mark once the
            // request succeeds.
            List<IInviteScreenEntryUIData> theChoosenOnes = new List<IInviteScreenEntryUIData>(50);
            List<string> toIDs = new List<string>(50);
            foreach (IInviteScreenEntryUIData data in selectedFriendList)
            {
                toIDs.Add(data.ID);
                theChoosenOnes.Add(data);
                if (toIDs.Count >= 50)
                    break;
            }

            SingletonBehaviour<FacebookManager>.Instance.AppRequest(LocalizationBase<string, TextData>.Get("fb_apprequest_text", string.Empty), toIDs.ToArray(), null, null, 0, string.Empty, LocalizationBase<string, TextData>.Get("game_title", string.Empty), (FacebookManager.ResultCode result, string aError) =>
            {
                if (result == FacebookManager.ResultCode.OK)
                {
                    _InviteScreenUI.Hide();

                    // Each invited friend is marked on the UI data and on the matching
                    // FacebookManager entry, and removed from the screen. Decrementing
                    // m_FriendCount keeps it equal to the new uninvited count, so the next
                    // SetupInviteScreen sees no change and does not rebuild.
                    foreach (IInviteScreenEntryUIData data in theChoosenOnes)
                    {
                        data.IsInvited = true;
                        FacebookManager.InvitableFriendsData friendData = SingletonBehaviour<FacebookManager>.Instance.GetInvitableFriends(Game.GameConfig.FriendsFetchedPerPage);
                        foreach (var item in friendData.FriendList)
                        {
                            if (item.FBID == data.ID)
                            {
                                item.IsInvited = true;
                                _InviteScreenUI.RemoveEntry(data.ID);
                                m_FriendCount--;
                            }
                        }
                    }

                    // Checks the first 50 friends that are still uninvited, so another invite
                    // round can be sent right away.
                    int i = 0;
                    FacebookManager.InvitableFriendsData invitFriendData
                        = SingletonBehaviour<FacebookManager>.Instance.GetInvitableFriends(Game.GameConfig.FriendsFetchedPerPage);

                    foreach (var item in invitFriendData.FriendList)
                    {
                        if (item.IsInvited)
                            continue;

                        _InviteScreenUI.SetSelected(item.FBID, (i < 50));
                        i++;
                        if (i == 50)
                            break;
                    }

                    // Reports the Facebook channel and the number of friends actually sent.
                    SingletonBehaviour<BranchIOManager>.Instance.sendCustomEvent("on_invited",
                        new Dictionary <string,object>{
                            {"channel", "facebook"},
                            {"count", theChoosenOnes.Count}
                        });
                }
            });
        }

        #region IAP Callbacks

        /// <summary>
        /// Static entry for the shop. It shows chips as the "$" symbol plus a currency string, then
        /// starts the item coroutine on THBehaviour, since a static method has no MonoBehaviour of
        /// its own.
        /// </summary>
        internal static void SetupIAPScreen()
        {
            _IAPUI.PlayerCoinsText = LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(SingletonBehaviour<AccountManager>.Instance.PlayerChips);
            THGame.Instance.THBehaviour.StartCoroutine(WaitForCatalogRetrievalAndSpawnIAPItems());
        }

        /// <summary>
        /// Polls every two seconds until both the PlayFab catalog and the store biller are ready.
        /// It then hides the loading indicator and adds one UI item per catalog entry that the
        /// store can sell.
        /// </summary>
        private static IEnumerator WaitForCatalogRetrievalAndSpawnIAPItems()
        {
            while (!SingletonBehaviour<PlayFabManager>.Instance.AreIAPItemsRetrieved || !SingletonBehaviour<IAPManager>.Instance.BillerReady)
            {
                yield return new WaitForSeconds(2.0f);
            }

            _IAPUI.ShowLoading = false;

            List<IAPItem> lstIAPs = SingletonBehaviour<PlayFabManager>.Instance.IAPs;

            // Sorts the list from PlayFabManager in place, most chips first. For example, items
            // with 1000 and 5000 chips compare as 1000 - 5000 = -4000, which puts the 5000-chip
            // item ahead.
            lstIAPs.Sort(
                    delegate(IAPItem a_itemA, IAPItem a_itemB)
                    {
                        return (int)(a_itemB.GetChips() - a_itemA.GetChips());
                    }
                );

            _IAPUI.SetOnIAPItemClickCallback(THGame.Instance.OnIAPRequest);

            for (int i=0;i<lstIAPs.Count;i++)
            {
                IAPItem IAPItem = lstIAPs[i];

                // Catalog items with no matching store product are skipped, so the shop can show
                // fewer items than the catalog holds.
                var purchasableItem = SingletonBehaviour<IAPManager>.Instance.getPurchasableItem(IAPItem.CatalogItem.ItemId);
                if (purchasableItem != null)
                {
                    IAPItemUIData itemData = new IAPItemUIData();

                    itemData.ProductID = IAPItem.CatalogItem.ItemId;
                    itemData.ImageURL = IAPItem.GetThumbnailURL();
                    itemData.IsBestPrice = IAPItem.GetBestValueFlag();
                    itemData.PriceString = IAPItem.GetLocalizedPriceString();
                    itemData.DisplayName = IAPItem.CatalogItem.DisplayName;
                    itemData.Value = IAPItem.GetChips();
                    itemData.PFXColor = IAPItem.PFXColor();

                    _IAPUI.AddIAPItem(itemData);
                }
            }
        }

        #endregion

        public static void ShowIAPScreen()
        {
            OnClickShowIAP();
        }

        /// <summary>
        /// Fills the invite and watch-video captions with the referral bonus and the ad reward
        /// amount, both digit-grouped. The invite callback looks up the registered StateMainMenu
        /// because this static method has no instance of its own to call OnClickShowReferralScreen
        /// on.
        /// </summary>
        private static void OnClickShowIAP()
        {
            SoundManager.Instance.Play("click");
            _IAPUI.ShowInviteButtton = true;
            _IAPUI.InviteText = string.Format(LocalizationBase<string, TextData>.Get("iap_invite_msg", string.Empty), THGame.Instance.GameConfig.ReferralBonusAmount.ToString().DigitGroup3());
            _IAPUI.WatchVideoText = string.Format(LocalizationBase<string, TextData>.Get("iap_video_msg", string.Empty), SingletonBehaviour<AdColonyManager>.Instance.getV4VCRewardAmount().ToString().DigitGroup3());
            _IAPUI.SetOnInviteClickCallback(()=>
            {
                StateMainMenu menu = THGame.Instance.GetRegisteredState<StateMainMenu>();
                menu.OnClickShowReferralScreen();
            });
            _IAPUI.SetOnWatchVideoClickCallback(()=>
            {
                MessageBoxPresets.ShowGetFreeChipMessageIfAvilable(false);
            });
            _IAPUI.Show();
        }

        #region LeaderboardCallbacks

        /// <summary>
        /// Criteria buttons are added only once per instance; later calls to SetupLeaderboardScreen
        /// return early.
        /// </summary>
        private bool _bLeaderboardScreenSetup = false;

        private bool m_bAroundUser = false;
        private bool m_bFriendsToggleOnLeaderBoard = false;
        /// <summary>
        /// Criteria of the last request. It starts as the enum's default value, and replies for any
        /// other criteria are dropped.
        /// </summary>
        private LeaderboardHandler.LeaderboardCriteria m_lbdrCurrentCriteria;

        /// <summary>
        /// Adds one button per criteria, keyed by the enum name and labelled with localized text.
        /// It routes presses to onClickShowLeaderboard with that key.
        /// </summary>
        private void SetupLeaderboardScreen()
        {
            if (_bLeaderboardScreenSetup)
                return;

            _bLeaderboardScreenSetup = true;

            _LeaderboardUI.AddCriteriaButton(LeaderboardHandler.LeaderboardCriteria.GamesPlayed.ToString(), getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.GamesPlayed));
            _LeaderboardUI.AddCriteriaButton(LeaderboardHandler.LeaderboardCriteria.GamesWon.ToString(), getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.GamesWon));
            _LeaderboardUI.AddCriteriaButton(LeaderboardHandler.LeaderboardCriteria.GamesLost.ToString(), getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.GamesLost));
            _LeaderboardUI.AddCriteriaButton(LeaderboardHandler.LeaderboardCriteria.MostChips.ToString(), getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.MostChips));
            _LeaderboardUI.AddCriteriaButton(LeaderboardHandler.LeaderboardCriteria.BiggestWin.ToString(), getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.BiggestWin));
            _LeaderboardUI.AddCriteriaButton(LeaderboardHandler.LeaderboardCriteria.BiggestLoss.ToString(), getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.BiggestLoss));
            _LeaderboardUI.AddCriteriaButton(LeaderboardHandler.LeaderboardCriteria.MaxLevel.ToString(), getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria.MaxLevel));

            _LeaderboardUI.SetCriteriaButtonPressedCallback(onClickShowLeaderboard);
        }

        /// <summary>
        /// Returns the localized label for a criteria, and an empty string for any value without a
        /// case.
        /// </summary>
        public static string getLocalizedCriteriaText(LeaderboardHandler.LeaderboardCriteria a_Critaria)
        {
            switch (a_Critaria)
            {
                case LeaderboardHandler.LeaderboardCriteria.GamesPlayed:
                    return LocalizationBase<string, TextData>.Get("lbdr_scr_gamesplayed", string.Empty);
                case LeaderboardHandler.LeaderboardCriteria.GamesWon:
                    return LocalizationBase<string, TextData>.Get("lbdr_scr_gameswon", string.Empty);
                case LeaderboardHandler.LeaderboardCriteria.GamesLost:
                    return LocalizationBase<string, TextData>.Get("lbdr_scr_gameslost", string.Empty);
                case LeaderboardHandler.LeaderboardCriteria.MostChips:
                    return LocalizationBase<string, TextData>.Get("lbdr_scr_mostchips", string.Empty);
                case LeaderboardHandler.LeaderboardCriteria.BiggestWin:
                    return LocalizationBase<string, TextData>.Get("lbdr_scr_biggestwin", string.Empty);
                case LeaderboardHandler.LeaderboardCriteria.BiggestLoss:
                    return LocalizationBase<string, TextData>.Get("lbdr_scr_biggestloss", string.Empty);
                case LeaderboardHandler.LeaderboardCriteria.MaxLevel:
                    return LocalizationBase<string, TextData>.Get("lbdr_scr_maxlevel", string.Empty);
                default:
                    break;
            }

            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Non-Facebook accounts get a prompt offering cancel or Facebook login. Facebook accounts
        /// see the intro dialog once, tracked in the player vault, and then the social screen.
        /// </summary>
        private void OnClickShowSocial()
        {
            if (SingletonBehaviour<AccountManager>.Instance.AccountType != PlayFabManager.AccountType.FACEBOOK)
            {
                IMessageBoxUI messageBox = null;

                // The button lambdas capture messageBox, and it is assigned from Show before any
                // button can be pressed, so Dispose reaches the box that is open.
                messageBox = MessageBox.Show("social_center", "use_facebook_login", string.Empty, null, true, new MessageBox.ButtonArgs[]{
                    new MessageBox.ButtonArgs("msg_btn_cancel", null, ()=>{
                        messageBox.Dispose();
                    }),
                    new MessageBox.ButtonArgs(MessageBoxPresets.Instance.FacebookButtonData.TextKey, MessageBoxPresets.Instance.FacebookButtonData.Icon, ()=>{
                        messageBox.Dispose();
                        OnClickSettingScreenFacebookLogInLogOut();
                    }
                )});
            }
            else
            {
                bool bDialogShown;
                // A missing or unparsable vault value counts as not shown, so the dialog appears
                // and "true" is stored.
                if (!(bool.TryParse(SingletonBehaviour<AccountManager>.Instance.GetFromPlayerVault(SOCIAL_CENTER_DIALOG_SHOWN), out bDialogShown)))
                    bDialogShown = false;
                if (!bDialogShown)
                {
                    MessageBoxPresets.ShowSocialCenterDialogUI();
                    SingletonBehaviour<AccountManager>.Instance.SetToPlayerVault(SOCIAL_CENTER_DIALOG_SHOWN, "true");
                }

                _SocialUI.Show();
            }
        }

        /// <summary>
        /// Shows the screen, adds the criteria buttons on first use, and reloads the criteria that
        /// was last viewed.
        /// </summary>
        private void OnClickShowLeaderboard()
        {
            _LeaderboardUI.Show();
            SetupLeaderboardScreen();
            onClickShowLeaderboard(m_lbdrCurrentCriteria.ToString());
        }

        /// <summary>
        /// Selects only the pressed criteria button, clears the entries and shows loading, then
        /// requests data. A string that matches no criteria leaves m_lbdrCurrentCriteria unchanged,
        /// so the previous criteria is requested while no known button stays selected.
        /// </summary>
        private void onClickShowLeaderboard(string a_strCriteria)
        {
            string strGamesPlayed = LeaderboardHandler.LeaderboardCriteria.GamesPlayed.ToString();
            string strGamesWon = LeaderboardHandler.LeaderboardCriteria.GamesWon.ToString();
            string strGamesLost = LeaderboardHandler.LeaderboardCriteria.GamesLost.ToString();
            string strMostChips = LeaderboardHandler.LeaderboardCriteria.MostChips.ToString();
            string strBiggestWin = LeaderboardHandler.LeaderboardCriteria.BiggestWin.ToString();
            string strBiggestLoss = LeaderboardHandler.LeaderboardCriteria.BiggestLoss.ToString();
            string strMaxLevel = LeaderboardHandler.LeaderboardCriteria.MaxLevel.ToString();

            _LeaderboardUI.SetCriteriaButtonSelected(strGamesPlayed, false);
            _LeaderboardUI.SetCriteriaButtonSelected(strGamesWon, false);
            _LeaderboardUI.SetCriteriaButtonSelected(strGamesLost, false);
            _LeaderboardUI.SetCriteriaButtonSelected(strMostChips, false);
            _LeaderboardUI.SetCriteriaButtonSelected(strBiggestWin, false);
            _LeaderboardUI.SetCriteriaButtonSelected(strBiggestLoss, false);
            _LeaderboardUI.SetCriteriaButtonSelected(strMaxLevel, false);

            _LeaderboardUI.SetCriteriaButtonSelected(a_strCriteria, true);

            _LeaderboardUI.ClearEntries();
            _LeaderboardUI.ShowLoading(true);

            if (string.Equals(strGamesPlayed, a_strCriteria)) { m_lbdrCurrentCriteria = LeaderboardHandler.LeaderboardCriteria.GamesPlayed; }
            else if (string.Equals(strGamesWon, a_strCriteria)) { m_lbdrCurrentCriteria = LeaderboardHandler.LeaderboardCriteria.GamesWon; }
            else if (string.Equals(strGamesLost, a_strCriteria)) { m_lbdrCurrentCriteria = LeaderboardHandler.LeaderboardCriteria.GamesLost; }
            else if (string.Equals(strMostChips, a_strCriteria)) { m_lbdrCurrentCriteria = LeaderboardHandler.LeaderboardCriteria.MostChips; }
            else if (string.Equals(strBiggestWin, a_strCriteria)) { m_lbdrCurrentCriteria = LeaderboardHandler.LeaderboardCriteria.BiggestWin; }
            else if (string.Equals(strBiggestLoss, a_strCriteria)) { m_lbdrCurrentCriteria = LeaderboardHandler.LeaderboardCriteria.BiggestLoss; }
            else if (string.Equals(strMaxLevel, a_strCriteria)) { m_lbdrCurrentCriteria = LeaderboardHandler.LeaderboardCriteria.MaxLevel; }

            // Around the user: Friends with the friends toggle on, Me with it off. Otherwise World.
            // Around-user requests ask for 11 entries, other requests for 10.
            LeaderboardHandler.LeaderboardDataByCriteria.AroundMeEnum aroundMeEnum =
                m_bAroundUser ? (m_bFriendsToggleOnLeaderBoard ? LeaderboardHandler.LeaderboardDataByCriteria.AroundMeEnum.Friends : LeaderboardHandler.LeaderboardDataByCriteria.AroundMeEnum.Me) : LeaderboardHandler.LeaderboardDataByCriteria.AroundMeEnum.World;

            // onLeaderboardDataRetrive receives the reply. It can come back after another criteria
            // has been picked; the Update methods compare against m_lbdrCurrentCriteria to drop
            // such replies.
            LeaderboardHandler.GetLeaderBoardData(m_lbdrCurrentCriteria, m_bAroundUser ? 11 : 10, aroundMeEnum, onLeaderboardDataRetrive);
        }

        /// <summary>
        /// A null single entry means the reply carries the full list, which rebuilds the rows. A
        /// non-null entry is a detail update for one player, and the highlight flag is true when it
        /// is the local player.
        /// </summary>
        private void onLeaderboardDataRetrive(LeaderboardHandler.LeaderboardDataByCriteria a_lbdrCritaria, LeaderboardHandler.LeaderBoardData a_lbdrData)
        {
            if (a_lbdrData == null)
            {
                UpdateLeaderBoardData(a_lbdrCritaria.Entries, SingletonBehaviour<AccountManager>.Instance.PlayfabID, a_lbdrCritaria.Criteria);
            }
            else
            {
                UpdateLeaderBoardEntry(a_lbdrData, a_lbdrCritaria.Criteria,
                    string.Compare(SingletonBehaviour<AccountManager>.Instance.PlayfabID, a_lbdrData.PlayfabID) == 0);
            }
        }

        /// <summary>
        /// Cached rows per criteria name. UpdateLeaderBoardEntry edits these same objects and
        /// pushes the list back to the UI.
        /// </summary>
        private Dictionary<string, List<ILeaderboardEntryUIData>> lstLeaderboardEntries = new Dictionary<string, List<ILeaderboardEntryUIData>>();

        /// <summary>
        /// Rebuilds the cached rows for a criteria from a full list and hands them to the UI, but
        /// only when that criteria is still the current one.
        /// </summary>
        private void UpdateLeaderBoardData(List<LeaderboardHandler.LeaderBoardData> a_lstLeaderBoardData, string a_strHeighlightEntryID, LeaderboardHandler.LeaderboardCriteria a_eLeaderboardCriteria)
        {
            if (m_lbdrCurrentCriteria != a_eLeaderboardCriteria)
                return;

            _LeaderboardUI.ShowLoading(false);

            string strLeaderrboardCriteria = a_eLeaderboardCriteria.ToString();
            if (!lstLeaderboardEntries.ContainsKey(strLeaderrboardCriteria))
            {
                lstLeaderboardEntries[strLeaderrboardCriteria] = new List<ILeaderboardEntryUIData>();
            }

            lstLeaderboardEntries[strLeaderrboardCriteria].Clear();

            foreach (LeaderboardHandler.LeaderBoardData lbdrData in a_lstLeaderBoardData)
            {
                LederbordUIEntry leaderboardEntryUIData = new LederbordUIEntry();

                // Source ranks start at zero, so one is added for display; a rank of 0 shows as 1.
                leaderboardEntryUIData.Rank = lbdrData.iRank + 1;
                leaderboardEntryUIData.ID = lbdrData.PlayfabID;
                leaderboardEntryUIData.PlayerNameText = lbdrData.strDisplayName;
                leaderboardEntryUIData.DetailsText = getLocalizedCriteriaText(a_eLeaderboardCriteria) + ": " + lbdrData.iStatValue;

                lstLeaderboardEntries[strLeaderrboardCriteria].Add(leaderboardEntryUIData);
            }

            _LeaderboardUI.SetEntriesForCriteria(a_eLeaderboardCriteria.ToString(), lstLeaderboardEntries[strLeaderrboardCriteria]);
        }

        /// <summary>
        /// Updates name, avatar, level text and progress on each cached row whose ID matches the
        /// player. The cache for this criteria must already exist, since the dictionary indexer
        /// throws when UpdateLeaderBoardData has not built it.
        /// </summary>
        private void UpdateLeaderBoardEntry(LeaderboardHandler.LeaderBoardData a_LeaderBoardEntry, LeaderboardHandler.LeaderboardCriteria a_eLeaderboardCriteria, bool a_bHeighlight)
        {
            if (m_lbdrCurrentCriteria != a_eLeaderboardCriteria)
                return;

            string strLeaderrboardCriteria = a_eLeaderboardCriteria.ToString();

            foreach (ILeaderboardEntryUIData lbdrData in lstLeaderboardEntries[strLeaderrboardCriteria])
            {
                if (string.Compare(lbdrData.ID, a_LeaderBoardEntry.PlayfabID) == 0)
                {
                    lbdrData.PlayerNameText = a_LeaderBoardEntry.strDisplayName;
                    lbdrData.AvatarURL = a_LeaderBoardEntry.Avatar;
                    lbdrData.LevelNameText = string.Format(LocalizationBase<string, TextData>.Get("ingamelevelformat", string.Empty), a_LeaderBoardEntry.iProfileLevel);
                    // Progress is 1 / (next-level XP / current XP), which equals current / next.
                    // For example, 300 XP with 1200 needed gives 1 / 4 = 0.25.
                    lbdrData.LevelProgress = 1.0f / ((float)a_LeaderBoardEntry.iProfileXPForNextLevel / (float)a_LeaderBoardEntry.iProfileXP);
                }
            }

            _LeaderboardUI.SetEntriesForCriteria(a_eLeaderboardCriteria.ToString(), lstLeaderboardEntries[strLeaderrboardCriteria]);
        }

        #endregion

        #region BuyIn

        /// <summary>
        /// Assigned in the Unity inspector. Init registers callbacks on it, so the field must be
        /// set in the scene.
        /// </summary>
        [SerializeField]
        private BuyInScreen m_BuyInScreen;

        /// <summary>
        /// Slides the buy-in screen out, then checks the chosen amount against chips. If the player
        /// is short, the shop opens and nothing starts. Holdem joins the table stored by
        /// OnPlayHoldemTableRequest; other modes re-enter OnClickPlayGame with the mode name.
        /// </summary>
        public void OnBuyInConfirm()
        {
            m_BuyInScreen.Transitioner.SlideOut();
            if (m_BuyInScreen.BuyInSelectedValue > SingletonBehaviour<AccountManager>.Instance.PlayerChips)
            {
                OnClickShowIAP();
                return;
            }

            if(Game.GameMode == THGame.GameModes.Holdem)
            {
                Game.OnPlayHoldemGame(m_holdemTableInfo);
            }
            else
            {
                OnClickPlayGame(Game.GameMode.ToString());
            }
        }

        /// <summary>
        /// Switches the play button to a shop hint while the chosen buy-in exceeds the player's
        /// chips.
        /// </summary>
        public void OnBuyInSliderChange()
        {
            m_BuyInScreen.ShowIAPOnPlayButton(m_BuyInScreen.BuyInSelectedValue > SingletonBehaviour<AccountManager>.Instance.PlayerChips);
        }

        /// <summary>
        /// Fills the buy-in limits and big blind from the selected table of the current mode and
        /// hides the table options. The Holdem path shows them instead.
        /// </summary>
        public void SetupAndShowBuyInScreen()
        {
            THGame.TableEntry entry = Game.GetTableOptionsSelectedTable(Game.GameMode);

            m_BuyInScreen.PlayerCoinsText = LocalizationBase<string, TextData>.Get("$", string.Empty) + SingletonBehaviour<AccountManager>.Instance.PlayerChips.ToString().DigitGroup3();
            m_BuyInScreen.BuyInMax = entry.MaxBuyIn;
            m_BuyInScreen.BuyInMin = entry.MinBuyIn;
            m_BuyInScreen.BigBlind = entry.BigBlind;
            m_BuyInScreen.HideTableOptions(true);
            m_BuyInScreen.Show();
        }

        /// <summary>
        /// The slider's float value is truncated to a table index. The play button shows the shop
        /// hint when chips are below that table's minimum buy-in, and the stake and buy-in texts
        /// follow the table.
        /// </summary>
        private void OnTableOptionsTableSliderChange(float a_fValue)
        {
            int value = (int)a_fValue;
            THGame.TableEntry entry = Game.GetTableOptionsTableEntry(Game.GameMode, value);
            bool canStart = SingletonBehaviour<AccountManager>.Instance.PlayerChips >= entry.MinBuyIn;
            _MainMenuUI.ShowIAPOnTableOptionsPlayButton(!(canStart));
            _MainMenuUI.TableOptionsStakeText = entry.StakeString;
            _MainMenuUI.TableOptionsBuyInText = entry.BuyInString;
            SoundManager.Instance.Play("raisechange", false);
        }

        /// <summary>
        /// Parses the mode name into Game.GameMode; Enum.Parse throws on a name that is not a
        /// GameModes value. Tournament goes straight to the buy-in screen with slabs, speed and
        /// player count. Other modes open the table options on the main menu.
        /// </summary>
        private void OnShowTableOptionsScreen(string a_gameMode)
        {
            Game.GameMode = (THGame.GameModes) System.Enum.Parse(typeof(THGame.GameModes), a_gameMode);
            THGame.GameModes gamemode = Game.GameMode;
            THGame.TableOptionData tableData = Game.TableData[gamemode];

            string heading = string.Empty;
            switch (gamemode)
            {
                case THGame.GameModes.QuickPlay:
                    heading = LocalizationBase<string, TextData>.Get("gamemode_quickplay", string.Empty);
                    break;
                case THGame.GameModes.VIP:
                    heading = LocalizationBase<string, TextData>.Get("gamemode_vip", string.Empty);
                    break;
                case THGame.GameModes.Tournament:
                    heading = LocalizationBase<string, TextData>.Get("gamemode_tournament", string.Empty);
                    break;
                case THGame.GameModes.Holdem:
                    heading = LocalizationBase<string, TextData>.Get("gamemode_holdem", string.Empty);
                    break;
            }

            if(gamemode == THGame.GameModes.Tournament)
            {
                m_BuyInScreen.PlayerCoinsText = LocalizationBase<string, TextData>.Get("$", string.Empty) + SingletonBehaviour<AccountManager>.Instance.PlayerChips.ToString().DigitGroup3();
                m_BuyInScreen.SetTournamentSlabs(tableData);
                m_BuyInScreen.ShowTournamentOptions(true);
                m_BuyInScreen.TableOptionsGameSpeed = tableData.eGameSpeed;
                m_BuyInScreen.TableOptionsPlayerCount = tableData.PlayerCount;
                m_BuyInScreen.HideTableOptions(true);
                m_BuyInScreen.Show();
            }
            else
            {
                m_BuyInScreen.ShowTournamentOptions(false);
                _MainMenuUI.TableOptionsHeadingText = heading;
                // The slider range runs from 0 to count - 1, one step per table.
                int count = tableData.Tables.Count;
                _MainMenuUI.TableOptionsTableSliderMaxValue = count - 1;

                int slidervalue = 0;
                long chips = SingletonBehaviour<AccountManager>.Instance.PlayerChips;

                // Picks the last table whose threshold the player can pay, stopping at the first
                // one they cannot. The threshold is MaxBuyIn when buy-in-at-max is on, otherwise
                // MinBuyIn. For example, thresholds 1000, 5000 and 20000 with 7000 chips give
                // index 1, and fewer than 1000 chips leave index 0.
                for (int i = 0; i < count; i++)
                {
                    long minChiips = (tableData.BuyInAtMax) ? tableData.Tables[i].MaxBuyIn : tableData.Tables[i].MinBuyIn;

                    if (chips >= minChiips)
                        slidervalue = i;
                    else
                        break;
                }

                _MainMenuUI.TableOptionsTableSlider = slidervalue;
                _MainMenuUI.TableOptionsBuyInAtMaxToggle = Game.TableData[gamemode].BuyInAtMax;
                _MainMenuUI.TableOptionsAutoRebuyToggle = Game.TableData[gamemode].AutoRebuy;
                _MainMenuUI.TableOptionsGameSpeed = Game.TableData[gamemode].eGameSpeed;
                _MainMenuUI.TableOptionsPlayerCount = Game.TableData[gamemode].PlayerCount;
                // The saved stake and buy-in texts are written here, but the slider-change call
                // below overwrites them with the values of the picked table.
                _MainMenuUI.TableOptionsStakeText = Game.TableData[gamemode].CrrentStake;
                _MainMenuUI.TableOptionsBuyInText = Game.TableData[gamemode].CrrentBuyIn;

                // Syncs the texts and the shop hint with the chosen index, and also plays the
                // slider sound once.
                OnTableOptionsTableSliderChange(slidervalue);
            }
        }

        private void OnToggleTableOptionsMaxBuyIn(bool a_bFlag)
        {

        }

        private void OnToggleTableOptionsAutoRebuy(bool a_bFlag)
        {

        }

        /// <summary>
        /// Reads the chosen table and checks chips against its minimum buy-in, opening the shop if
        /// they are short. Otherwise it saves index, toggles, speed and player count for the mode
        /// before starting. With buy-in-at-max on it plays directly; otherwise it opens the buy-in
        /// screen.
        /// </summary>
        private void OnTableOptionsConfirm()
        {
            _MainMenuUI.HideTableOptionsScreen();

            int selectedTable = (int)_MainMenuUI.TableOptionsTableSlider;
            bool buyInAtMax = _MainMenuUI.TableOptionsBuyInAtMaxToggle;

            THGame.TableEntry selectedTableEntry = Game.GetTableOptionsTableEntry(Game.GameMode, selectedTable);

            bool directPlay = buyInAtMax;

            if (buyInAtMax)
            {
                if (SingletonBehaviour<AccountManager>.Instance.PlayerChips < selectedTableEntry.MinBuyIn)
                {
                    OnClickShowIAP();
                    return;
                }
            }
            else
            {
                if (selectedTableEntry.MinBuyIn > SingletonBehaviour<AccountManager>.Instance.PlayerChips)
                {
                    OnClickShowIAP();
                    return;
                }
            }

            THGame.GameModes gameMode = Game.GameMode;
            // Options are saved only after the chip check passes, so a short player's choice is
            // not stored.
            Game.TableData[gameMode].SelectedTableIndex = (int)_MainMenuUI.TableOptionsTableSlider;
            Game.TableData[gameMode].BuyInAtMax = _MainMenuUI.TableOptionsBuyInAtMaxToggle;
            Game.TableData[gameMode].AutoRebuy = _MainMenuUI.TableOptionsAutoRebuyToggle;
            Game.TableData[gameMode].eGameSpeed = _MainMenuUI.TableOptionsGameSpeed;
            Game.TableData[gameMode].PlayerCount = _MainMenuUI.TableOptionsPlayerCount;
            Game.SaveTableOptionsData(gameMode);

            if (!directPlay)
            {
                SetupAndShowBuyInScreen();
            }
            else
            {
                OnClickPlayGame(Game.GameMode.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Hides both screens before handing off to the login or logout flow.
        /// </summary>
        public void OnClickSettingScreenFacebookLogInLogOut()
        {
            _MainMenuUI.Hide();
            _SettingUI.Hide();
            THGame.OnClickSettingScreenFacebookLogInLogOut();
        }

        public void OnClickCustomerSupportLegal()
        {
            Application.OpenURL(Game.GameConfig.CustomerSupportURL);
        }

        public void OnClickTnCButton()
        {
            Application.OpenURL(Game.GameConfig.TermsAndConditionURL);
        }

        public void OnClickHandStrengthHelpButton()
        {
            MessageBox.ShowOK("help_hand_strength_ttl", "help_hand_strength_msg", "msg_btn_ok");
        }

        /// <summary>
        /// VibrationOff stores the negation of the toggle, and Game.Vibrate is called right after
        /// the change.
        /// </summary>
        public void OnSetVibration()
        {
            THGame.GameSettings.VibrationOff = !_SettingUI.VibrationToggle;

            Game.Vibrate();
        }

        public void OnSetVolume(float a_fVolume)
        {
            THGame.GameSettings.SoundVolume = a_fVolume;
        }

        /// <summary>
        /// Empty or null names are ignored; otherwise AccountManager gets the new name. The
        /// displayed name is refreshed by onPlayerDataUpdateComplete.
        /// </summary>
        public void OnEditedPlayerName(string a_strName)
        {
            if (!string.IsNullOrEmpty(a_strName))
            {
                SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName = a_strName;
            }
        }

        /// <summary>
        /// The avatar picker closes only after a non-empty choice is stored.
        /// </summary>
        public void OnEditedPlayerAvatar(string a_strAvatar)
        {
            if (!string.IsNullOrEmpty(a_strAvatar))
            {
                SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL = a_strAvatar;
                _PlayerProfileUI.CloseAvatarSelectScreen();
            }
        }

        #region USER_AGENT_MSG

        /// <summary>
        /// Handler for AccountManager.onPlayerDataUpdated. On success it copies the name and avatar
        /// to both the menu and the profile screen; on failure the screens keep their old values.
        /// </summary>
        public void onPlayerDataUpdateComplete(bool a_bSuccess)
        {
            if (a_bSuccess)
            {
                _MainMenuUI.PlayerNameText = SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName;
                _PlayerProfileUI.PlayerNameText = SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName;

                _MainMenuUI.PlayerAvatarURL = SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL;
                _PlayerProfileUI.PlayerAvatarURL = SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL;
            }
        }

        /// <summary>
        /// Static refresh after player data is fetched. It updates chips and level on the menu, the
        /// profile, the IAP screen and the Holdem top bar, each with its own chip format. All four
        /// handles must already be set by Init.
        /// </summary>
        public static void onPlayerDataRetriveComplete(bool a_bSuccess)
        {
            if (a_bSuccess)
            {
                _MainMenuUI.PlayerCoinsText = SingletonBehaviour<AccountManager>.Instance.PlayerChips.ToString().DigitGroup3();
                _MainMenuUI.PlayerLevelText = SingletonBehaviour<AccountManager>.Instance.PlayerLevel.ToString();
                _MainMenuUI.PlayerLevelSlider = SingletonBehaviour<AccountManager>.Instance.PlayerLevelUpFraction;

                _PlayerProfileUI.PlayerCoinsText = LocalizationBase<string, TextData>.Get("$", string.Empty) + " " + SingletonBehaviour<AccountManager>.Instance.PlayerChips.ToString().DigitGroup3();
                _PlayerProfileUI.PlayerLevelText = SingletonBehaviour<AccountManager>.Instance.PlayerLevel.ToString();

                _IAPUI.PlayerCoinsText = LocalizationBase<string, TextData>.Get("$", string.Empty) + Misc.ConvertToCurrencyString(SingletonBehaviour<AccountManager>.Instance.PlayerChips);
                _HoldemUI.setTopBarData(SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName, SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL, SingletonBehaviour<AccountManager>.Instance.PlayerLevel.ToString(), SingletonBehaviour<AccountManager>.Instance.PlayerLevelUpFraction, SingletonBehaviour<AccountManager>.Instance.PlayerChips.ToString().DigitGroup3());
            }
        }

        internal static void onTitleDataRetrievedAndFetched()
        {
            UIUpdateForHoldem();
        }

        #endregion

        #region Holdem

        /// <summary>
        /// With at least one city, the lock text uses Cities[0]'s unlock level and the last
        /// unlocked city's image is prefetched into both caches. With no cities, Holdem shows as
        /// locked with "-".
        /// </summary>
        internal static void UIUpdateForHoldem()
        {
            if (THGame.Instance.HoldemData.Cities.Length > 0) {
                _MainMenuUI.HoldemUnlockAtLevelText = string.Format(LocalizationBase<string, TextData>.Get("main_scr_holdem_unlock_level", string.Empty), THGame.Instance.HoldemData.Cities[0].UnlockLevel);
                _MainMenuUI.HoldemUnlocked = IsHoldemModeUnloked();

                string imageURL = THGame.Instance.GetLastUnlockedCityImageURL();
                if (!string.IsNullOrEmpty(imageURL)) {
                    DownloadManager.DownloadTexture(new System.Uri(imageURL), null, DownloadManager.CachingFlag.Both);
                }
            } else {
                _MainMenuUI.HoldemUnlocked = false;
                _MainMenuUI.HoldemUnlockAtLevelText = "-";
            }
        }

        private static bool IsHoldemModeUnloked()
        {
            // Uses Cities[0] as the unlock gate; an empty city list counts as locked.
            return (THGame.Instance.HoldemData.Cities.Length > 0 && THGame.Instance.HoldemData.Cities[0].UnlockLevel <= SingletonBehaviour<AccountManager>.Instance.PlayerLevel);
        }

        /// <summary>
        /// Holdem city the table list is shown for. The start value of -1 is replaced by city 1 on
        /// first use.
        /// </summary>
        private int CurrentCityID = -1;

        /// <summary>
        /// Opens the Holdem screen: it registers callbacks, adds every city, fills the top bar and
        /// shows loading. A game-list request starts only when none is pending;
        /// onGameListRetrievalAttempt clears the flag.
        /// </summary>
        private void ShowHoldemUI()
        {
            if (CurrentCityID == -1)
            {
                CurrentCityID = 1;
            }

            string strServerIp = SingletonBehaviour<AccountManager>.Instance.ServerIP;
            string strUID = SingletonBehaviour<AccountManager>.Instance.PlayfabID;
            string strSessionId = SingletonBehaviour<AccountManager>.Instance.Sessionticket;
            Game.OnAboutToShowHoldemScreen();

            _HoldemUI.SetCallbackOnCitySelected(OnHoldemCitySelected);
            _HoldemUI.SetCallbackOnPlayHoldemTableRequest(OnPlayHoldemTableRequest);
            _HoldemUI.SetCallbackOnShowProfileRequest(OnHoldemTableShowProfileRequest);
            _HoldemUI.ShowExclusive();

            for (int i = 0; i < Game.HoldemData.Cities.Length; i++)
            {
                HoldemCityInfo cityInfo = Game.HoldemData.Cities[i];
                _HoldemUI.AddCity(cityInfo);
            }

            _HoldemUI.setTopBarData(SingletonBehaviour<AccountManager>.Instance.PlayerDisplayName
                , SingletonBehaviour<AccountManager>.Instance.PlayerAvatarURL
                , SingletonBehaviour<AccountManager>.Instance.PlayerLevel.ToString()
                , SingletonBehaviour<AccountManager>.Instance.PlayerLevelUpFraction
                , SingletonBehaviour<AccountManager>.Instance.PlayerChips.ToString().DigitGroup3());

            _HoldemUI.ShowCityInfoLoading(true);

            if (!IsRetrivingGameList)
            {
                _client.retrieveGameList(strServerIp, strUID, strSessionId, Photon.PokerParty.Data.GameType.HoldEm);
                IsRetrivingGameList = true;
            }
        }

        /// <summary>
        /// Short players go to the shop. Otherwise the mode is set to Holdem and the buy-in screen
        /// gets the table's limits with table options visible. The table is remembered for
        /// OnBuyInConfirm.
        /// </summary>
        private void OnPlayHoldemTableRequest(IHoldemTableInfo a_tableInfo)
        {
            if (a_tableInfo.BuyInMin > SingletonBehaviour<AccountManager>.Instance.PlayerChips)
            {
                OnClickShowIAP();
                return;
            }
            _HoldemUI.Hide();
            Game.GameMode = THGame.GameModes.Holdem;

            m_BuyInScreen.PlayerCoinsText = LocalizationBase<string, TextData>.Get("$", string.Empty) + SingletonBehaviour<AccountManager>.Instance.PlayerChips.ToString().DigitGroup3();
            m_BuyInScreen.BuyInMax = a_tableInfo.BuyInMax;
            m_BuyInScreen.BuyInMin = a_tableInfo.BuyInMin;
            m_BuyInScreen.BigBlind = a_tableInfo.BlindBig;
            m_BuyInScreen.ShowTournamentOptions(false);
            m_BuyInScreen.HideTableOptions(false);
            m_BuyInScreen.Show();

            m_holdemTableInfo = a_tableInfo;
        }

        private IHoldemTableInfo m_holdemTableInfo = null;

        /// <summary>
        /// Same steps as ShowProfileScreen, reached from the Holdem screen's profile request.
        /// </summary>
        private void OnHoldemTableShowProfileRequest()
        {
            SetupProfileScreen();
            SoundManager.Instance.Play("click");
            _PlayerProfileUI.Show();
        }

        /// <summary>
        /// Loading stays visible while a request is pending. The chosen city becomes current, and
        /// when no cached list exists it is given an empty table list.
        /// </summary>
        private void OnHoldemCitySelected(IHoldemCityInfo a_cityInfo)
        {
            if (!IsRetrivingGameList)
            {
                _HoldemUI.ShowCityInfoLoading(false);
            }
            CurrentCityID = a_cityInfo.ID;
            if (ReadGameList())
            {
                List<HoldemTableInfo> data = new List<HoldemTableInfo>();
                _HoldemUI.SetTableListForCity(CurrentCityID, data.ToArray());
            }

        }

        /// <summary>
        /// Client callback for the game-list request. It clears the pending flag and loading, and
        /// defaults the city to 1. On OK it fills the tables from the cache, or gives the current
        /// city an empty list when there is no cache. A failed request shows a message and closes
        /// the Holdem screen when OK is pressed.
        /// </summary>
        protected override void onGameListRetrievalAttempt(GaltaRio.PokerParty.PhotonClientStatusCode  aCode, Photon.PokerParty.Data.GameType aType)
        {
            base.onGameListRetrievalAttempt(aCode, aType);
            IsRetrivingGameList = false;
            _HoldemUI.ShowCityInfoLoading(false);
            if (CurrentCityID == -1)
            {
                CurrentCityID = 1;
            }

            if (aCode == GaltaRio.PokerParty.PhotonClientStatusCode.OK)
            {
                if (ReadGameList())
                {
                    List<HoldemTableInfo> data = new List<HoldemTableInfo>();
                    _HoldemUI.SetTableListForCity(CurrentCityID, data.ToArray());
                }
                else
                {
                    // Runs when ReadGameList found the cache and filled every city; each city then
                    // gets SetRandomTableIndex.
                    for (int i = 0; i < Game.HoldemData.Cities.Length; i++)
                    {
                        _HoldemUI.SetRandomTableIndex(Game.HoldemData.Cities[i].ID);
                    }
                }
            }
            else
            {
                MessageBox.ShowOK("gamemode_holdem", "holdem_notables", "msg_btn_ok", () =>
                {
                    _HoldemUI.Hide();
                }, true);
            }
        }

        /// <summary>
        /// UI-side table record that Convert builds from a client TableInfo.
        /// </summary>
        private class HoldemTableInfo : IHoldemTableInfo
        {
            public string ID { get; set; }

            public int CityID { get; set; }

            public long BuyInMax { get; set; }

            public long BuyInMin { get; set; }

            public long BlindBig { get; set; }

            public long BlindSmall { get; set; }

            public int SlotSize { get; set; }

            public int TableIndex { get; set; }

            public IHoldemUIPlayer[] Players { get; set; }

            public Photon.PokerParty.Data.TimerType GameSpeed { get; set; }
        }

        /// <summary>
        /// Player record holding the id from a table's player list.
        /// </summary>
        private class HoldemPlayerInfo : IHoldemUIPlayer
        {
            public HoldemPlayerInfo(string a_ID)
            {
                ID = a_ID;
            }

            public string ID { get; set; }

            public string AvatarURL { get; set; }
        }

        /// <summary>
        /// True from the moment a game-list request is sent until onGameListRetrievalAttempt runs,
        /// so ShowHoldemUI never sends a second request while one is pending.
        /// </summary>
        private bool IsRetrivingGameList = false;

        /// <summary>
        /// Returns false after filling every city from the cached Holdem list, and true when there
        /// is no cache, no Holdem key or a null list. Callers treat true as having no data.
        /// </summary>
        internal bool ReadGameList()
        {
            Dictionary<Photon.PokerParty.Data.GameType, List<GaltaRio.PokerParty.TableInfo>> dataDictionary = _client.CachedGameList;
            if (dataDictionary != null)
            {
                if (dataDictionary.ContainsKey(Photon.PokerParty.Data.GameType.HoldEm))
                {
                    List<GaltaRio.PokerParty.TableInfo> data = dataDictionary[Photon.PokerParty.Data.GameType.HoldEm];
                    if (data != null)
                    {
                        for (int i = 0; i < Game.HoldemData.Cities.Length; i++)
                        {
                            // The predicate runs inside FindAll before i advances, so it compares
                            // against the city of this iteration.
                            List<GaltaRio.PokerParty.TableInfo> cityTables = data.FindAll(
                                delegate(GaltaRio.PokerParty.TableInfo a_info)
                                {
                                    return (a_info.m_city == Game.HoldemData.Cities[i].ID);
                                }
                            );
                            _HoldemUI.SetTableListForCity(Game.HoldemData.Cities[i].ID, Convert(cityTables.ToArray()));
                        }
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Converts each client table one by one, in order; an empty array gives an empty result.
        /// </summary>
        public static IHoldemTableInfo[] Convert(GaltaRio.PokerParty.TableInfo[] a_tableInfos)
        {
            IHoldemTableInfo[] tables = new IHoldemTableInfo[a_tableInfos.Length];
            for (int i = 0; i < a_tableInfos.Length; i++)
            {
                tables[i] = Convert(a_tableInfos[i]);
            }
            return tables;
        }

        /// <summary>
        /// Copies id, city, bankroll limits, blinds, max players and timer type. Each player id
        /// becomes a HoldemPlayerInfo.
        /// </summary>
        private static IHoldemTableInfo Convert(GaltaRio.PokerParty.TableInfo a_tableInfo)
        {
            HoldemTableInfo table = new HoldemTableInfo();
            table.ID = a_tableInfo.m_id;
            table.CityID = a_tableInfo.m_city;
            table.BuyInMin = a_tableInfo.m_bankRollMin;
            table.BuyInMax = a_tableInfo.m_bankRollMax;
            table.BlindSmall = a_tableInfo.m_blindSmall;
            table.BlindBig = a_tableInfo.m_blindBig;
            table.SlotSize = a_tableInfo.m_maxPlayers;
            table.GameSpeed = a_tableInfo.m_timerType;

            HoldemPlayerInfo[] players = new HoldemPlayerInfo[a_tableInfo.m_players.Count];
            for (int i = 0; i < a_tableInfo.m_players.Count; i++)
            {
                players[i] = new HoldemPlayerInfo(a_tableInfo.m_players[i]);
            }
            table.Players = players;
            return table;
        }

        /// <summary>
        /// Position in GameStatsData that is kept between ticks, so each tick shows the next stat.
        /// </summary>
        public System.Collections.IDictionaryEnumerator GameStatEnumere;
        /// <summary>
        /// Each tick shows one stat on the menu and the Holdem screen. The title is the localized
        /// key, or the raw key when no text exists. The value is digit-grouped when it parses as
        /// decimal and shown as is otherwise. At the end it resets, and if the data is not empty it
        /// resets again and recurses to show the first stat; empty data shows nothing.
        /// </summary>
        internal void UpdateGameStats()
        {
            if (Game.GameStatsData == null)
                return;

            if (GameStatEnumere == null)
                GameStatEnumere = Game.GameStatsData.GetEnumerator();

            if (GameStatEnumere.MoveNext())
            {
                string statTitle = LocalizationBase<string, TextData>.Get(GameStatEnumere.Key.ToString(), string.Empty);
                if (string.IsNullOrEmpty(statTitle))
                {
                    string statKey = GameStatEnumere.Key.ToString();
                    _MainMenuUI.GameStatTitleText = statKey;
                    _HoldemUI.GameStatTitleText = statKey;
                }
                else
                {
                    _MainMenuUI.GameStatTitleText = statTitle;
                    _HoldemUI.GameStatTitleText = statTitle;
                }

                decimal a_Value;
                string value = GameStatEnumere.Value.ToString();
                if (decimal.TryParse(value, out a_Value))
                {
                    string gameStateValue = a_Value.ToString().DigitGroup3();
                    _MainMenuUI.PlayersOnlineText = gameStateValue;
                    _HoldemUI.GameStatValueText = gameStateValue;
                }
                else
                {
                    _MainMenuUI.PlayersOnlineText = value;
                    _HoldemUI.GameStatValueText = value;
                }
            }
            else
            {
                GameStatEnumere.Reset();
                if (GameStatEnumere.MoveNext())
                {
                    GameStatEnumere.Reset();
                    UpdateGameStats();
                }
            }
        }

        #endregion

        /// <summary>
        /// Shows the reward screen only for a successful ad, with the amount AdColony reported.
        /// </summary>
        private void onAdRewardComplete(bool aSuccess, int aAmount)
        {
            if (aSuccess) {
                BonusScreen.ShowV4VCReward(aAmount);
            }
        }

        /// <summary>
        /// Invite list row that SetupInviteScreen fills with a friend's id, name, avatar, an empty
        /// right text and the preselect flag. OnClickCustomInvite sets IsInvited.
        /// </summary>
        internal class InviteScreenFriendUIEntry : IInviteScreenEntryUIData
        {
            public string ID
            {
                get;
                set;
            }

            public string Avatar
            {
                get;
                set;
            }

            public string DisplayName
            {
                get;
                set;
            }

            public string TextOnRight
            {
                get;
                set;
            }

            public bool SelectedCheck
            {
                get;
                set;
            }

            public bool IsInvited
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Leaderboard row. UpdateLeaderBoardData sets rank, id, name and details;
        /// UpdateLeaderBoardEntry later adds avatar, level text and progress.
        /// </summary>
        internal class LederbordUIEntry : ILeaderboardEntryUIData
        {
            public string ID
            {
                get;
                set;
            }

            public string PlayerNameText
            {
                get;
                set;
            }

            public int Rank
            {
                get;
                set;
            }

            public string AvatarURL
            {
                get;
                set;
            }

            public float LevelProgress
            {
                get;
                set;
            }

            public string LevelNameText
            {
                get;
                set;
            }

            public string DetailsText
            {
                get;
                set;
            }
        }
    }
}
