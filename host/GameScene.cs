// What the game's saved scene holds, built in code (the engine would load it), for the host and the tests:
//   StartServers()   the content server and the game server stand-ins (once per process); returns the content URL
//   BuildShared(url) GameProfileHandler with its forced profile pointed at the stand-ins, the managers, one inactive
//                    GameObject per FullScreenElement screen with its UIConnectorBase<T> connector as a child
//                    (awake, then OnInstantiated called, as once its asset bundle has loaded), MessageBoxPresets with
//                    its saved data, the Reporter; the dialogs the scripts' fields point at start hidden, as saved
//   BuildGame(url)   BuildShared, then the game: THBehaviour and its states (StateSplash first: the initial state;
//                    its bar split between the download and an auto-login)
//   BuildHarness(url) BuildShared, then a game without states, into which the game config loads as the splash loads it
using System;
using System.Linq;
using UnityEngine;

namespace GaltaRio.Host
{
	public static partial class GameScene
	{
		private static readonly string[] kManagers = { "AccountManager", "IAPManager", "PlayFabManager", "FacebookManager", "AdColonyManager", "BranchIOManager", "PushNotificationManager", "SoundManager" };
		private static readonly string[] kGame = { "THBehaviour", "StateSplash", "StateLogin", "StateTOC", "StateMainMenu", "StateQuickPlay" };
		private static GameServerStandIn.GameServer s_gameServer;

		public static string StartServers()
		{
			var content = ContentServer.Server.EnsureStarted();
			// Once per process; again when another server has since taken its address and stopped.
			if (s_gameServer == null || ExitGames.Client.Photon.InProcessServers.Find(s_gameServer.Settings.Address) != s_gameServer) s_gameServer = GameServerStandIn.PlayFabPokerBackend.StartServer();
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
			var connectors = new System.Collections.Generic.List<GaltaRio.TexasHoldem.UI.UIConnectorBase>();
			foreach (var connector in asm.GetTypes().Where(t => !t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(GaltaRio.TexasHoldem.UI.UIConnectorBase<>)))
			{
				var screen = connector.BaseType.GetGenericArguments()[0];
				if (!screen.IsSubclassOf(HostRunner.FindType("FullScreenElement"))) continue;
				var go = new GameObject(screen.Name);
				go.SetActive(false);
				go.AddComponent(screen);
				var child = new GameObject(connector.Name);
				child.transform.SetParent(go.transform, false);
				connectors.Add((GaltaRio.TexasHoldem.UI.UIConnectorBase)child.AddComponent(connector));
				// The connector prefab holds its entry/exit effect, which the connectors look up among their children.
				if (child.GetComponentInChildren<EntryExitEffectExecuter>(true) == null) child.AddComponent<EntryExitEffectExecuter>();
			}
			// The social screen's search box as its prefab wires it: each change reports its text to the connector.
			var social = Resources.FindObjectsOfTypeAll(HostRunner.FindType("SocialUIConnector")).OfType<Component>().First();
			var search = (UnityEngine.UI.InputField)social.GetType().GetField("SearchInputField", kField).GetValue(social);
			search.textComponent = search.gameObject.AddComponent<UnityEngine.UI.Text>();
			search.onValueChanged.AddListener(_ => social.GetType().GetMethod("OnSearchFriend").Invoke(social, new object[] { search.textComponent }));
			// The Holdem lobby's prefab holds the top bar and the city info panel its connector's Awake looks up.
			var lobby = Resources.FindObjectsOfTypeAll(HostRunner.FindType("HoldemUIConnector")).OfType<Component>().First().transform;
			new GameObject("TopBar", typeof(GaltaRio.TexasHoldem.UI.TopBarUIConnector)).transform.SetParent(lobby, false);
			new GameObject("CityInfo", HostRunner.FindType("HoldemCityInfoUIConnector")).transform.SetParent(lobby, false);
			// The shop's item template is saved hidden; the shop shows pooled copies of it.
			var shop = Resources.FindObjectsOfTypeAll(HostRunner.FindType("IAPUIConnector"))[0];
			((Component)shop.GetType().GetField("m_itemPrefab", kField).GetValue(shop)).gameObject.SetActive(false);
			BuildTablePrefab();
			var presets = Add(new GameObject("MessageBoxPresets"), "MessageBoxPresets");
			// The avatar entry template of the welcome and profile screens' avatar selects, as their prefabs hold it:
			// entry/toggle/avatar.
			foreach (var select in Resources.FindObjectsOfTypeAll(HostRunner.FindType("UIAvatarSelect")).OfType<Component>())
			{
				var avatar = select.transform.Cast<Transform>().Select(t => t.GetComponent<GaltaRio.TexasHoldem.UI.AvatarLabel>()).First(a => a != null);
				var entry = new GameObject("AvatarEntry");
				entry.transform.SetParent(select.transform, false);
				var toggle = new GameObject("Toggle", typeof(UnityEngine.UI.Toggle));
				toggle.transform.SetParent(entry.transform, false);
				avatar.transform.SetParent(toggle.transform, false);
			}
			HideChildren(presets);
			// The dialogs that slide in and out hold their transitioner on themselves, as their prefabs do; the
			// referral dialog is a message box.
			var presetsScript = presets.GetComponent(HostRunner.FindType("MessageBoxPresets"));
			var referral = presetsScript.GetType().GetField("m_messageBoxUI", kField);
			var referralUI = ((Component)referral.GetValue(presetsScript)).gameObject;
			UnityEngine.Object.DestroyImmediate(referralUI.GetComponent<GaltaRio.ToolBox.UI.UIElement>());
			referral.SetValue(presetsScript, referralUI.AddComponent<GaltaRio.TexasHoldem.UI.MessageBoxUI>());
			referralUI.AddComponent<EntryExitEffectExecuterAuto>();
			// It shows a title and a message (no lower text; its button template stays hidden), and holds its share
			// buttons, each telling the presets its channel: WhatsApp 'w', Facebook 'f', Other 'o' (holding its label).
			Func<string, object> field = name => presetsScript.GetType().GetField(name, kField).GetValue(presetsScript);
			referralUI.transform.Find("lowerText").gameObject.SetActive(false);
			referralUI.transform.Find("buttonTemplate").gameObject.SetActive(false);
			var other = new GameObject("Other");
			var otherLabel = ((Component)field("m_otherInviteButtonText")).gameObject;
			otherLabel.SetActive(true);
			otherLabel.transform.SetParent(other.transform, false);
			var shares = new System.Collections.Generic.Dictionary<string, GameObject> { { "w", (GameObject)field("m_whatsAppButtonObject") }, { "f", (GameObject)field("m_facebookButtonObject") }, { "o", other } };
			foreach (var share in shares)
			{
				share.Value.name = share.Key == "w" ? "WhatsApp" : share.Key == "f" ? "Facebook" : "Other";
				share.Value.transform.SetParent(referralUI.transform, false);
				share.Value.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => presetsScript.GetType().GetMethod("OnShareButtonClicked").Invoke(presetsScript, new object[] { share.Key }));
			}
			// The presets' saved data: the social center's first-visit intro, the guest dialog's Facebook button, the
			// referral dialog's texts.
			JsonUtility.FromJsonOverwrite("{\"m_socialCenterMessageDialogData\":{\"TitleTextKey\":\"social_center\",\"MainTextKey\":\"social_center_intro_msg\",\"AwesomeButtonTextKey\":\"msg_btn_awesome\"},"
				+ "\"FacebookButtonData\":{\"TextKey\":\"msg_btn_facebook\"},\"m_referralDialogData\":{\"TitleTextKey\":\"referral_ttl\",\"MainTextKey\":\"referral_msg\"}}", presetsScript);
			TransitionersOnThemselves(presets);
			new GameObject("Reporter").AddComponent<Reporter>();
			// Each connector prefab, as DownloadableUIAssetBundle instantiates it: an active object (its Awake runs), then
			// parented to its screen and OnInstantiated called. The social screen's arrives once the game has started (its
			// Awake takes the game's social data handler): BuildGame wakes it then.
			foreach (var connector in connectors.Where(c => c.GetType().Name != "SocialUIConnector"))
			{
				Wake(connector);
			}
		}

		private static void Wake(GaltaRio.TexasHoldem.UI.UIConnectorBase a_connector)
		{
			var screen = a_connector.transform.parent;
			a_connector.transform.SetParent(null, false);
			a_connector.transform.SetParent(screen, false);
			a_connector.OnInstantiated();
		}

		/// <summary>After the frame at whose end THBehaviour starts the game.</summary>
		private static System.Collections.IEnumerator WakeSocialConnector()
		{
			yield return new WaitForEndOfFrame();
			yield return null;
			Wake((GaltaRio.TexasHoldem.UI.UIConnectorBase)Resources.FindObjectsOfTypeAll(HostRunner.FindType("SocialUIConnector"))[0]);
		}

		public static void BuildHarness(string a_baseURL)
		{
			BuildShared(a_baseURL);
			HideChildren(new GameObject("Game", typeof(GaltaRio.ToolBox.Framework.GameBehaviour<GaltaRio.TexasHoldem.THGame>)));
			GaltaRio.TexasHoldem.GameConfigLoader.Load((a_progress, a_success) => { });
		}

		public static GameObject BuildGame(string a_baseURL)
		{
			BuildShared(a_baseURL);
			var game = new GameObject("Game");
			game.SetActive(false);
			Add(game, kGame);
			// The splash bar's share for the download when an auto-login follows (the login fills the rest).
			JsonUtility.FromJsonOverwrite("{\"m_fDownloadProgressSplit\":0.5}", game.GetComponent(HostRunner.FindType("StateSplash")));
			BuildBuyInScreen();
			game.SetActive(true);
			HideChildren(game);
			game.GetComponent<GaltaRio.TexasHoldem.THBehaviour>().StartCoroutine(WakeSocialConnector());
			return game;
		}

		/// <summary>The dialogs under the object hold their transitioner (a field the scene filler put on a child) on themselves.</summary>
		public static void TransitionersOnThemselves(GameObject a_go)
		{
			foreach (var t in a_go.GetComponentsInChildren<EntryExitEffectExecuterAuto>(true).Where(t => t.name == "transitioner").ToList())
			{
				t.transform.parent.gameObject.AddComponent<EntryExitEffectExecuterAuto>();
				UnityEngine.Object.DestroyImmediate(t.gameObject);
			}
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
