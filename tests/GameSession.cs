// The game as the host runs it, for the tests that drive it: the stand-in servers, the game scene, the typed commands.
// Each session keeps its player data (PlayerPrefs, the PlayFab stand-in's state) in its own temp folder;
// Restart() starts the game again on that same data.
using System;
using System.IO;
using GaltaRio.Host;
using PlayFab;
using UnityEngine;

namespace GaltaRio.Tests
{
	public class GameSession : IDisposable
	{
		public readonly StringWriter Output = new StringWriter();
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "galtario-game-" + Guid.NewGuid().ToString("N"));
		public HostRunner Runner { get; private set; }
		/// <summary>The device the game starts on: its folder (under Folder) of PlayerPrefs and push registration.</summary>
		public string Device = "";

		public GameSession()
		{
			if (Environment.GetEnvironmentVariable(ContentServer.Server.PortSetting) == null)
			{
				Environment.SetEnvironmentVariable(ContentServer.Server.PortSetting, "0");
			}
			Restart(false);
		}

		/// <summary>A new start of the game (scene built anew) on the same saved data.</summary>
		public void Restart(bool a_buildGame = true)
		{
			EngineLoop.Reset();
			EngineLoop.PersistentDataPath = Path.Combine(Folder, Device);
			PlayFabBackend.StateFile = Path.Combine(Folder, "playfab_state.json");
			Runner = new HostRunner(Output);
			// The per-run statics of a new start of the app (the tests share one process).
			var statics = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
			typeof(GaltaRio.TexasHoldem.THGame).GetField("m_bMainMenuEnterCalled", statics).SetValue(null, false);
			typeof(GaltaRio.TexasHoldem.PokerPlayer).GetProperty("PhotonClient", statics).SetValue(null, null);
			if (a_buildGame) GameScene.BuildGame(GameScene.StartServers());
		}

		/// <summary>Starts the game and waits past the splash to the login screen.</summary>
		public string StartGame()
		{
			Restart();
			return Run("wait 4", "show");
		}

		/// <summary>Starts the game and logs in as a guest; returns the main menu as `show` prints it.</summary>
		public string LoginAsGuest()
		{
			StartGame();
			return Run("call LoginUIConnector.OnGuestLoginButtonClicked", "wait 3", "show");
		}

		/// <summary>Runs typed commands; returns what the last `show` printed (or all output when none).</summary>
		public string Run(params string[] a_commands)
		{
			int from = Output.ToString().Length;
			foreach (var command in a_commands) Runner.Execute(command);
			string all = Output.ToString().Substring(from);
			int show = all.LastIndexOf("> show", StringComparison.Ordinal);
			return show < 0 ? all : all.Substring(show);
		}

		public void Dispose()
		{
			EngineLoop.Reset();
			if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
		}
	}
}
