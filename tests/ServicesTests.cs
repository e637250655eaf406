// Jobs of the download and mail harnesses, driven through the host's loop against the content server stand-in, and
// the rules of the service code they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using GaltaRio.Host;
using GaltaRio.TexasHoldem;
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.Services;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

namespace GaltaRio.Tests
{
	public class ServicesTests : IDisposable
	{
		private readonly GameSession m_s = new GameSession();
		private readonly ContentServer.Server m_server = ContentServer.Server.EnsureStarted();

		public void Dispose()
		{
			// The scene is unloaded object by object first, so the scripts kept by static fields (PlayFab's call runner,
			// GameProfileHandler) are seen as destroyed by the next test, which EngineLoop.Reset alone does not do.
			foreach (var root in EngineLoop.Roots().ToList()) UnityEngine.Object.DestroyImmediate(root);
			m_s.Dispose();
		}

		private string BundleURL(string a_name)
		{
			return m_server.BaseURL + "AssetBundles/" + Application.platform + "/" + a_name;
		}

		/// <summary>The harness scene with the profile pointing at the content server, then the commands; returns the output.</summary>
		private string Run(string a_components, params string[] a_commands)
		{
			m_s.Runner.BuildComponentScene((a_components + " GameProfileHandler").Split(' '));
			m_s.Runner.Execute("set GameProfileHandler {\"m_useForcedProfile\":true,\"m_forcedGameProfile\":{\"m_baseURL\":\"" + m_server.BaseURL + "\"}}");
			foreach (var command in a_commands) m_s.Runner.Execute(command);
			return m_s.Output.ToString();
		}

		[Fact]
		public void SendMailTest_OpensAMailtoUrlWithTheSubjectAndBody()
		{
			Run("SendMailTest", "set SendMailTest {\"m_to\":\"ann@example.com\",\"m_subject\":\"Table 7\",\"m_body\":\"Join me\"}", "click Send email");
			Assert.Contains("mailto:ann@example.com?subject=Table%207&body=Join%20me", EngineLoop.OpenedUrls);
		}

		[Fact]
		public void TestAssetBundles_LoadsBothBundlesFromTheContentServerAndInstantiatesThePrefab()
		{
			Run("TestAssetBundles", "wait 0.5");
			Assert.True(AssetBundleManager.IsAssetBundleCached(BundleURL("abtestassets")));
			Assert.NotNull(HostRunner.FindObject("TestPrefab(Clone)"));
		}

		[Fact]
		public void DownloadableImageTest_ShowsTheImageDownloadedFromTheContentServer()
		{
			string shown = Run("DownloadableImageTest", "set DownloadableImageTest {\"URL\":\"" + m_server.BaseURL + "avatars/01.png\"}",
				"click Download", "wait 0.5", "show");
			Texture2D image = UnityEngine.Object.FindObjectOfType<GaltaRio.TexasHoldem.DownloadableImage>().Data;
			Assert.Equal(64, image.width);
			Assert.DoesNotContain("No downloaded yet", shown.Substring(shown.LastIndexOf("> show", StringComparison.Ordinal)));
		}

		[Fact]
		public void DownloadableUIElementTest_ShowsFullProgressOnceTheRequiredBundleLoaded()
		{
			AssetBundleManager.AddAssetsDependency(BundleURL("abtestassets"));
			string shown = Run("DownloadableUIElementTest", "wait 0.5", "show");
			Assert.Contains("Pregress: 1", shown.Substring(shown.LastIndexOf("> show", StringComparison.Ordinal)));
			Assert.True(AssetBundleManager.IsAssetBundleCached(BundleURL("abtestassets")));
		}

		/// <summary>Logs in through PandoraLoginRequest and steps frames until its callback ran.</summary>
		private PandoraLoginRequest.PandoraResult PandoraLogin(string a_url, string a_sessionTicket)
		{
			PandoraLoginRequest.PandoraResult result = null;
			PandoraLoginRequest.Login(new PandoraLoginRequest { URL = a_url, UserAgent = "PokerParty", GameID = "title", SessionTicket = a_sessionTicket },
				a_result => result = a_result);
			for (int i = 0; i < 30 && result == null; i++) m_s.Runner.Step();
			return result;
		}

		/// <summary>Runs frames for that much game time. The PlayFab calls are answered each frame here too, because the
		/// engine stand-in's Reset leaves PlayFab's call runner of an earlier test's scene looking alive.</summary>
		private void Wait(float a_seconds)
		{
			for (float t = 0; t < a_seconds; t += m_s.Runner.FrameTime)
			{
				PendingCalls.RunPending();
				m_s.Runner.Step();
			}
		}

		[Fact]
		public void PandoraLogin_RefusesAUrlThatIsNotAbsoluteHttpAndTreatsAReplyNotOkAsFailure()
		{
			Assert.Equal(PandoraLoginRequest.PandoraResult.ResultStatus.error, PandoraLogin("ftp://127.0.0.1/bonus/login", "ticket").Status);
			Assert.Equal(PandoraLoginRequest.PandoraResult.ResultStatus.error, PandoraLogin("bonus/login", "ticket").Status);
			// the server answers {"status":"error",...} for a ticket it does not know
			var refused = PandoraLogin(m_server.BaseURL + "bonus/login", "no-such-ticket");
			Assert.Equal(PandoraLoginRequest.PandoraResult.ResultStatus.error, refused.Status);
			Assert.Null(refused.PlayerID);
		}

		[Fact]
		public void PandoraLogin_ReadsTheDailyBonusOfASignedInPlayer()
		{
			LoginResult login = null;
			PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = Guid.NewGuid().ToString(), CreateAccount = true },
				a_result => login = a_result, a_error => { }, null);
			Wait(0.2f);

			var result = PandoraLogin(m_server.BaseURL + "bonus/login", login.SessionTicket);
			Assert.Equal(PandoraLoginRequest.PandoraResult.ResultStatus.ok, result.Status);
			Assert.Equal(login.PlayFabId, result.PlayerID);
			Assert.Equal(1, result.BonusDailyStreak);
			Assert.Equal(1000, result.BonusDailyAmount);
			Assert.Equal(0, result.BonusFBLoginAmount);
		}

		/// <summary>Holds a THGame (as the game's GameBehaviour does) without running the game's states.</summary>
		public class ConfigGame : GameBehaviour<THGame>
		{
		}

		[Fact]
		public void GameConfigLoader_ReportsAFailedDownloadAndLoadsTheConfigFromTheContentServer()
		{
			Run("SendMailTest");
			new GameObject("Game").AddComponent<ConfigGame>();
			var reports = new List<KeyValuePair<float, bool>>();
			Action<float, bool> report = (a_progress, a_success) => reports.Add(new KeyValuePair<float, bool>(a_progress, a_success));

			// nothing listens on a port just freed
			var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			probe.Start();
			int deadPort = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			GameProfileHandler.CurrentGameProfile.BaseURL = "http://127.0.0.1:" + deadPort + "/";
			GameConfigLoader.Load(report);
			m_s.Runner.Execute("wait 0.5");
			Assert.Equal(new[] { new KeyValuePair<float, bool>(0f, false) }, reports);
			Assert.Null(THGame.Instance.GameConfig);

			GameProfileHandler.CurrentGameProfile.BaseURL = m_server.BaseURL;
			GameConfigLoader.Load(report);
			m_s.Runner.Execute("wait 0.5");
			Assert.Equal(new KeyValuePair<float, bool>(1f, true), reports.Last());
			Assert.Equal(Application.bundleIdentifier, THGame.Instance.GameConfig.AppID);
			Assert.NotEmpty(GameConfigLoader.TableDataConfig.GetTables("quickplay", false));
		}

		[Fact]
		public void IAPManager_TakesOnePurchaseAtATimeAndPaysOnlyWhenTheStoreSaysSo()
		{
			Run("SendMailTest");
			LoginResult login = null;
			PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = Guid.NewGuid().ToString(), CreateAccount = true },
				a_result => login = a_result, a_error => { }, null);
			Wait(0.2f);
			Assert.NotNull(login);
			SingletonBehaviour<PlayFabManager>.Instance.RetrieveCatalogue();
			bool? ready = null;
			SingletonBehaviour<IAPManager>.Instance.Init(a_ready => ready = a_ready);
			Wait(0.2f);
			Assert.True(ready);

			var results = new List<string>();
			SingletonBehaviour<IAPManager>.Instance.Purchase("chips_small", (a_status, a_event) => results.Add("small " + a_status));
			SingletonBehaviour<IAPManager>.Instance.Purchase("chips_large", (a_status, a_event) => results.Add("large " + a_status));
			m_s.Runner.Execute("wait 0.2");
			Assert.Equal(new[] { "small Failed" }, results);

			Unibiller.TestApproveNextPurchase("{\"json\":\"{}\",\"signature\":\"\"}");
			SingletonBehaviour<IAPManager>.Instance.Purchase("chips_large", (a_status, a_event) => results.Add("large " + a_status + " " + a_event.PurchasedItem.Id));
			m_s.Runner.Execute("wait 0.2");
			Assert.Equal(new[] { "small Failed", "large Sucess chips_large" }, results);
		}
	}
}
