/*
 * Drives a Texas Hold'em table of TestPlayer objects and acts as that table's listener, drawing an
 * IMGUI debug view of it. Start builds the table from the inspector values and starts a game, and
 * Update advances it by each frame's time. OnGUI shows the table, slots and players, with buttons
 * that seat players or answer a turn through the callback the table passed to PerformAction. After
 * Simulate is pressed with an enabled PokerSimulationData on the same object, players are seated
 * from its entries and queued actions answer turns automatically. That component also becomes the
 * deck handler at the start of each game.
 */
namespace GaltaRio.TexasHoldem
{
	using GaltaRio.ToolBox.CardUtils;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	internal class THTableUpdater : MonoBehaviour, ITHTableListener<TestPlayer>
	{
		#region Inspector
		//Sample Properties.. as required by the game.
		[Tooltip("Number of players that can play on this table")]
		public int m_maxPlayers = 5;
		public int m_smallBlind = 1;
		public int m_bigBlind = 2;
		[Tooltip("Player Turn time in seconds")]
		public float m_turnTime = 10f;
		[Tooltip("time break seconds before new game starts")]
		public float m_newGameWait;
		[Tooltip("time it takes to show card distributing animation")]
		public float m_cardDistributionTime;
		#endregion

		//Public Properities
		public THTable<TestPlayer> table;

		//private properities
		[SerializeField]
		private List<TestPlayer> m_players;
		/// <summary>
		/// Rebuilt by OnTHPotResult and drawn by OnGUI only when it is non-empty, so nothing shows
		/// until the first pot result.
		/// </summary>
		private string m_strResultString = string.Empty;
		private PokerSimulationData
			m_simulation;
		/// <summary>
		/// Only ever set, in StartSimulation; once true, PerformAction answers turns from the
		/// simulation's queue while that queue has entries.
		/// </summary>
		private bool m_bUseSimulation;

		private PokerSimulationData
			SimulationData
		{
			// Retries the component lookup on each access while none is cached. It returns null
			// when the component is missing or disabled, so callers treat a disabled simulation as
			// absent.
			get {
				if (this.m_simulation == null)
				{
					this.m_simulation = base.GetComponent<PokerSimulationData>();
				}
				return ((this.m_simulation != null) && this.m_simulation.enabled) ?
					this.m_simulation : null;
			}
		}


		// Use this for initialization
		void Start()
		{
			// Both THDebug log callbacks are replaced with handlers that do nothing.
			THDebug.LogWarningCallback = obj =>
			{
			};

			THDebug.LogCallback = obj =>
			{
			};

			table = new THTable<TestPlayer>();
			// The table is given this component as its listener, which is how the callbacks in the
			// Poker UI region below get called.
			table.Init(this,
				this.m_maxPlayers,
				this.m_turnTime,
				this.m_smallBlind,
				this.m_bigBlind,
				this.m_newGameWait,
				this.m_cardDistributionTime);
			table.StartANewGame();
		}

		private void
			AssignDeckHandlerIfApplicable()
		{
			// Looks the component up afresh instead of using SimulationData. It clears the handler
			// when the component is missing or disabled, so a handler set for an earlier game is
			// not kept.
			var simulation = base.GetComponent<PokerSimulationData>();
			if (simulation != null && simulation.enabled)
			{
				table.DeckHandler = simulation;
			}
			else
			{
				table.DeckHandler = null;
			}
		}


		// Update is called once per frame
		void Update()
		{
			// The table only advances while this component updates; turn timers and waits are
			// driven by this delta.
			table.GameUpdate(Time.deltaTime);
		}


		private void
			OnGUI()
		{
			RenderTable();
			RenderSlots();

			var players = table.RetrievePlayerList();
			GUILayout.BeginHorizontal();
			GUILayout.Label("Player On Table: ");
			foreach (var player in players)
			{
				GUILayout.Label(player.ToString() + "=>Slot: [" + table.GetPlayerSlotID(player) + "], Balance: " + GetBalanceAmount(player));

			}
			GUILayout.EndHorizontal();

			RenderPlayers();

			if (GUILayout.Button("Simulate"))
			{
				StartSimulation();
			}

			if (!string.IsNullOrEmpty(m_strResultString))
			{
				GUILayout.Label(m_strResultString);
			}

		}


		private void
			StartSimulation()
		{
			// Without an enabled PokerSimulationData nothing is seated and simulation mode stays
			// off.
			if (this.SimulationData == null)
				return;

			for (int i = 0; i < SimulationData.m_players.Count; i++)
			{
				PlayerEntry entry = SimulationData.m_players[i];
				// PlayerIndex indexes the inspector list m_players and must be within it. The
				// entry's buy-in overwrites the player's balance before seating.
				var player = this.m_players[entry.PlayerIndex];
				player.BalanceAmount = entry.BuyInAmount;
				player.PreferredSlot = entry.PreferredSlot;
				table.AddPlayer(player, player.PreferredSlot);
			}

			m_bUseSimulation = true;
		}


		private void
			RenderTable()
		{
			GUILayout.Label("Texas Holdem Table SB: " + table.SmallBlindValue +
				", BB: " + table.BigBlindValue +
				", players on table: " + this.table.PlayerCount + " / " + this.table.SlotCount);
			GUILayout.Label("Current State: " + table.CurrentState);
			GUILayout.Label("Current Call: " + table.GetAmountToCall());
			GUILayout.Label("Table Pot: " + table.GetPotValue());
			GUILayout.Label("Round Pot: " + table.GetCurrentRoundPotValue());

			GUILayout.Label("Table Cards");
			GUILayout.BeginHorizontal();
			var cards = table.GetTableCards();
			foreach (var card in cards)
			{
				GUILayout.Label(card.ToStringPretty());
			}
			GUILayout.EndHorizontal();
		}


		private void
			RenderSlots()
		{
			GUILayout.BeginHorizontal();
			Slot[] slots = table.GetOccupiedSlots();
			GUILayout.Label("Used Slots (" + slots.Length + "): ");
			foreach (Slot slot in slots)
			{
				RenderSlot(slot);
			}
			GUILayout.EndHorizontal();
		}


		private void
			RenderSlot(Slot
	a_slot)
		{
			// Picks the slot's frame style in order. A folded slot gets label style and the slot
			// whose turn it is gets button style. Any other slot gets box style, unless the
			// current turn slot is all in, in which case it gets textField style.
			GUILayout.BeginVertical((a_slot.IsFolded) ? GUI.skin.label :
				((table.CurrentTurnSlot == a_slot) ? GUI.skin.button :
				((table.CurrentTurnSlot == null || !table.CurrentTurnSlot.IsAllIn) ? GUI.skin.box : GUI.skin.textField)));

			// 0 stands in for a missing neighbour in the "[prev<-(slot)->next]" label.
			int prevID = (a_slot.PrevSlot != null) ? a_slot.PrevSlot.ID : 0;
			int nextID = (a_slot.NextSlot != null) ? a_slot.NextSlot.ID : 0;

			string d, s, b, t;
			d = a_slot.IsDealer ? "D" : string.Empty;
			s = a_slot.IsSmallBlind ? "S" : string.Empty;
			b = a_slot.IsBigBlind ? "B" : string.Empty;
			t = a_slot.IsUTG ? "U" : string.Empty;

			GUILayout.Label("[" + prevID + "<-(" + a_slot + ")->" + nextID + "]");
			GUILayout.Label("Positions: " + d + s + b + t);

			GUILayout.Label("Round Investment: " + a_slot.AmountSpentOnRound);
			GUILayout.Label("Game Investment: " + a_slot.AmountSpentOnGame);
			GUILayout.BeginHorizontal();
			GUILayout.Label(a_slot.IsFolded ? "Folded" : "Playing");
			GUILayout.Label(a_slot.HasActed ? "|Acted: " : "|Not Acted");
			GUILayout.Label(a_slot.IsAllIn ? "|All In" : string.Empty);
			GUILayout.EndHorizontal();

			GUILayout.Label("Balance: " + table.GetBalanceAmountForSlot(a_slot));
			GUILayout.BeginHorizontal();
			// Draws action buttons for whoever sits in this slot; RenderPlayerButtons returns
			// early if the lookup yields null.
			RenderPlayerButtons(table.GetPlayerBySlotID(a_slot.ID));
			GUILayout.EndHorizontal();

			GUILayout.EndVertical();
		}


		private void
			RenderPlayers()
		{
			//Allow players to be seated
			foreach (var player in m_players)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(player.ToString() + ", Buy in: " + player.m_buyInAmount);
				GUILayout.Label("Pref. Slot:(" + player.PreferredSlot + ")");
				// The float slider runs from 0 to SlotCount and is truncated back to int, e.g. 4.9
				// becomes 4, so SlotCount itself is only reached at the slider's far end.
				player.PreferredSlot = (int)GUILayout.HorizontalSlider((float)player.PreferredSlot, 0f, (float)table.SlotCount, GUILayout.Width(50f));

				if (GUILayout.Button("Enter Table"))
				{
					table.AddPlayer(player, player.PreferredSlot);
				}
				GUILayout.EndHorizontal();
			}
		}


		private void
			RenderPlayerButtons(
				TestPlayer
				a_player)
		{
			if (a_player == null)
				return;

			//Allow other Players to Act
			GUILayout.Label("Amount to call: ");
			// Clicking the amount copies it into ActAmount, setting up a plain call.
			if (GUILayout.Button(a_player.AmountToCall.ToString()))
			{
				a_player.ActAmount = (int)a_player.AmountToCall;
			}

			// An ActAmount of -1, the slider's minimum, labels the button Fold; the callback
			// receives ActAmount unchanged either way.
			var isFold = (a_player.ActAmount < 0);
			var bttnLabel = isFold ? "Fold" : "Act: (" + a_player.ActAmount + ")";
			if (GUILayout.Button(bttnLabel) && a_player.ActionCallback != null)
			{
				a_player.ActionCallback(a_player, a_player.ActAmount);
			}

			// Range is -1 (fold) up to the player's whole balance.
			a_player.ActAmount = (int)GUILayout.HorizontalSlider((float)a_player.ActAmount, -1f, (float)a_player.BalanceAmount, GUILayout.Width(50f));
		}

		#region Poker UI

		public void
			OnPlayerKicked(TestPlayer
			a_player)
		{
		}


		public void
			DeductAmount(
				TestPlayer
				a_player,
				long a_lAmount)
		{
			a_player.BalanceAmount -= a_lAmount;
		}


		public long
			GetBalanceAmount(
				TestPlayer
				a_player)
		{
			return a_player.BalanceAmount;
		}


		public void
			SetPocketCardsForPlayer(
				TestPlayer
	a_player,
				params Card
	[] a_cards)
		{
		}


		public void
			OnPlayerFolded(
				TestPlayer
				a_player)
		{
			a_player.IsFolded = true;
		}


		public void
			OnPocketCardsDealt(
				TestPlayer
	player,
				Card[] cards)
		{
		}


		public void
			PerformAction(
				TestPlayer
				a_player,
				Action<TestPlayer, long
	> a_callback,
				long a_lAmountToCall,
				long a_lMaxRaise,
				float a_fDuration)
		{
			// Stores the amount and callback so OnGUI's buttons can answer this turn. In
			// simulation mode the oldest queued action is removed and answered after its delay
			// instead.
			a_player.AmountToCall = a_lAmountToCall;
			a_player.ActionCallback = a_callback;

			if (m_bUseSimulation && SimulationData != null && SimulationData.ExecutionList.Count > 0)
			{
				var action = SimulationData.ExecutionList[0];
				SimulationData.ExecutionList.RemoveAt(0);
				StartCoroutine(PerformAutoActio(action, a_player, a_callback));
			}
		}


		IEnumerator
			PerformAutoActio(
				PlayerAction
	a_action,
				TestPlayer
				a_player,
				Action<TestPlayer, long
	> a_callback)
		{
			// Waits the action's delay in seconds, then answers the turn with the action's amount.
			yield return new WaitForSeconds(a_action.delay);
			a_callback(a_player, a_action.amount);
		}


		public void
			OnPlayerCalled(
				TestPlayer
				a_player,
				long a_lAmount)
		{

		}


		public void
			OnPlayerRaised(
				TestPlayer
				a_player,
				long a_lAmount)
		{
		}


		public void
			OnPlayerAllIn(TestPlayer
			a_player,
				long a_lAmount)
		{
		}


		public void
			OnPlayerChecked(TestPlayer
			a_player,
				long a_lAmount)
		{
		}


		public void
			OnAllButOneFolded(
				TestPlayer
	a_plater,
				long a_lAmount)
		{
			// The remaining player is credited with the amount passed in.
			a_plater.BalanceAmount += a_lAmount;
		}


		public bool
			ShouldThisPlayerContinuePlaying(TestPlayer
			a_player)
		{
			return true;
		}


		public void
			OnAbountToStartNewGame()
		{
			// Runs before each new game, so enabling or disabling the simulation component takes
			// effect from the next game on.
			AssignDeckHandlerIfApplicable();
		}


		public void
			OnTHPotResult(PokerPotWon
	<TestPlayer
	>[] a_winners)
		{
			// Starts over on every result. It adds one line per pot, e.g. " amount: 40, with Hand:
			// 'Flush', won by: [Ann][Bob]".
			m_strResultString = "See the Results below...\n";

			foreach (var winner in a_winners)
			{
				m_strResultString += " amount: "
					+ winner.AmountWon
					+ ", with Hand: '" + winner.HandType +
					"', won by: ";

				foreach (var player in winner.Winners)
				{
					m_strResultString += "[" + player + "]";
				}

				m_strResultString += "\n";
			}
		}


		public void
			OnTableCardsDrawn(
				EBettingRoundType
	a_roundType,
				Card[] a_dealtCards)
		{
		}
		#endregion
	}

}
