// The sign-in job (LoginTest) driven through the host's loop against the PlayFab and Facebook stand-ins, and the rules
// of AccountManager it rests on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GaltaRio.Host;
using GaltaRio.TexasHoldem;
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.Services;
using PlayFab;
using UnityEngine;
using Xunit;

namespace GaltaRio.Tests
{
	public class AccountTests : IDisposable
	{
		/// <summary>
		/// Each test gets its own session. The content server is shared and only started if it is
		/// not yet running.
		/// </summary>
		private readonly GameSession m_s = new GameSession();
		private readonly ContentServer.Server m_server = ContentServer.Server.EnsureStarted();

		public AccountTests()
		{
			FacebookUsers.UsersFile = null;
		}

		public void Dispose()
		{
			// The scene is cleared before the session is disposed.
			ClearScene();
			m_s.Dispose();
		}

		private static void ClearScene()
		{
			// Destroys every root object at once, then resets the loop's own state.
			foreach (GameObject root in EngineLoop.Roots().ToList()) UnityEngine.Object.DestroyImmediate(root);
			EngineLoop.Reset();
		}

		/// <summary>A fresh scene as the game's start leaves it: the profile pointing at the content server and the game
		/// config loaded. A new process would hold no static state of an earlier scene, so what this one needs is dropped
		/// first: singletons of destroyed objects, AccountManager's static events (each manager subscribes in Awake) and
		/// a config load left unfinished.</summary>
		private void StartScene()
		{
			ClearScene();
			// Points saved data at this session's folder, so no test reads another's saves.
			EngineLoop.PersistentDataPath = m_s.Folder;
			PendingCalls.Clear();
			FB.LogOut();
			// Only types whose direct base is SingletonBehaviour<T> are visited. An instance is
			// dropped only when its game object compares equal to null, which is how a destroyed
			// object's singleton is recognised.
			foreach (Type type in typeof(AccountManager).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(SingletonBehaviour<>)))
			{
				FieldInfo instance = type.BaseType.GetField("s_instance", BindingFlags.Static | BindingFlags.NonPublic);
				if (instance.GetValue(null) is Component c && c.gameObject == null) instance.SetValue(null, null);
			}
			// Nulls every static delegate field of AccountManager and of its non-public nested
			// types, so managers of earlier scenes stay unsubscribed.
			foreach (Type type in new[] { typeof(AccountManager) }.Concat(typeof(AccountManager).GetNestedTypes(BindingFlags.NonPublic)))
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
				}
			}
			typeof(GameConfigLoader).GetField("m_callback", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			GameScene.BuildHarness(m_server.BaseURL);
			// Half a second lets the config load that the harness begins finish before it is
			// checked.
			m_s.Runner.Execute("wait 0.5");
			Assert.NotNull(THGame.Instance.GameConfig);
		}

		private string OutputOf(params string[] a_commands)
		{
			// The output is cleared first, so the result holds only what these commands printed.
			m_s.Output.GetStringBuilder().Clear();
			foreach (string command in a_commands) m_s.Runner.Execute(command);
			return m_s.Output.ToString();
		}

		[Fact]
		public void LoginTest_GuestAndFacebookSignInAndAFailedSignInShowsLoggedOff()
		{
			StartScene();
			new GameObject("LoginTest").AddComponent<LoginTest>();
			// The labels are compared as the game spells them.
			Assert.Contains("Label: \"STATUS: Loged Off\"", OutputOf("wait 0.1", "show"));

			Assert.Contains("Label: \"STATUS: Loged In as GUEST\"", OutputOf("call LoginTest.TestGuestLogin", "wait 0.5", "show"));
			string guest = AccountManager.Instance.PlayfabID;
			// The session ticket resolves back to the signed-in guest's id.
			Assert.Equal(guest, PlayFabBackend.PlayFabIdOfTicket(AccountManager.Instance.Sessionticket));

			Assert.Contains("Label: \"STATUS: Loged In as FACEBOOK\"", OutputOf("call LoginTest.TestLogout", "call LoginTest.TestFBLogin", "wait 0.5", "show"));
			Assert.Equal("Ana", AccountManager.Instance.PlayerDisplayName);
			// The Facebook sign-in gives a different PlayFab account from the guest's.
			Assert.NotEqual(guest, AccountManager.Instance.PlayfabID);
			Assert.Equal("Ana", PlayFabBackend.GetUserData(AccountManager.Instance.PlayfabID, AccountManager.PlayerDataKeys.NICKNAME));

			FacebookUsers.SignInUserId = "no-such-user";
			string shown = OutputOf("call LoginTest.TestLogout", "call LoginTest.TestFBLogin", "wait 0.5", "show");
			Assert.Contains("FBAPI: Login: Error: No Facebook user no-such-user", EngineLoop.Errors);
			Assert.Contains("Label: \"STATUS: Loged Off\"", shown);
			Assert.Contains("Logout: [button] (off)", shown);
		}

		[Fact]
		public void AccountManager_ForgetsTheLastLoginAtLogout()
		{
			StartScene();
			var results = new List<string>();
			AccountManager.Instance.Login(PlayFabManager.AccountType.GUEST, (a_ok, a_type) => results.Add(a_ok + " " + a_type));
			m_s.Runner.Execute("wait 0.5");
			AccountManager.Instance.Logout();
			AccountManager.Instance.AtemptLastSavedLogin((a_ok, a_type) => results.Add(a_ok + " " + a_type));
			// After the logout the saved-login attempt fails with UNKNOWN, so no login was
			// remembered.
			Assert.Equal(new[] { "True GUEST", "False UNKNOWN" }, results);
		}

		[Fact]
		public void AccountManager_IgnoresASecondLoginWhileOneRuns()
		{
			StartScene();
			var results = new List<string>();
			AccountManager.Instance.Login(PlayFabManager.AccountType.GUEST, (a_ok, a_type) => results.Add(a_ok + " " + a_type));
			// The second request arrives while the guest login is still running. Its callback is
			// never called and Facebook is never signed in.
			AccountManager.Instance.Login(PlayFabManager.AccountType.FACEBOOK, (a_ok, a_type) => results.Add("second " + a_ok + " " + a_type));
			m_s.Runner.Execute("wait 0.5");
			Assert.Equal(new[] { "True GUEST" }, results);
			Assert.Equal(PlayFabManager.AccountType.GUEST, AccountManager.Instance.AccountType);
			Assert.False(FB.IsLoggedIn);
		}
	}
}
