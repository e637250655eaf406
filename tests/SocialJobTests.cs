// The social, shop and reward jobs driven through the host's game scene and loop, as a player's taps would.
// A second player is made through the stand-ins' own paths: another Facebook user signing in to the same game.
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GaltaRio.TexasHoldem;
using PlayFab;
using UnityEngine;
using Xunit;

namespace GaltaRio.Tests
{
	public class SocialJobTests : IDisposable
	{
		private readonly GameSession m_s = new GameSession();
		/// <summary>
		/// The console writers are saved before the constructor redirects them, so Dispose can put
		/// them back.
		/// </summary>
		private readonly TextWriter m_console = Console.Out, m_errors = Console.Error;
		private readonly StringWriter m_printed = new StringWriter();
		/// <summary>
		/// The sign-in user and the opened link are statics. Their values at construction are
		/// restored in Dispose.
		/// </summary>
		private readonly string m_signIn = FacebookUsers.SignInUserId, m_openedLink = Branch.OpenedLink;

		private static GameServerStandIn.GameServer Server { get { GaltaRio.Host.GameScene.StartServers(); return (GameServerStandIn.GameServer)ExitGames.Client.Photon.InProcessServers.Find("127.0.0.1"); } }
		/// <summary>
		/// Humans already seated in any room before this test are recorded, so Dispose removes only
		/// the players this test added.
		/// </summary>
		private readonly GameServerStandIn.TablePlayer[] m_seatedBefore = Server.Rooms.Values.SelectMany(r => r.Humans).ToArray();

		public SocialJobTests()
		{
			// Standard output and error go to one writer, which Printed reads.
			Console.SetOut(m_printed);
			Console.SetError(m_printed);
			NewAppRun();
		}

		/// <summary>What a new start of the app gives the game's statics (the tests share one process).</summary>
		private static void NewAppRun()
		{
			// The members are non-public, so they are set by reflection. If one is renamed,
			// GetField or GetProperty returns null and the SetValue call throws.
			var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
			typeof(THGame).GetField("m_bMainMenuEnterCalled", flags).SetValue(null, false);
			typeof(StateMainMenu).GetProperty("RateUsCampaignHackUsed", flags).SetValue(null, false);
			typeof(AutoPushNotifier).GetProperty("IsInited", flags).SetValue(null, false);
			typeof(AutoPushNotifier).GetField("s_lastTimeTableJoinNotifSent", flags).SetValue(null, default(DateTime));
			// Restart sets this count again after the reset, to stand for games entered on earlier
			// runs.
			THGame.GotInToTheGameCount = 0;
		}

		private string LoginAsGuest()
		{
			NewAppRun();
			return m_s.LoginAsGuest();
		}

		/// <summary>The app started again on the same device and account (after that many games entered before).</summary>
		private string Restart(int a_gamesEntered = 0)
		{
			// The session's Restart rebuilds the game on the same device folder and PlayFab state
			// file, so the saved account carries over. The statics are then reset before any frame
			// runs.
			m_s.Restart();
			NewAppRun();
			THGame.GotInToTheGameCount = a_gamesEntered;
			// Six seconds run with no login click, so the show gives wherever the saved account
			// lands by then.
			return m_s.Run("wait 6", "show");
		}

		public void Dispose()
		{
			// The players this test seated leave the game server, which the tests share.
			foreach (var room in Server.Rooms.Values.ToList())
				foreach (var player in room.Humans.Except(m_seatedBefore).ToList()) room.Remove(player, true);
			// The bonus clock goes back to real UTC time because several tests freeze it.
			Console.SetOut(m_console);
			Console.SetError(m_errors);
			FacebookUsers.SignInUserId = m_signIn;
			Branch.OpenedLink = m_openedLink;
			ContentServer.Server.EnsureStarted().Bonus.UtcNow = () => DateTime.UtcNow;
			// The session goes last; it resets the engine and deletes its folder.
			m_s.Dispose();
		}

		/// <summary>The next start is on another device: nothing saved, nobody signed in.</summary>
		private void NewDevice()
		{
			// A new Device gives PlayerPrefs a fresh subfolder under Folder, while the PlayFab
			// state file stays shared. Accounts made on earlier devices therefore still exist in
			// the backend.
			m_s.Device = Guid.NewGuid().ToString("N");
			FB.LogOut();
		}

		/// <summary>Starts the game on a new device and signs in with Facebook as that user; returns the main menu.</summary>
		private string LoginWithFacebook(string a_userId)
		{
			NewDevice();
			NewAppRun();
			FacebookUsers.SignInUserId = a_userId;
			m_s.StartGame();
			return m_s.Run("call LoginUIConnector.OnFacebookLoginButtonClicked", "wait 3", "show");
		}

		/// <summary>
		/// Returns everything printed since construction, or since the a_from offset.
		/// </summary>
		private string Printed(int a_from = 0) { return m_printed.ToString().Substring(a_from); }

		[Fact]
		public void Shop_ListsTheChipsCatalogueByChips_APurchaseIsUnpaid_AnApprovedOneIsRefusedAtValidation()
		{
			LoginAsGuest();
			string shown = m_s.Run("call MainMenuUIConnector.OnShowIAPScreenButtonClicked", "wait 3", "show");
			// The IAP screen lists items by chips, largest first. Each index must be found and
			// come before the next.
			int large = shown.IndexOf("valueString: \"150,000\""), medium = shown.IndexOf("valueString: \"60,000\""), small = shown.IndexOf("valueString: \"10,000\"");
			Assert.True(large > 0 && large < medium && medium < small, shown);
			Assert.Contains("lowerString: \"Chest of Chips\"", shown);
			Assert.Contains("buyButton/Text: \"$9.99\"", shown);
			// Only clones of the item prefab are listed; the template under the connector is not
			// shown.
			Assert.DoesNotContain("IAPUIConnector/itemPrefab/", shown);

			shown = m_s.Run("click itemPrefab(Clone)/buyButton", "wait 1", "show");
			Assert.Contains("message: \"The purchase failed.\"", shown);
			Assert.Contains("purchase of chips_large not paid", Printed());

			// Only the next purchase is approved at the store, carrying this receipt. Validation
			// then refuses it, and the balance stays at 51,000.
			Unibiller.TestApproveNextPurchase("{\"json\":\"{\\\"productId\\\":\\\"chips_large\\\"}\",\"signature\":\"c2ln\",\"developerPayload\":\"\"}");
			shown = m_s.Run("click itemPrefab(Clone)/buyButton", "wait 1", "show");
			Assert.Contains("message: \"The purchase could not be validated.\"", shown);
			Assert.Contains("PlayerCoinsTextBox: \"$51,000\"", shown);
		}

		[Fact]
		public void WatchVideo_OffersTheVideo_PlaysIt_ShowsTheRewardAndAddsTheChips()
		{
			LoginAsGuest();
			// The video screen offers $500. Once it is watched, the reward shows and the balance
			// goes from the 51,000 seen in the shop test to 51,500.
			string shown = m_s.Run("call MainMenuUIConnector.OnPlayVideoButtonClicked", "wait 1", "show");
			Assert.Contains("SeeVideoScreen/RewardText: \"Watch a video and get $500\"", shown);
			shown = m_s.Run("call SeeVideoScreen.OnInteractedInternal true", "wait 1", "show");
			Assert.Contains("video played in zone", Printed());
			Assert.Contains("BonusScreen/text1: \"You earned\"", shown);
			Assert.Contains("BonusScreen/text2: \"$500\"", shown);
			Assert.Contains("PlayerCoinsTextBox: \"51,500\"", shown);
			Assert.DoesNotContain("SeeVideoScreen/", shown);
		}

		[Fact]
		public void LoginBonuses_DailyBonusDialogWithItsStreakDay_AndTheFirstFacebookLoginBonus()
		{
			// UtcNow returns the captured local day, so moving day moves the bonus server's date
			// with it.
			var bonus = ContentServer.Server.EnsureStarted().Bonus;
			DateTime day = DateTime.UtcNow.Date;
			bonus.UtcNow = () => day;
			// The balances in these tests fit a 50,000 start: a guest's 1,000 day-one bonus gives
			// 51,000, and a new Facebook account's extra 10,000 gives 61,000.
			string shown = LoginWithFacebook("100001");
			Assert.Contains("BonusScreen/text1: \"Facebook login bonus\"", shown);
			Assert.Contains("BonusScreen/text2: \"$10,000\"", shown);
			Assert.Contains("DailyBonusDialog/message: \"Your daily bonus: $1,000\"", shown);
			Assert.Contains("DailyBonusDialog/itemCurrent/upperText: \"Day 1\"", shown);
			Assert.Contains("DailyBonusDialog/itemNext/upperText: \"Day 2\"", shown);
			Assert.DoesNotContain("itemPrev", shown);
			Assert.Contains("PlayerCoinsTextBox: \"61,000\"", shown);

			// The next day: streak 2, no second Facebook bonus.
			day = day.AddDays(1);
			// Same device and account, one day later. Day 1 now shows as the previous tile, and
			// day 2 pays $2,000.
			shown = Restart();
			Assert.Contains("DailyBonusDialog/itemPrev/upperText: \"Day 1\"", shown);
			Assert.Contains("DailyBonusDialog/itemCurrent/upperText: \"Day 2\"", shown);
			Assert.Contains("DailyBonusDialog/itemCurrent/lowerText: \"$2,000\"", shown);
			Assert.DoesNotContain("Facebook login bonus", shown);
			// Closing the daily bonus dialog with true opens the IAP screen.
			shown = m_s.Run("call DailyBonusDialog.OnDialogClosed true", "wait 1", "show");
			Assert.Contains("IAPScreen/IAPUIConnector/PlayerCoinsTextBox", shown);
		}

		[Fact]
		public void LoginBonuses_TheRatingBonusAfterRating_TheReferralBonusesOfAnInstallFromTheSharedLinkAndOfItsSharer()
		{
			DateTime day = DateTime.UtcNow.Date;
			ContentServer.Server.EnsureStarted().Bonus.UtcNow = () => day;
			LoginWithFacebook("100001");
			string ana = AccountManager.Instance.PlayfabID;
			// The account shares by WhatsApp ("w") and then rates. The rating is expected to pay
			// its bonus at the next login below.
			m_s.Run("call MainMenuUIConnector.OnShowReferralScreenButtonClicked", "wait 1", "call MessageBoxPresets.OnShareButtonClicked w", "call MainMenuUIConnector.OnRateUsButtonClicked", "wait 4");

			// Carla's new install, opened from the link Ana shared.
			Branch.OpenedLink = EngineLoop.OpenedUrls.First().Substring("whatsapp://send/?text=".Length);
			// The new install carries the shared link, so the new account gets the referral bonus:
			// 61,000 plus 5,000 makes 66,000.
			string shown = LoginWithFacebook("100003");
			Assert.Contains("BonusScreen/text1: \"Referral bonus\"", shown);
			Assert.Contains("BonusScreen/text2: \"$5,000\"", shown);
			Assert.Contains("PlayerCoinsTextBox: \"66,000\"", shown);

			// The link is cleared so the sharer's next login is not counted as an install from a
			// link.
			Branch.OpenedLink = null;
			shown = LoginWithFacebook("100001");
			Assert.Contains("BonusScreen/text1: \"Rating bonus\"", shown);
			Assert.Contains("BonusScreen/text2: \"$5,000\"", shown);
			// The sharer sees the rating bonus first. The referral bonus for the friend's install
			// waits in the queue until the next message is shown.
			Assert.Contains("Referral bonus", m_s.Run("call BonusScreen.GetNextQueuedMessageAndShow", "wait 1", "show"));
			// 61,000 plus 5,000 for rating plus 5,000 for the referral.
			Assert.Equal(71000, PlayFabBackend.GetVirtualCurrency(ana, PlayFabBackend.CHIPS));
		}

		[Fact]
		public void DailyBonus_PastTheTable_ShowsTheLastDayBeforeTheLastTile()
		{
			var bonus = ContentServer.Server.EnsureStarted().Bonus;
			DateTime day = DateTime.UtcNow.Date;
			bonus.UtcNow = () => day;
			LoginAsGuest();
			string shown = null;
			// Each restart moves the frozen date on one day after the day-one login, so the streak
			// rises from 2 to 9.
			for (int i = 0; i < 8; i++)
			{
				day = day.AddDays(1);
				shown = Restart();
			}
			// Streak 9 of a 7-day table: the current tile is "Day 7+", the one before it the table's day 6.
			Assert.Contains("DailyBonusDialog/itemCurrent/upperText: \"Day 7+\"", shown);
			Assert.Contains("DailyBonusDialog/itemCurrent/lowerText: \"$10,000\"", shown);
			Assert.Contains("DailyBonusDialog/itemPrev/upperText: \"Day 6\"", shown);
			Assert.Contains("DailyBonusDialog/itemPrev/lowerText: \"$7,500\"", shown);
			Assert.DoesNotContain("itemNext", shown);
		}

		[Fact]
		public void ReferralInvite_WhatsAppFacebookAndOtherShareTheBranchLink_WithNoLinkNothingOpens()
		{
			LoginWithFacebook("100001");
			string shown = m_s.Run("call MainMenuUIConnector.OnShowReferralScreenButtonClicked", "wait 1", "show");
			Assert.Contains("messageBoxUI/title: \"$5,000 for Each Friend\"", shown);
			Assert.Contains("messageBoxUI/message: \"Share your link: you get $5,000 for each friend who joins the game through it.\"", shown);
			m_s.Run("click WhatsApp", "wait 1");
			string link = "http://127.0.0.1/link?channel=whatsapp&identity=";
			Assert.StartsWith("whatsapp://send/?text=" + link, EngineLoop.OpenedUrls.Single());
			m_s.Run("call MainMenuUIConnector.OnShowReferralScreenButtonClicked", "click Facebook", "call MainMenuUIConnector.OnShowReferralScreenButtonClicked", "click Other");
			Assert.Contains("Facebook share by 100001: http://127.0.0.1/link?channel=facebook&identity=", Printed());
			Assert.Contains("MobileNative.ShareMessage: http://127.0.0.1/link?channel=other&identity=", Printed());

			// After Branch's logout there is no link, so sharing by "w" or "o" opens nothing.
			// OpenedUrls still holds only the earlier WhatsApp URL, and no ShareMessage is printed
			// after the offset.
			Branch.logout();
			int from = Printed().Length;
			m_s.Run("call MainMenuUIConnector.OnShowReferralScreenButtonClicked", "call MessageBoxPresets.OnShareButtonClicked w", "call MainMenuUIConnector.OnShowReferralScreenButtonClicked", "call MessageBoxPresets.OnShareButtonClicked o");
			Assert.Single(EngineLoop.OpenedUrls);
			Assert.DoesNotContain("ShareMessage", Printed(from));
		}

		[Fact]
		public void InviteFacebookFriends_ListsTheInvitable_InvitesTheSelected_InvitedLeaveTheList()
		{
			LoginWithFacebook("100001");
			string shown = m_s.Run("call MainMenuUIConnector.OnShowInviteScreenButtonClicked", "wait 1", "show");
			Assert.Contains("DisplayName: \"Diego Rocha\"", shown);
			Assert.Contains("DisplayName: \"Elisa Mendes\"", shown);
			Assert.DoesNotContain("Bruno", shown);
			// With the search filter set to "diego", the app request goes only to 100004.
			m_s.Run("call InviteScreenUIConnector.OnClickCustomInviteAutoSelect", "type inputFieldSearchFilter diego", "call InviteScreenUIConnector.OnChangeSearchFilter",
				"call InviteScreenUIConnector.OnClickCustomInviteAutoSelect", "call InviteScreenUIConnector.OnInviteButtonClickedPrivate", "wait 1");
			Assert.Contains("Facebook app request from 100001 to [100004]", Printed());
			// Typing with no text clears the filter. The invited friend no longer appears; the
			// other invitable friend still does.
			shown = m_s.Run("call MainMenuUIConnector.OnShowInviteScreenButtonClicked", "type inputFieldSearchFilter", "call InviteScreenUIConnector.OnChangeSearchFilter", "wait 1", "show");
			Assert.Contains("DisplayName: \"Elisa Mendes\"", shown);
			Assert.DoesNotContain("Diego", shown);
		}

		[Fact]
		public void RateUs_StoresHasRated_OpensTheStore_ThanksThePlayer_AndTheAutomaticPromptStops()
		{
			LoginAsGuest();
			// Three games entered before this start bring up the automatic rating prompt.
			string shown = Restart(3);
			Assert.Contains("title: \"Enjoying the game?\"", shown);
			// Later dismisses the prompt. The manual Rate Us then opens the store URL, thanks the
			// player and stores hasRated as "1" in the player's data.
			shown = m_s.Run("click Later", "call MainMenuUIConnector.OnRateUsButtonClicked", "wait 4", "show");
			Assert.Contains("market://details?id=", EngineLoop.OpenedUrls.Single());
			Assert.Contains("message: \"Thank you for rating us!\"", shown);
			Assert.Equal("1", PlayFabBackend.GetUserData(AccountManager.Instance.PlayfabID, "hasRated"));
			// With hasRated stored, the same game count no longer brings up the prompt.
			shown = Restart(3);
			Assert.Contains("MainMenuScreen", shown);
			Assert.DoesNotContain("Enjoying the game?", shown);
		}

		[Fact]
		public void Leaderboard_EachCriterionListsTheRankedPlayersWithValueAvatarAndLevel()
		{
			// Two Facebook accounts are made only to exist in the backend with statistics set
			// directly.
			LoginWithFacebook("100002");
			string bruno = AccountManager.Instance.PlayfabID;
			LoginWithFacebook("100003");
			string carla = AccountManager.Instance.PlayfabID;
			string[] stats = { "ldrbrd_gamesPlayed", "ldrbrd_gamesWon", "ldrbrd_gamesLost", "ldrbrd_chips", "ldrbrd_biggestWin", "ldrbrd_biggestLoss", "ldrbrd_maxLevel" };
			// Here and below: 100002 gets 100 plus the statistic's index in the list (100 to 106).
			// 100003 gets 200 plus the index at even indexes and 50 at odd ones.
			PlayFabBackend.UpdateStatistics(bruno, stats.Select((n, i) => (n, i)).ToDictionary(x => x.n, x => 100 + x.i));
			PlayFabBackend.UpdateStatistics(carla, stats.Select((n, i) => (n, i)).ToDictionary(x => x.n, x => x.i % 2 == 0 ? 200 + x.i : 50));
			PlayFabBackend.UpdateReadOnlyData(bruno, new System.Collections.Generic.Dictionary<string, string> { { "level", "4" } });
			// A new guest on another device views the board, so neither ranked account is the
			// viewer.
			NewDevice();
			LoginAsGuest();
			string shown = m_s.Run("call MainMenuUIConnector.OnShowLeaderboardScreenButtonClicked", "wait 2", "show");
			// Games played is the first criterion. 100003's 200 ranks above 100002's 100, which
			// shows as rank 2.
			Assert.True(shown.IndexOf("playerName: \"Carla\"") < shown.IndexOf("playerName: \"Bruno\""), shown);
			Assert.Contains("details: \"Games Played: 100\"", shown);
			Assert.Contains("labelRank: \"2\"", shown);
			Assert.Contains("levelName: \"Level 4\"", shown);
			// The avatar of account 100002 comes from its Facebook picture URL.
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<GaltaRio.TexasHoldem.UI.AvatarLabel>(), a => a.AvatarURL != null && a.AvatarURL.Contains("/100002/picture"));
			// Each criterion ranks by its own statistic: Carla leads where hers is higher.
			for (int i = 2; i <= 7; i++)
			{
				// Button #i is the criterion at index i - 1. At odd indexes 100002 leads, e.g. i =
				// 2 is games won, 101 against 50, so ": 101" must appear. At even indexes 100003
				// leads with 200 + (i - 1).
				shown = m_s.Run("call LeaderboardUIConnector.OnCriteriaButtonClickedPrivate criteriaButtonPrefab(Clone)#" + i, "wait 2", "show");
				int carlaRank = shown.IndexOf("playerName: \"Carla\""), brunoRank = shown.IndexOf("playerName: \"Bruno\"");
				Assert.True(carlaRank > 0 && brunoRank > 0 && (carlaRank < brunoRank) == ((i - 1) % 2 == 0), shown);
				Assert.Contains(": " + (i % 2 == 0 ? 100 + i - 1 : 200 + i - 1) + "\"", shown);
			}
		}

		[Fact]
		public void SocialCenter_TabsFiltersAndSearch_JoiningAFriendsTableWithTooFewChipsShowsInsufficientFunds()
		{
			LoginWithFacebook("100001");
			string ana = AccountManager.Instance.PlayfabID;
			// The loop below folds whenever the Fold button shows, and otherwise waits half a
			// second. It stops once a "victory (" line is printed, or after 120 rounds.
			m_s.Run("call MainMenuUIConnector.OnPlayGameButtonClicked QuickPlay", "wait 3");
			// A hand against the stand-in opponents: Ana folds when her turn comes.
			for (int i = 0; i < 120 && !Printed().Contains("victory ("); i++)
				m_s.Run(m_s.Run("show").Contains("FoldButton: [button]") ? "call InGameUIConnector.OnActionFoldButtonPreseed" : "wait 0.5");
			// A bot at this player's table is remembered so it can be looked for among the
			// leaders.
			string opponent = Server.Rooms.Values.Single(r => r.Humans.Any(h => h.UserId == ana)).Actors.First(a => a.IsBot).Name;
			LoginWithFacebook("100002");
			m_s.Run("call MainMenuUIConnector.OnPlayGameButtonClicked QuickPlay", "wait 3");
			LoginWithFacebook("100003");
			// 100003 gets a biggest win of 900 for the Leaders tab.
			PlayFabBackend.UpdateStatistics(AccountManager.Instance.PlayfabID, new System.Collections.Generic.Dictionary<string, int> { { "ldrbrd_biggestWin", 900 } });
			// Adding the difference sets the balance to exactly 500 chips.
			PlayFabBackend.AddChips(ana, 500 - PlayFabBackend.GetVirtualCurrency(ana, PlayFabBackend.CHIPS));
			LoginWithFacebook("100001");

			// Friends: Active lists those away from tables, Online those at one (with its buy-ins), All both.
			string shown = m_s.Run("call MainMenuUIConnector.OnShowSocialScreenButtonClicked", "wait 2", "show");
			Assert.Contains("TextDisplayName: \"Carla\"", shown);
			Assert.DoesNotContain("Bruno", shown);
			shown = m_s.Run("call SocialUIConnector.onClickOnline", "wait 1", "show");
			Assert.Contains("Title: \"Friends Online (1)\"", shown);
			Assert.Contains("TextDisplayName: \"Bruno\"", shown);
			Assert.Contains("StatusLine1: \"$1,000/$10,000\"", shown);
			Assert.DoesNotContain("Carla", shown);
			// The Offline title reports one friend.
			Assert.Contains("Title: \"Friends Offline (1)\"", m_s.Run("call SocialUIConnector.onClickOffline", "wait 1", "show"));
			shown = m_s.Run("call SocialUIConnector.onClickAll", "wait 1", "show");
			Assert.Contains("Title: \"Friends All (2)\"", shown);
			Assert.Contains("TextDisplayName: \"Bruno\"", shown);
			// Searching "car" keeps 100003 in the list, and "bru" leaves her out.
			Assert.Contains("Carla", m_s.Run("type SearchInputField car", "wait 1", "show"));
			Assert.DoesNotContain("Carla", m_s.Run("type SearchInputField bru", "wait 1", "show"));

			// Recent opponents (Bruno sat down at Ana's table), requests (none), leaders.
			shown = m_s.Run("call SocialUIConnector.OnClickSocialType 3", "wait 1", "call SocialUIConnector.onClickOnline", "wait 1", "show");
			Assert.Contains("Title: \"Recent Online (1)\"", shown);
			Assert.Contains("TextDisplayName: \"Bruno\"", shown);
			Assert.Contains("Title: \"Request Active (0)\"", m_s.Run("call SocialUIConnector.OnClickSocialType 2", "wait 1", "show"));
			shown = m_s.Run("call SocialUIConnector.OnClickSocialType 4", "wait 2", "show");
			Assert.Contains("Title: \"Leaders Biggest Win", shown);
			Assert.Contains("TextDisplayName: \"Carla\"", shown);
			Assert.Contains("TextDisplayName: \"" + opponent + "\"", shown);
			// No exception was logged while these tabs were shown.
			Assert.DoesNotContain(UnityEngine.EngineLoop.Errors, e => e.Contains("Exception"));

			// Ana's 500 chips are below the 1,000 minimum buy-in of Bruno's table.
			shown = m_s.Run("call SocialUIConnector.OnClickSocialType 1", "call SocialUIConnector.onClickOnline", "wait 1", "call SocialScreenPlayerUIConnector.OnClickJoinTable", "click Yes", "wait 1", "show");
			Assert.Contains("title: \"Not Enough Chips\"", shown);
		}

		[Fact]
		public void SocialCenter_AGuestIsOfferedFacebookLogin()
		{
			LoginAsGuest();
			// A guest gets a message offering Facebook login instead of the social screen.
			string shown = m_s.Run("call MainMenuUIConnector.OnShowSocialScreenButtonClicked", "wait 1", "show");
			Assert.Contains("message: \"Log in with Facebook to play with your friends.\"", shown);
			Assert.DoesNotContain("SocialScreen/", shown);
		}

		/// <summary>Ana sits at a quick-play table; then Bruno's game gets her table invite through OneSignal, as her game
		/// sends it (PushNotificationManager.SendJoinTableInvite). Returns the table's name.</summary>
		private string PushTableInviteFromAnaToBruno(int a_brunoChips)
		{
			LoginWithFacebook("100001");
			string ana = AccountManager.Instance.PlayfabID, avatar = AccountManager.Instance.PlayerAvatarURL;
			m_s.Run("call MainMenuUIConnector.OnPlayGameButtonClicked QuickPlay", "wait 3");
			// The table's name is read from the player's stored data under "table_name".
			string table = PlayFabBackend.GetUserData(ana, "table_name");
			LoginWithFacebook("100002");
			string bruno = AccountManager.Instance.PlayfabID;
			// Adding the difference sets 100002's balance to exactly a_brunoChips.
			PlayFabBackend.AddChips(bruno, a_brunoChips - PlayFabBackend.GetVirtualCurrency(bruno, PlayFabBackend.CHIPS));
			// 100002's game starts again, and the push goes to the id stored as his notif_id.
			Restart();
			var data = new System.Collections.Generic.Dictionary<string, object> { { "type", "INVITE_TABLE" }, { "sendername", "Ana" }, { "senderid", ana },
				{ "recieverid", bruno }, { "senderavurl", avatar }, { "tableid", table }, { "tablepwd", "" } };
			OneSignal.PostNotification(new System.Collections.Generic.Dictionary<string, object> { { "include_player_ids", new System.Collections.Generic.List<string> { PlayFabBackend.GetUserData(bruno, "notif_id") } },
				{ "headings", new System.Collections.Generic.Dictionary<string, string> { { "en", "Poker Party" } } }, { "contents", new System.Collections.Generic.Dictionary<string, string> { { "en", "Ana invites you" } } }, { "data", data } }, null, null);
			return table;
		}

		[Fact]
		public void PushNotification_ATableInviteShowsTheDialogWithTheSendersAvatar_JoinTakesThePlayerToTheSendersTable()
		{
			// 60,000 chips are enough to join the table.
			string table = PushTableInviteFromAnaToBruno(60000);
			string shown = m_s.Run("wait 1", "show");
			Assert.Contains("title: \"Notification\"", shown);
			Assert.Contains("message: \"Ana invites you to a table.\"", shown);
			shown = m_s.Run("click Join", "wait 3", "show");
			// The console shows the join of the sender's table by name.
			Assert.Contains("joined " + table, Printed());
			// Bruno never opened the social center before: the join hides it and seats him at Ana's table.
			Assert.Contains("InGameScreen/InGameUIConnector/table/name: \"Quick Play\"", shown);
		}

		[Fact]
		public void PushNotification_JoinWithTooFewChipsShowsInsufficientFunds()
		{
			// With 5,000 chips the join is refused and no game screen opens.
			PushTableInviteFromAnaToBruno(5000);
			string shown = m_s.Run("wait 1", "click Join", "wait 1", "show");
			Assert.Contains("title: \"Not Enough Chips\"", shown);
			Assert.DoesNotContain("InGameScreen", shown);
		}

		[Fact]
		public void PushNotification_AnInviteFromAnasRunShowsAtCarlasNextStart()
		{
			// 100003 first starts on her own device, so that device's folder exists when the test
			// returns to it.
			LoginWithFacebook("100003");
			string carlasPhone = m_s.Device;
			// Ana sits at a table: her game invites her friends; Carla's game is not running.
			LoginWithFacebook("100001");
			m_s.Run("call MainMenuUIConnector.OnPlayGameButtonClicked QuickPlay", "wait 3");

			// Back on her device, Facebook is logged out and her user id is set, so this start
			// signs in as her.
			m_s.Device = carlasPhone;
			FB.LogOut();
			FacebookUsers.SignInUserId = "100003";
			string shown = Restart();
			Assert.Contains("message: \"Ana is playing\"", shown);
			Assert.Contains("messageBoxPrefab(Clone)/Join", shown);
		}

		[Fact]
		public void InviteFriendsToTheTable_ListsFriendsNotSeatedHere_InvitePushesThroughOneSignal_AutoInviteOnceADay()
		{
			// 100003 sits at a table first.
			LoginWithFacebook("100003");
			m_s.Run("call MainMenuUIConnector.OnPlayGameButtonClicked QuickPlay", "wait 3");
			LoginWithFacebook("100002");
			// Bruno's phone registers again with a handler of the test's, its id saved as his notif_id.
			var pushes = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
			string phone = null;
			// The handler records the data of each push delivered to this registration.
			OneSignal.Init("galtario-onesignal", string.Empty, (message, data, active) => pushes.Add(data), true);
			OneSignal.GetIdsAvailable((id, token) => phone = id);
			PlayFabClientAPI.UpdateUserData(new PlayFab.ClientModels.UpdateUserDataRequest { Data = new System.Collections.Generic.Dictionary<string, string> { { "notif_id", phone } }, Permission = PlayFab.ClientModels.UserDataPermission.Public }, r => { }, e => { });
			// One second lets the notif_id update reach the backend.
			m_s.Run("wait 1");

			LoginWithFacebook("100001");
			string ana = AccountManager.Instance.PlayfabID;
			m_s.Run("call MainMenuUIConnector.OnPlayGameButtonClicked QuickPlay", "wait 3");
			string table = PlayFabBackend.GetUserData(ana, "table_name");
			// Sitting down sends exactly one automatic invite to 100002.
			Assert.Single(pushes, p => (string)p["type"] == "AUTO_INVITE_TABLE");

			string shown = m_s.Run("wait 10", "call InGameUIConnector.OnShowInviteButtonPreseed", "wait 2", "show");
			// The panel lists 100002 and not 100003, who is already seated.
			Assert.Contains("FriendName: \"Bruno Costa\"", shown);
			Assert.DoesNotContain("FriendName: \"Carla", shown);
			// Inviting from the friend's entry and confirming with Yes marks the entry Invited. It
			// also pushes INVITE_TABLE with this table and this sender.
			shown = m_s.Run("call UIInvitePanel.Invite Friend(Clone)", "click Yes", "wait 1", "show");
			Assert.Contains("InviteButtonText: \"Invited\"", shown);
			var invite = pushes.Last();
			Assert.Equal("INVITE_TABLE", invite["type"]);
			Assert.Equal(table, invite["tableid"]);
			Assert.Equal(ana, invite["senderid"]);
			// Selected in the panel, Bruno is invited again by the panel's Invite button.
			m_s.Run("click Friend(Clone)/Toggle", "call InGameUIConnector.OnInviteOnInviteScreenButtonPreseed", "wait 1");
			// Selecting the friend's toggle and using the panel's invite button sends a second
			// INVITE_TABLE.
			Assert.Equal(2, pushes.Count(p => (string)p["type"] == "INVITE_TABLE"));

			// Back at a table the same day: no second automatic invite.
			Restart();
			m_s.Run("call MainMenuUIConnector.OnPlayGameButtonClicked QuickPlay", "wait 3");
			Assert.Equal(1, pushes.Count(p => (string)p["type"] == "AUTO_INVITE_TABLE"));
		}
	}
}
