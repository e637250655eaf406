// What the saved table prefab holds besides what its scripts' fields give (GameScene, part): the table's seat list
// (indices 0-8 for the 9-seat layout, the one it is saved with, and 9-13, held inactive, for the 5-seat one; the local
// player's seat is the first of each layout),
// its five table cards, the own objects its scripts' Transform fields point at, the dealt-card template and its
// parent, the action badge looks (LerpAnimatorHandler), the cards' value texts, the raise slider's values (laid out,
// and shown as it moves) and the raise button opening it, the raise/all-in button's own object hidden, the invite
// panel's friend toggle, the chat message box and button, the profile panel (its five best-hand cards, entry/exit
// effect and captions), the table info button and seat taps; the VIP screen's code boxes and buttons, the Hold'em
// lobby's city and table selectors and Play button; and the game's one buy-in screen with its transitioner on itself.
using System.Collections.Generic;
using System.Reflection;
using GaltaRio.TexasHoldem.UI;
using UnityEngine;

namespace GaltaRio.Host
{
	public static partial class GameScene
	{
		private const BindingFlags kField = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		private static void BuildTablePrefab()
		{
			var table = Resources.FindObjectsOfTypeAll<UITable>()[0];
			var slotType = HostRunner.FindType("GaltaRio.TexasHoldem.UI.UITable+SlotPlacementData");
			var slots = (System.Collections.IList)typeof(UITable).GetField("m_slotsByIndex", kField).GetValue(table);
			for (int i = 0; i < 14; i++)
			{
				var slotGo = new GameObject("slot" + i);
				slotGo.transform.SetParent(table.transform, false);
				slotGo.SetActive(i < 9);
				var slot = slotGo.AddComponent(HostRunner.FindType("GaltaRio.TexasHoldem.UI.UISlot"));
				// The seat's player as the prefab holds it (built on its own, so its cards get all their parts).
				var auto = (Component)slot.GetType().GetField("m_player", kField).GetValue(slot);
				Object.DestroyImmediate(auto.gameObject);
				var player = new GameObject("player");
				player.transform.SetParent(slotGo.transform, false);
				slot.GetType().GetField("m_player", kField).SetValue(slot, player.AddComponent(HostRunner.FindType(i == 0 || i == 9 ? "GaltaRio.TexasHoldem.UI.UIPlayerLocal" : "GaltaRio.TexasHoldem.UI.UIPlayer")));
				// The empty-seat look is the seat's own part (the field would otherwise find the table, a UIElement above it).
				var empty = new GameObject("EmptySlotUI");
				empty.transform.SetParent(slotGo.transform, false);
				slot.GetType().GetField("m_EmptySlotUI", kField).SetValue(slot, empty.AddComponent<GaltaRio.ToolBox.UI.UIElement>());
				var data = System.Activator.CreateInstance(slotType, true);
				slotType.GetField("m_slot").SetValue(data, slot);
				slots.Add(data);
			}
			// The dealt-card template and its parent are their own objects (a Transform field would otherwise hold the table's).
			foreach (var name in new[] { "m_cardDistributePrefab", "m_cardDistributePrefabParent" })
			{
				var part = new GameObject(name.Substring(2));
				part.transform.SetParent(table.transform, false);
				typeof(UITable).GetField(name, kField).SetValue(table, part.transform);
			}
			typeof(UITable).GetField("m_tableCards", kField).SetValue(table, ToArray(Cards(table.transform, "tableCard")));
			table.gameObject.AddComponent(HostRunner.FindType("GaltaRio.TexasHoldem.UI.LerpAnimatorHandler"));
			var profile = Resources.FindObjectsOfTypeAll<UIProfilePanel>()[0];
			typeof(UIProfilePanel).GetField("BestHandCards", kField).SetValue(profile, Cards(profile.transform, "bestHandCard"));
			// It fades in and out by its own entry/exit effect, and captions the values it rotates.
			profile.gameObject.AddComponent<EntryExitEffectExecuter>();
			JsonUtility.FromJsonOverwrite("{\"m_keyGamesPlayed\":\"lbdr_scr_gamesplayed\",\"m_keyGamesWon\":\"lbdr_scr_gameswon\",\"m_keyGamesbestHand\":\"profile_best_hand\","
				+ "\"m_keyBiggestLoss\":\"lbdr_scr_biggestloss\",\"m_keyBiggestWin\":\"lbdr_scr_biggestwin\",\"m_keyPlayerID\":\"profile_player_id\"}", profile);
			// The raise slider's value list is laid out by a vertical layout group.
			var raise = Resources.FindObjectsOfTypeAll<RaiseValueAssigner>()[0];
			var values = new GameObject("values", typeof(UnityEngine.UI.VerticalLayoutGroup));
			values.transform.SetParent(raise.transform, false);
			typeof(RaiseValueAssigner).GetField("m_layoutGroup", kField).SetValue(raise, values.GetComponent<UnityEngine.UI.VerticalLayoutGroup>());
			((Component)typeof(RaiseValueAssigner).GetField("m_slider", kField).GetValue(raise)).GetComponent<UnityEngine.UI.Slider>().onValueChanged.AddListener(_ => raise.onSliderValueChanged());
			// The raise button opens the raise panel (hidden from the start: it hides itself when disabled); the
			// raise/all-in button is the all-in button (InGameUIConnector.Awake points it there), its own object hidden
			// with its title.
			var connector = table.transform.parent.GetComponent(HostRunner.FindType("InGameUIConnector"));
			((Component)connector.GetType().GetField("m_RaiseButton", kField).GetValue(connector)).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(raise.ToggleUI);
			var raiseAllIn = ((Component)connector.GetType().GetField("m_RaiseAllInButton", kField).GetValue(connector)).transform;
			((Component)connector.GetType().GetField("m_RaiseAllInButtonTitle", kField).GetValue(connector)).transform.SetParent(raiseAllIn, false);
			raiseAllIn.gameObject.SetActive(false);
			// The invite panel's friend entry holds the toggle that selects it for the panel's Invite button.
			var friend = (Component)typeof(UIInvitePanel).GetField("m_Friend", kField).GetValue(connector.GetType().GetField("m_invitePanel", kField).GetValue(connector));
			new GameObject("Toggle", typeof(UnityEngine.UI.Toggle)).transform.SetParent(friend.transform, false);
			// Every Transform field of the table's scripts is an object of its own in the prefab (a place, a base to show or
			// hide), not the script's own object.
			foreach (var script in table.transform.parent.GetComponentsInChildren<MonoBehaviour>(true))
			{
				for (var type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
				{
					foreach (var field in type.GetFields(kField | BindingFlags.DeclaredOnly))
					{
						if (typeof(Transform).IsAssignableFrom(field.FieldType) && field.GetValue(script) == (object)script.transform)
						{
							var part = new GameObject(field.Name.StartsWith("m_") ? field.Name.Substring(2) : field.Name);
							part.transform.SetParent(script.transform, false);
							field.SetValue(script, part.transform);
						}
					}
				}
			}
			// The chat panel's message box sends its text when the edit ends.
			var chat = Resources.FindObjectsOfTypeAll<ChatPanel>()[0];
			var chatInput = new GameObject("chatInput", typeof(UnityEngine.UI.InputField)).GetComponent<UnityEngine.UI.InputField>();
			chatInput.transform.SetParent(chat.transform, false);
			chatInput.onEndEdit.AddListener(_ => chat.OnCustomChatSendButtonClicked(chatInput));
			// The table's chat button opens the chat panel (presets, chat and action log).
			var chatButton = (Component)connector.GetType().GetField("m_chatButton", kField).GetValue(connector);
			chatButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(chat.ShowAll);
			// The table info button opens the table info panel; a tap on a seat is the seat's (a player's profile or an invite).
			var info = (GaltaRio.ToolBox.UI.UIElement)connector.GetType().GetField("m_tableInfo", kField).GetValue(connector);
			new GameObject("fader", typeof(FadingEffectExecuter)).transform.SetParent(info.transform, false);
			var infoButton = new GameObject("tableInfoButton", typeof(UnityEngine.UI.Button));
			infoButton.transform.SetParent(connector.transform, false);
			infoButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { info.Show(); connector.GetType().GetMethod("OnTableInfoButtonButtonPressed").Invoke(connector, null); });
			foreach (var data in slots)
			{
				var slot = (Component)slotType.GetField("m_slot").GetValue(data);
				slot.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => connector.GetType().GetMethod("OnSlotPreseed").Invoke(connector, new object[] { slot }));
			}
			// Each preset button (a pooled copy of the panel's button template) sends its preset when clicked.
			chatButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { foreach (var b in chat.GetComponentsInChildren<ChatButton>(true)) if (b.UnityButton.onClick.ListenerCount == 0) b.UnityButton.onClick.AddListener(b.OnClick); });
			// A card's value label is a Text (its colour follows the suit).
			var cardType = HostRunner.FindType("GaltaRio.TexasHoldem.UI.UICard");
			foreach (var card in Resources.FindObjectsOfTypeAll(cardType))
			{
				var label = (Component)cardType.GetField("m_cardValueText", kField).GetValue(card);
				if (label != null && label.GetComponent<UnityEngine.UI.Text>() == null) label.gameObject.AddComponent<UnityEngine.UI.Text>();
				// Without the flip animator of the saved card (no stand-in plays its clips) the card is not raised or dimmed.
				foreach (var raiser in new[] { "m_cardRaiser", "m_cardDropper" }) cardType.GetField(raiser, kField).SetValue(card, null);
			}
			BuildVipScreen();
			BuildHoldemSelectors();
		}

		/// <summary>The game's one buy-in screen (the menu's and the table state's), sliding in and out by its own transitioner.</summary>
		private static void BuildBuyInScreen()
		{
			var screens = Resources.FindObjectsOfTypeAll<BuyInScreen>();
			var buyIn = screens[0];
			// One buy-in screen in the scene: the menu and the table state point at the same one.
			var quickPlay = Resources.FindObjectsOfTypeAll(HostRunner.FindType("StateQuickPlay"))[0];
			quickPlay.GetType().GetField("m_BuyInScreen", kField).SetValue(quickPlay, buyIn);
			for (int i = 1; i < screens.Length; i++) Object.DestroyImmediate(screens[i].gameObject);
			var transitioner = typeof(BuyInScreen).GetField("m_transitioner", kField);
			Object.DestroyImmediate(((Component)transitioner.GetValue(buyIn)).gameObject);
			transitioner.SetValue(buyIn, buyIn.gameObject.AddComponent<EntryExitEffectExecuterAuto>());
		}

		/// <summary>The VIP screen's code boxes (four, one character each), its code field ending an edit, and its
		/// Enter and Create buttons, off until a full code is typed.</summary>
		private static void BuildVipScreen()
		{
			var type = HostRunner.FindType("VipScreenUIConnector");
			var vip = Resources.FindObjectsOfTypeAll(type)[0];
			var boxes = (List<GaltaRio.ToolBox.UI.UILabel>)type.GetField("m_CodeTextBoxes", kField).GetValue(vip);
			for (int i = 0; i < 4; i++)
			{
				var box = new GameObject("CodeTextBox" + i, typeof(UnityEngine.UI.Text));
				box.transform.SetParent(((Component)vip).transform, false);
				boxes.Add(box.AddComponent<GaltaRio.ToolBox.UI.UILabel>());
			}
			((UnityEngine.UI.InputField)type.GetField("m_CodeTextInputField", kField).GetValue(vip)).onEndEdit.AddListener(_ => type.GetMethod("OnCodeInputFieldEditComplete").Invoke(vip, null));
			foreach (var name in new[] { "Enter", "Create" })
			{
				var button = (UnityEngine.UI.Button)type.GetField("m_button" + name, kField).GetValue(vip);
				button.interactable = false;
				button.onClick.AddListener(() => type.GetMethod("On" + name + "ButtonClicked").Invoke(vip, null));
			}
		}

		/// <summary>The Hold'em lobby's city and table selectors (the places in its two scrolling lists whose trigger
		/// picks the city or table scrolled onto them), and the colliders of its city button and table templates.</summary>
		private static void BuildHoldemSelectors()
		{
			var lobbyType = HostRunner.FindType("HoldemUIConnector");
			var lobby = (Component)Resources.FindObjectsOfTypeAll(lobbyType)[0];
			foreach (var selector in new[] { typeof(HoldemCitySelector), typeof(HoldemTableSelector) })
			{
				var part = new GameObject(selector.Name, selector, typeof(BoxCollider2D));
				part.transform.SetParent(lobby.transform, false);
				selector.GetMethod("setHoldemUIConnector", kField).Invoke(part.GetComponent(selector), new object[] { lobby });
			}
			foreach (var name in new[] { "m_holdemCityButtonPrefab", "m_holdemTableButtonPrefab" })
			{
				((Component)lobbyType.GetField(name, kField).GetValue(lobby)).gameObject.AddComponent<BoxCollider2D>();
			}
			// The city info panel's Play button asks the lobby to play the chosen table.
			var cityInfo = lobby.gameObject.GetComponentInChildren(HostRunner.FindType("HoldemCityInfoUIConnector"), true);
			((Component)cityInfo.GetType().GetField("m_PlayButton", kField).GetValue(cityInfo)).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => lobbyType.GetMethod("OnPlayTableRequestInternal").Invoke(lobby, null));
		}

		private static System.Array ToArray(System.Collections.IList a_list)
		{
			var array = System.Array.CreateInstance(a_list.GetType().GetGenericArguments()[0], a_list.Count);
			a_list.CopyTo(array, 0);
			return array;
		}

		private static System.Collections.IList Cards(Transform a_parent, string a_name)
		{
			var type = HostRunner.FindType("GaltaRio.TexasHoldem.UI.UICard");
			var cards = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
			for (int i = 0; i < 5; i++)
			{
				var card = new GameObject(a_name + i);
				card.transform.SetParent(a_parent, false);
				cards.Add(card.AddComponent(type));
			}
			return cards;
		}
	}
}
