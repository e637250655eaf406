// What the game's saved scene holds, built in code (the engine would load it), for the host and the tests:
//   StartServers()   the content server and the game server stand-ins (once per process); returns the content URL
//   BuildShared(url) GameProfileHandler with its forced profile pointed at the stand-ins, the managers, one inactive
//                    GameObject per FullScreenElement screen with its UIConnectorBase<T> connector as a child
//                    (OnInstantiated called, as once its asset bundle has loaded), MessageBoxPresets, the Reporter;
//                    the dialogs the scripts' fields point at start hidden, as saved
//   BuildGame(url)   BuildShared, then the game: THBehaviour and its states (StateSplash first: the initial state)
using System;
using System.Linq;
using UnityEngine;

namespace GaltaRio.Host
{
	public static class GameScene
	{
		private static readonly string[] kManagers = { "AccountManager", "IAPManager", "PlayFabManager", "FacebookManager", "AdColonyManager", "BranchIOManager", "PushNotificationManager", "SoundManager" };
		private static readonly string[] kGame = { "THBehaviour", "StateSplash", "StateLogin", "StateTOC", "StateMainMenu", "StateQuickPlay" };
		private static bool s_gameServerStarted;

		public static string StartServers()
		{
			var content = ContentServer.Server.EnsureStarted();
			if (!s_gameServerStarted) GameServerStandIn.PlayFabPokerBackend.StartServer();
			s_gameServerStarted = true;
			return content.BaseURL;
		}

		public static void BuildShared(string a_baseURL)
		{
			new GameObject("GameProfileHandler").AddComponent<GameProfileHandler>().UseForcedProfile = true;
			var profile = GameProfileHandler.CurrentGameProfile;
			profile.BaseURL = a_baseURL;
			profile.PlayFabAppID = "GALTARIO";
			profile.FacebookAppID = "galtario-facebook";
			profile.OneSignalAppID = "galtario-onesignal";
			Add(new GameObject("Managers"), kManagers);
			var asm = typeof(GameProfileHandler).Assembly;
			foreach (var connector in asm.GetTypes().Where(t => !t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(GaltaRio.TexasHoldem.UI.UIConnectorBase<>)))
			{
				var screen = connector.BaseType.GetGenericArguments()[0];
				if (!screen.IsSubclassOf(HostRunner.FindType("FullScreenElement"))) continue;
				var go = new GameObject(screen.Name);
				go.SetActive(false);
				go.AddComponent(screen);
				var child = new GameObject(connector.Name);
				child.transform.SetParent(go.transform, false);
				((GaltaRio.TexasHoldem.UI.UIConnectorBase)child.AddComponent(connector)).OnInstantiated();
			}
			var presets = Add(new GameObject("MessageBoxPresets"), "MessageBoxPresets");
			// The welcome screen's avatar entry template, as its prefab holds it: entry/toggle/avatar.
			var avatar = presets.GetComponentInChildren<GaltaRio.TexasHoldem.UI.WelcomeScreen>(true).GetComponentInChildren<GaltaRio.TexasHoldem.UI.AvatarLabel>(true);
			var entry = new GameObject("AvatarEntry");
			entry.transform.SetParent(avatar.transform.parent, false);
			var toggle = new GameObject("Toggle", typeof(UnityEngine.UI.Toggle));
			toggle.transform.SetParent(entry.transform, false);
			avatar.transform.SetParent(toggle.transform, false);
			HideChildren(presets);
			new GameObject("Reporter").AddComponent<Reporter>();
		}

		public static GameObject BuildGame(string a_baseURL)
		{
			BuildShared(a_baseURL);
			var game = new GameObject("Game");
			game.SetActive(false);
			Add(game, kGame);
			game.SetActive(true);
			HideChildren(game);
			return game;
		}

		private static GameObject Add(GameObject a_go, params string[] a_types)
		{
			foreach (var name in a_types) a_go.AddComponent(HostRunner.FindType(name) ?? throw new ArgumentException("No type named " + name));
			return a_go;
		}

		/// <summary>The dialogs and screens the scripts' fields point at are saved hidden; the game shows them.</summary>
		private static void HideChildren(GameObject a_go)
		{
			for (int i = 0; i < a_go.transform.childCount; i++) a_go.transform.GetChild(i).gameObject.SetActive(false);
		}
	}
}
