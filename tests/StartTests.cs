// The start job (splash, gameconfig.json checks, login screen) through the host's game scene and loop.
using System;
using System.IO;
using GaltaRio.Host;
using UnityEngine;
using Xunit;

namespace GaltaRio.Tests
{
	public class StartTests : IDisposable
	{
		private readonly GameSession m_s = new GameSession();
		private ContentServer.Server m_server;

		public void Dispose()
		{
			m_server?.Stop();
			m_s.Dispose();
		}

		/// <summary>The game scene on that content address, then the commands; returns what the last `show` printed.</summary>
		private string Start(string a_baseURL, params string[] a_commands)
		{
			GameScene.BuildGame(a_baseURL);
			return Execute(a_commands);
		}

		private string Execute(params string[] a_commands)
		{
			foreach (var command in a_commands) m_s.Runner.Execute(command);
			string all = m_s.Output.ToString();
			// Cuts the accumulated output at the last "> show", so each assertion sees only the
			// newest snapshot; if no show has run yet, LastIndexOf returns -1, Math.Max turns that
			// into 0, and the whole output comes back.
			return all.Substring(Math.Max(0, all.LastIndexOf("> show", StringComparison.Ordinal)));
		}

		/// <summary>A content server of a test-local copy of the content, with gameconfig.json changed; on a given port (0: free).</summary>
		private string ServeContent(int a_port, string a_from = null, string a_to = null)
		{
			string content = Path.Combine(m_s.Folder, "content");
			Directory.CreateDirectory(content);
			string config = File.ReadAllText(Path.Combine(EngineLoop.RepositoryRoot, "002_GaltaRio", "data", "content", "gameconfig.json"));
			// With a_from null the config is copied as is; otherwise plain string Replace swaps
			// every occurrence, so the test text must match the file's exact spacing, e.g.
			// "\"isMaintenance\": false".
			File.WriteAllText(Path.Combine(content, "gameconfig.json"), a_from == null ? config : config.Replace(a_from, a_to));
			m_server = new ContentServer.Server(a_port, content, Path.Combine(m_s.Folder, "bonus"));
			m_server.Start();
			// Returned so callers can hand it straight to Start; with port 0 the server chooses
			// the port, so the address is only known after Start.
			return m_server.BaseURL;
		}

		[Fact]
		public void Start_ShowsTheSplashProgressThenTheLoginScreen_AndGuestLoginGetsPastIt()
		{
			// At 0.1 s the splash is still loading and its progress bar shows; four seconds later
			// the login screen should have replaced it.
			string shown = Start(GameScene.StartServers(), "wait 0.1", "show");
			Assert.Contains("LoadingScreen/LoadingUIConnector/progressBar: slider", shown);
			shown = Execute("wait 4", "show");
			Assert.Contains("LoginScreen/LoginUIConnector: [OnFacebookLoginButtonClicked] [OnGuestLoginButtonClicked]", shown);
			Assert.DoesNotContain("LoadingScreen", shown);
			Assert.True(EngineLoop.Errors.Count == 0, string.Join("\n", EngineLoop.Errors));

			shown = Execute("call LoginUIConnector.OnGuestLoginButtonClicked", "wait 3", "show");
			Assert.DoesNotContain("LoginScreen", shown);
			Assert.Contains("MainMenuScreen/MainMenuUIConnector/PlayerNameTextBox: \"Player\"", shown);
		}

		[Fact]
		public void ContentServerDownOrItsConfigUnreadable_ShowsTheNetworkErrorWithRetryAndQuit_RetrySucceedsOnceItIsBack()
		{
			// Binding port 0 gets a port the OS reports free; stopping the probe leaves nothing
			// listening there, so the first start fails to connect, and ServeContent later reuses
			// the same port so Retry reaches the new server.
			var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			probe.Start();
			int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string shown = Start("http://127.0.0.1:" + port + "/", "wait 1", "show");
			Assert.Contains("\"Could not reach the server. Please check your connection.\"", shown);
			Assert.Contains("/Retry: [button]", shown);
			Assert.Contains("/Quit: [button]", shown);

			// Back, but answering with a gameconfig.json that is not JSON: the same error, and Retry reads it again.
			ServeContent(port, "{", "<html>");
			// The server now answers but the config is not JSON, so the same network error must
			// come back.
			shown = Execute("click Retry", "wait 4", "show");
			Assert.Contains("\"Could not reach the server. Please check your connection.\"", shown);
			// Overwrites the served copy in place with the unmodified config, so the next Retry
			// reads valid JSON from the still-running server.
			File.Copy(Path.Combine(EngineLoop.RepositoryRoot, "002_GaltaRio", "data", "content", "gameconfig.json"), Path.Combine(m_s.Folder, "content", "gameconfig.json"), true);
			shown = Execute("click Retry", "wait 4", "show");
			Assert.Contains("LoginScreen/LoginUIConnector", shown);
			Assert.DoesNotContain("Could not reach", shown);
		}

		[Fact]
		public void Maintenance_ShowsTheMaintenanceBox_AndOkQuits()
		{
			string shown = Start(ServeContent(0, "\"isMaintenance\": false", "\"isMaintenance\": true"), "wait 4", "show");
			Assert.Contains("\"The game is under maintenance. Please come back later.\"", shown);
			Assert.DoesNotContain("LoginScreen", shown);
			Execute("click OK");
			// HasQuit is checked right after the click, with no wait, so the quit must happen
			// within that command.
			Assert.True(EngineLoop.HasQuit);
		}

		[Fact]
		public void NewerAppVersion_ShowsTheUpdateBox_OpensTheStorePageAndQuits()
		{
			string shown = Start(ServeContent(0, "\"appVersion\": \"1.0\"", "\"appVersion\": \"1.1\""), "wait 4", "show");
			Assert.Contains("\"Update Required\"", shown);
			Execute("click OK");
			// Exactly one URL may be opened: the store page built from the bundle identifier.
			Assert.Equal(new[] { "market://details?id=" + Application.bundleIdentifier }, EngineLoop.OpenedUrls);
			Assert.True(EngineLoop.HasQuit);
		}
	}
}
