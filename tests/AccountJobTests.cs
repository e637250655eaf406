// The account and menu jobs driven through the host's game scene and loop, with the checks they rest on.
using System.Collections.Generic;
using Facebook.Unity;
using GaltaRio.TexasHoldem;
using GaltaRio.TexasHoldem.UI;
using GaltaRio.ToolBox.Services;
using PlayFab;
using UnityEngine;
using Xunit;

namespace GaltaRio.Tests
{
	public class AccountJobTests
	{
		/// <summary>
		/// Each use starts the shared content server if it is not yet running, so every expected
		/// avatar, terms or support URL is built on the address it really serves from.
		/// </summary>
		private static string BaseURL { get { return ContentServer.Server.EnsureStarted().BaseURL; } }

		/// <summary>
		/// The PlayFab id of whichever account is signed in at the moment of the read, so after a
		/// restart it reads the id the new run signed in with.
		/// </summary>
		private static string Id { get { return AccountManager.Instance.PlayfabID; } }

		/// <summary>What a new start of the app gives the game's per-run statics (the tests share one process).</summary>
		private static GameSession NewAppRun(GameSession a_session = null)
		{
			var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
			typeof(THGame).GetField("m_bMainMenuEnterCalled", flags).SetValue(null, false);
			typeof(StateMainMenu).GetField("_SetupAvatarScreen", flags).SetValue(null, true);
			// Without a session a new one is made; given one, it is restarted instead, so the next
			// run sees what the earlier run stored. The auto-login, profile and settings tests
			// rely on this.
			if (a_session == null) return new GameSession();
			a_session.Restart();
			return a_session;
		}

		/// <summary>A new guest past the welcome screen, named and with the third avatar; returns the menu.</summary>
		private static string LoginAsNamedGuest(GameSession a_session, string a_name)
		{
			a_session.LoginAsGuest();
			// Types the name into the welcome field, clicks the third avatar toggle (hence
			// avatars/03.png in the checks), presses the screen's confirm handler, lets one second
			// pass and prints the scene.
			return a_session.Run("type inputFieldPlayerName " + a_name, "click Toggle#3", "call WelcomeScreen.OnInteractedInternal", "wait 1", "show");
		}

		[Fact]
		public void GuestLogin_FillsTheLoadingBar_MenuShowsNameChipsLevelAvatar_InviteHidden()
		{
			using var s = NewAppRun();
			string menu = s.LoginAsGuest();
			// The loading bar has reached its end (1) once the guest sign-in has finished.
			Assert.Equal(1f, UIManager.GetImplementor<ILoadingUI>().Progress);
			Assert.Contains("PlayerNameTextBox: \"Player\"", menu);
			Assert.Contains("PlayerCoinsTextBox: \"51,000\"", menu);
			Assert.Contains("PlayerLevelTextBox: \"0\"", menu);
			Assert.Equal(BaseURL + "avatars/01.png", UIManager.GetImplementor<IMainMenuUI>().PlayerAvatarURL);
			// A guest gets no invite button. The Facebook test below expects it shown.
			Assert.DoesNotContain("InviteButton", menu);
			Assert.Empty(EngineLoop.Errors);
		}

		[Fact]
		public void FirstGuestSetup_AValidNameAndAvatarCloseTheWelcomeScreen_ShowAndAreStored()
		{
			using var s = NewAppRun();
			string menu = LoginAsNamedGuest(s, "Bob");
			Assert.DoesNotContain("WelcomeScreen", menu);
			Assert.Contains("PlayerNameTextBox: \"Bob\"", menu);
			Assert.Equal(BaseURL + "avatars/03.png", UIManager.GetImplementor<IMainMenuUI>().PlayerAvatarURL);
			Assert.Equal("Bob", PlayFabBackend.GetUserData(Id, AccountManager.PlayerDataKeys.NICKNAME));
			Assert.Equal(BaseURL + "avatars/03.png", PlayFabBackend.GetUserData(Id, AccountManager.PlayerDataKeys.AVATAR));
		}

		[Fact]
		public void FirstGuestSetup_AnEmptyNameOrNoAvatarShowsInvalidInput_AndTheScreenStays()
		{
			using var s = NewAppRun();
			s.LoginAsGuest();
			// Confirming with the name still empty must show the invalid-name message and leave
			// the name field on screen.
			string shown = s.Run("call WelcomeScreen.OnInteractedInternal", "show");
			Assert.Contains("message: \"Please enter a valid name.\"", shown);
			Assert.Contains("WelcomeScreen/inputFieldPlayerName", shown);

			// the player's avatar is not among the offered ones, so none is chosen
			JsonUtility.FromJsonOverwrite("{\"m_AvatarURLList\":[\"" + BaseURL + "avatars/02.png\"]}", GameConfigLoader.AvatarListConfig);
			// setUpScreen rebuilds the screen from the narrowed avatar list before the name is
			// typed, so a valid name alone still fails.
			shown = s.Run("call WelcomeScreen.setUpScreen", "type inputFieldPlayerName Bob", "call WelcomeScreen.OnInteractedInternal", "wait 1", "show");
			// Splitting on the message and subtracting one counts its occurrences: one from the
			// empty name and one from the missing avatar gives 2.
			Assert.Equal(2, shown.Split("Please enter a valid name.").Length - 1);
			Assert.Contains("WelcomeScreen/inputFieldPlayerName: input \"Bob\"", shown);
			// Neither failed attempt stored anything, so the nickname is still the default one.
			Assert.Equal("Player", PlayFabBackend.GetUserData(Id, AccountManager.PlayerDataKeys.NICKNAME));
		}

		[Fact]
		public void FacebookLogin_MenuShowsTheUsersNameAndAvatar_AndInvite()
		{
			using var s = NewAppRun();
			FacebookUsers.UsersFile = null;
			s.StartGame();
			string menu = s.Run("call LoginUIConnector.OnFacebookLoginButtonClicked", "wait 3", "show");
			Assert.Contains("PlayerNameTextBox: \"Ana\"", menu);
			Assert.Equal("https://graph.facebook.com/v2.6/100001/picture?width=200&height=200", UIManager.GetImplementor<IMainMenuUI>().PlayerAvatarURL);
			Assert.Contains("InviteButton: [button]", menu);
			Assert.True(PlayFabBackend.IsFacebookAccount(Id));
		}

		[Fact]
		public void AutoLogin_ASecondStartSignsTheGuestInAgainWithoutTheLoginScreen()
		{
			using var s = NewAppRun();
			LoginAsNamedGuest(s, "Bob");
			string player = Id;
			// Restarts the same session, keeping its stored data. The four-second wait must be
			// enough for the saved guest login to finish on its own.
			NewAppRun(s);
			string shown = s.Run("wait 4", "show");
			Assert.DoesNotContain("LoginScreen", shown);
			Assert.DoesNotContain("WelcomeScreen", shown);
			Assert.Contains("PlayerNameTextBox: \"Bob\"", shown);
			// The same PlayFab account is back, not a new guest.
			Assert.Equal(player, Id);
		}

		/// <summary>Starts the game with the terms required, logs a new guest in: the terms show.</summary>
		private static string LoginWithTermsRequired(GameSession a_session)
		{
			a_session.StartGame();
			// Overwrites the already loaded config after the start, so the terms are required
			// before the guest login that follows.
			JsonUtility.FromJsonOverwrite("{\"isTNCRequiredOnStartup\":true}", THGame.Instance.GameConfig);
			return a_session.Run("call LoginUIConnector.OnGuestLoginButtonClicked", "wait 3", "show");
		}

		[Fact]
		public void Terms_TheTextFromTheContentServerShows_AcceptStoresItAndEntersTheMenu()
		{
			using var s = NewAppRun();
			string shown = LoginWithTermsRequired(s);
			Assert.Contains("TNCUI/titleText: \"Terms and Conditions\"", shown);
			Assert.Contains("1. The game is for entertainment only.", shown);
			Assert.DoesNotContain("MainMenuScreen", shown);

			shown = s.Run("call TNCUI.OnClick agreeButton", "wait 1", "show");
			Assert.DoesNotContain("TNCUI", shown);
			Assert.Contains("MainMenuScreen/MainMenuUIConnector/PlayerNameTextBox", shown);
			// Accepting stores "true" under the user-data key "toc".
			Assert.Equal("true", PlayFabBackend.GetUserData(Id, "toc"));
		}

		[Fact]
		public void Terms_DeclineLogsOutToTheLoginScreen()
		{
			using var s = NewAppRun();
			LoginWithTermsRequired(s);
			string shown = s.Run("call TNCUI.OnClick disagreeButton", "wait 1", "show");
			Assert.Contains("LoginScreen/LoginUIConnector", shown);
			Assert.DoesNotContain("MainMenuScreen", shown);
			// Declining stores no "toc" entry and forgets the saved login, so the next start has
			// nothing to sign in with.
			Assert.Null(PlayFabBackend.GetUserData(Id, "toc"));
			Assert.Equal(PlayFabManager.AccountType.UNKNOWN, AccountManager.Instance.LastSavedLogin);
		}

		[Fact]
		public void SwitchAccount_SettingsLogsAGuestIntoFacebookAndOutAgain_TheButtonTextFollows()
		{
			using var s = NewAppRun();
			FacebookUsers.UsersFile = null;
			LoginAsNamedGuest(s, "Bob");
			// For a guest the settings' Facebook button reads Login.
			Assert.Contains("FacebookButtonText: \"Login\"", s.Run("call MainMenuUIConnector.OnShowSettingScreenButtonClicked", "wait 1", "show"));

			// The same button links the guest to Facebook, and the menu then shows the Facebook
			// user's name. A second press below logs out to the login screen.
			string menu = s.Run("call SettingUIConnector.OnFacebookLogInOutButtonClicked", "wait 3", "show");
			Assert.Contains("PlayerNameTextBox: \"Ana\"", menu);
			Assert.True(FB.IsLoggedIn);
			Assert.Contains("FacebookButtonText: \"Logout\"", s.Run("call MainMenuUIConnector.OnShowSettingScreenButtonClicked", "wait 1", "show"));

			string login = s.Run("call SettingUIConnector.OnFacebookLogInOutButtonClicked", "wait 1", "show");
			Assert.Contains("LoginScreen/LoginUIConnector", login);
			Assert.DoesNotContain("MainMenuScreen", login);
			Assert.False(FB.IsLoggedIn);
		}

		[Fact]
		public void Profile_ShowsTheStats_AGuestRenamesAndPicksAnotherAvatar_BothStored()
		{
			using var s = NewAppRun();
			LoginAsNamedGuest(s, "Bob");
			// Writes the stats straight into the backend's read-only data. The restart below makes
			// the game read them at sign-in.
			PlayFabBackend.UpdateReadOnlyData(Id, new Dictionary<string, string> { { "level", "3" }, { "games_played", "20" }, { "games_won", "7" }, { "best_hand", "AS,KS,QS,JS,TS" } });
			NewAppRun(s);
			string profile = s.Run("wait 4", "call MainMenuUIConnector.OnShowProfileScreenButtonClicked", "wait 1", "show");
			Assert.Contains("PlayerLevelTextBox: \"3\"", profile);
			Assert.Contains("PlayerGamesPlayedTextBox: \"20\"", profile);
			// 7 wins out of 20 games is 35.0%, printed with one decimal.
			Assert.Contains("PlayerGamesWonTextBox: \"7 (35.0%)\"", profile);
			// The five spade cards ace to ten are named Royal Flush.
			Assert.Contains("PlayerBestHandTextBox: \"Royal Flush\"", profile);

			// Types the new name into the profile's name box and calls its edit handler with that
			// box's path as argument. Toggle#5 then picks avatars/05.png.
			string menu = s.Run("type PlayerProfileUIConnector/PlayerNameTextBox Carl", "call PlayerProfileUIConnector.OnEditedPlayerName PlayerProfileUIConnector/PlayerNameTextBox", "click Toggle#5", "wait 1", "show");
			Assert.Contains("PlayerProfileUIConnector/PlayerNameTextBox: input \"Carl\"", menu);
			Assert.Contains("MainMenuUIConnector/PlayerNameTextBox: \"Carl\"", menu);
			Assert.Equal("Carl", PlayFabBackend.GetUserData(Id, AccountManager.PlayerDataKeys.NICKNAME));
			Assert.Equal(BaseURL + "avatars/05.png", PlayFabBackend.GetUserData(Id, AccountManager.PlayerDataKeys.AVATAR));
			Assert.Equal(BaseURL + "avatars/05.png", UIManager.GetImplementor<IMainMenuUI>().PlayerAvatarURL);
		}

		[Fact]
		public void Profile_AnEmptyOrUnchangedNameIsIgnored()
		{
			using var s = NewAppRun();
			LoginAsNamedGuest(s, "Bob");
			s.Run("call MainMenuUIConnector.OnShowProfileScreenButtonClicked", "wait 1");
			// Counts how often "nickname:" has appeared in the session output so far. The later
			// comparison shows that neither edit added one.
			int before = s.Output.ToString().Split("nickname:").Length;
			// First an empty name, then the unchanged "Bob", each passed through the edit handler;
			// both must be ignored.
			string shown = s.Run("type PlayerProfileUIConnector/PlayerNameTextBox", "call PlayerProfileUIConnector.OnEditedPlayerName PlayerProfileUIConnector/PlayerNameTextBox",
				"type PlayerProfileUIConnector/PlayerNameTextBox Bob", "call PlayerProfileUIConnector.OnEditedPlayerName PlayerProfileUIConnector/PlayerNameTextBox", "wait 1", "show");
			Assert.Equal(before, s.Output.ToString().Split("nickname:").Length);
			Assert.Contains("MainMenuUIConnector/PlayerNameTextBox: \"Bob\"", shown);
			Assert.Equal("Bob", PlayFabBackend.GetUserData(Id, AccountManager.PlayerDataKeys.NICKNAME));
		}

		[Fact]
		public void Settings_VibrationAndVolumeStaySetAfterARestart_LinksPrintTheirURLs_VersionShows()
		{
			using var s = NewAppRun();
			LoginAsNamedGuest(s, "Bob");
			string settings = s.Run("call MainMenuUIConnector.OnShowSettingScreenButtonClicked", "wait 1", "show");
			Assert.Contains("VersionText: \"" + Application.version + "\"", settings);
			// Vibration starts on and the volume slider at 1.
			Assert.Contains("VibrationToggle: [x]", settings);
			Assert.Contains("VolumeSlider: slider 1 ", settings);

			// Clicks the toggle off and applies it, sets the slider to 0.25 through its property
			// setter and applies that. The two link buttons only record the URLs they would open.
			s.Run("click VibrationToggle", "call SettingUIConnector.OnSetVibrationClicked", "call SettingUIConnector.set_VolumeSlider 0.25", "call SettingUIConnector.OnSetVolumeClicked VolumeSlider",
				"call SettingUIConnector.OnCustomerSupportLegalButtonClicked", "call SettingUIConnector.OnTnCButtonClicked");
			// The support and terms links open in that order, both served from the content server.
			Assert.Equal(new[] { BaseURL + "support.txt", BaseURL + "tnc.txt" }, EngineLoop.OpenedUrls);

			NewAppRun(s);
			settings = s.Run("wait 4", "call MainMenuUIConnector.OnShowSettingScreenButtonClicked", "wait 1", "show");
			Assert.Contains("VibrationToggle: [ ]", settings);
			Assert.Contains("VolumeSlider: slider 0.25 ", settings);
			// The restored volume also reaches the audio listener, not just the slider.
			Assert.Equal(0.25f, AudioListener.volume);
		}

		[Fact]
		public void Dashboard_ShowsChipsLevelAndRotatesTheGameStatsFromTitleData()
		{
			using var s = NewAppRun();
			string menu = LoginAsNamedGuest(s, "Bob");
			Assert.Contains("PlayerCoinsTextBox: \"51,000\"", menu);
			Assert.Contains("PlayerLevelTextBox: \"0\"", menu);
			// The first stat shown is players_online, with 12 players.
			Assert.Contains("GameStatTitleTextBox: \"players_online\"", menu);
			Assert.Contains("PlayersOnlineTextBox: \"12\"", menu);

			// After five seconds the stat has changed to hands_played_today, and its count is
			// shown with thousands separators.
			menu = s.Run("wait 5", "show");
			Assert.Contains("GameStatTitleTextBox: \"hands_played_today\"", menu);
			Assert.Contains("PlayersOnlineTextBox: \"1,234,567\"", menu);
			// Five seconds later the first stat is back, so the two alternate.
			menu = s.Run("wait 5", "show");
			Assert.Contains("GameStatTitleTextBox: \"players_online\"", menu);
		}
	}
}
