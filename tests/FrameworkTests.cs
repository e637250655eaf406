// Jobs of the framework/UI harnesses through the host's loop and commands (HostRunner), and the rules they rest on:
// the Game state machine, localized text, PlayerPrefObject, digit grouping and currency text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GaltaRio.TexasHoldem.Localization;
using GaltaRio.TexasHoldem.UI;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.UI;
using GaltaRio.ToolBox.Utilities;
using UnityEngine;
using Xunit;

namespace GaltaRio.Tests
{
	/// <summary>
	/// Runs the framework and UI harness scenes through the session's host runner and checks the
	/// state machine, localization, stored preferences and number formatting directly. Each test
	/// gets its own GameSession, whose Dispose resets the engine and deletes the session's data
	/// folder.
	/// </summary>
	public class FrameworkTests : IDisposable
	{
		private readonly GameSession m_s = new GameSession();

		public void Dispose() { m_s.Dispose(); }

		// ---- jobs --------------------------------------------------------------------------------------------------

		[Fact]
		public void MessageBoxTest_OkAndOkCancelBoxesShowTheirTextsAndAClickClosesThem()
		{
			// The session's constructor ran Restart(false), so this harness is the only thing in
			// the scene and no game is built beside it.
			m_s.Runner.BuildComponentScene("MessageBoxTest");
			// The set command fills the harness's fields from JSON before any click, so both boxes
			// show these texts.
			m_s.Run("set MessageBoxTest {\"Title\":\"Hello\",\"MainText\":\"Main text\",\"Button1Text\":\"Yes\",\"Button2Text\":\"No\"}");

			// Run returns output only from the last show on, so each assertion sees the scene
			// after its own click. Only the OK box is open here, so the second button text must be
			// absent.
			string l_ok = m_s.Run("click ShowOk", "show");
			Assert.Contains("/title: \"Hello\"", l_ok);
			Assert.Contains("/message: \"Main text\"", l_ok);
			Assert.Contains("/Yes: [button]", l_ok);
			Assert.DoesNotContain("/No: [button]", l_ok);
			// Clicking Yes closes the box, so its title is gone from the next show.
			Assert.DoesNotContain("Hello", m_s.Run("click Yes", "show"));

			string l_okCancel = m_s.Run("click ShowOkCancel", "show");
			Assert.Contains("/Yes: [button]", l_okCancel);
			Assert.Contains("/No: [button]", l_okCancel);
			Assert.DoesNotContain("Hello", m_s.Run("click No", "show"));
		}

		[Fact]
		public void MessageBox_AClickRunsTheButtonsCallbackWithLocalizedTextsAndClosesOnlyItsBox()
		{
			m_s.Runner.BuildComponentScene("MessageBoxTest");
			// One frame runs before the boxes are opened from the test's code rather than through
			// the harness's buttons.
			m_s.Runner.Step();
			var l_results = new List<bool>();
			// Both boxes are open at once. Keys with English texts show those texts, and a key
			// with no text shows the key itself.
			MessageBox.ShowOKCancel("msg_heading_error", "msg_network_error", "msg_btn_retry", "msg_btn_quit", l_results.Add);
			MessageBox.ShowOK("tnc_title", "no_such_key");

			string l_shown = m_s.Run("show");
			Assert.Contains("/title: \"Error\"", l_shown);
			Assert.Contains("/message: \"Could not reach the server. Please check your connection.\"", l_shown);
			Assert.Contains("/message: \"no_such_key\"", l_shown);
			Assert.Contains("/OK: [button]", l_shown);

			// Quit is the second button, so the callback gets false. Only the error box closes;
			// the box from ShowOK stays.
			l_shown = m_s.Run("click Quit", "show");
			Assert.Equal(new[] { false }, l_results);
			Assert.DoesNotContain("\"Error\"", l_shown);
			Assert.Contains("\"Terms and Conditions\"", l_shown);

			// An action may show another box; the clicked box still closes.
			MessageBox.Show("game_title", string.Empty, string.Empty, null, true,
				new MessageBox.ButtonArgs("msg_btn_yes", () => MessageBox.ShowOK("maintenance_heading", "maintenance_message")));
			// The Yes action opens the maintenance box during the click, yet the box that was
			// clicked still closes, so only the new title remains.
			l_shown = m_s.Run("click Yes", "show");
			Assert.Contains("\"Maintenance\"", l_shown);
			Assert.DoesNotContain("\"Poker Party\"", l_shown);
		}

		[Fact]
		public void UIManagerAndExclusivenessTests_ShowingOneScreenExclusivelyHidesTheOther()
		{
			// GameObject.Find returns only active objects, so l_shown reads a hidden screen as
			// false.
			m_s.Runner.BuildComponentScene("LoginScreen");
			m_s.Runner.BuildComponentScene("LoadingScreen");
			m_s.Runner.BuildComponentScene("UIExclusivenessTest");
			Func<string, bool> l_shown = a_name => GameObject.Find(a_name) != null;

			// Showing Loading after Login hides Login, and showing Login again hides Loading.
			m_s.Run("click Show Login");
			m_s.Run("click Show Loading");
			Assert.False(l_shown("LoginScreen"));
			Assert.True(l_shown("LoadingScreen"));
			m_s.Run("click Show Login");
			Assert.True(l_shown("LoginScreen"));
			Assert.False(l_shown("LoadingScreen"));
			m_s.Run("click Hide Login");
			Assert.False(l_shown("LoginScreen"));

			// The UIManager harness joins the same scene. Its Show Loading button is the second
			// with that text, so "#2" picks it.
			m_s.Runner.BuildComponentScene("UIManagerTest");
			m_s.Run("click Show Loading#2");
			Assert.True(l_shown("LoadingScreen"));
			Assert.False(l_shown("LoginScreen"));
		}

		[Fact]
		public void SmoothIncrementerTest_TheValueClimbsToTheAssignedOneOverTime()
		{
			m_s.Runner.BuildComponentScene("SmoothIncrementerTest");
			m_s.Run("set SmoothIncrementerTest {\"m_valueToBeAssigned\":1000,\"m_fDuration\":1.0}");
			// l_value parses the number after "Current value: " up to the end of that line.
			Func<string, long> l_value = a_shown => long.Parse(a_shown.Split("Current value: ")[1].Split('\n')[0].Trim());

			// Halfway through the one-second duration the value lies between 300 and 700 of 1000,
			// so it climbs rather than jumps. A second later it has reached 1000 exactly.
			long l_half = l_value(m_s.Run("click Assign", "wait 0.5", "show"));
			Assert.InRange(l_half, 300, 700);
			Assert.Equal(1000, l_value(m_s.Run("wait 1", "show")));
		}

		[Fact]
		public void FadingEffectExecuterTest_FadesInThenOut()
		{
			// The Fader is taken from the FadingEffectExecuter on the harness's object, so its
			// progress can be read directly.
			GameObject l_object = m_s.Runner.BuildComponentScene("FadingEffectExecuterTest", "FadingEffectExecuter");
			Fader l_fader = l_object.GetComponent<FadingEffectExecuter>().Fader;

			// Half a second after Fade In, the elapsed fraction lies between 0.3 and 0.8.
			// CurrentState still reads FadingIn a second later, and after Fade Out it reads
			// FadingOut.
			m_s.Run("wait 0.2", "click Fade In", "wait 0.5");
			Assert.InRange(l_fader.ElapsedFraction, 0.3f, 0.8f);
			m_s.Run("wait 1");
			Assert.Equal(Fader.Direction.FadingIn, l_fader.CurrentState);
			m_s.Run("click Fade Out", "wait 1.5");
			Assert.Equal(Fader.Direction.FadingOut, l_fader.CurrentState);
		}

		[Fact]
		public void UIColorEffectTest_TheLabelTakesTheColorEveryFrame()
		{
			// The colour is set from the test, not through a command. After 0.1 s the label
			// carries it, and a later change shows up too, so it is applied on more than one
			// frame.
			UIColorEffectTest l_test = m_s.Runner.BuildComponentScene("UIColorEffectTest").GetComponent<UIColorEffectTest>();
			l_test.Color = Color.red;
			m_s.Run("wait 0.1");
			Assert.Equal(Color.red, l_test.Label.UnityGraphic.color);

			l_test.Color = Color.blue;
			m_s.Run("wait 0.1");
			Assert.Equal(Color.blue, l_test.Label.UnityGraphic.color);
		}

		// ---- rules -------------------------------------------------------------------------------------------------

		private class RecordingGame : GameBehaviour<Game> { }

		/// <summary>
		/// Each state logs its lifecycle calls, named by its concrete type, into one static list
		/// shared by both subclasses. The list outlives each test, so the test clears it first.
		/// </summary>
		private abstract class RecordingState : GameStateBase
		{
			public static readonly List<string> Calls = new List<string>();
			protected override void Init() { Calls.Add(GetType().Name + ".Init"); }
			protected override void OnEnter() { Calls.Add(GetType().Name + ".OnEnter"); }
			protected override void OnExit() { Calls.Add(GetType().Name + ".OnExit"); }
			protected override void OnUpdate(float a_fDeltaTime) { Calls.Add(GetType().Name + ".OnUpdate"); }
		}

		private class StateA : RecordingState { }

		private class StateB : RecordingState { }

		[Fact]
		public void Game_InitsEachStateOnceExitsBeforeEnteringAndUpdatesOnlyTheCurrentState()
		{
			RecordingState.Calls.Clear();
			GameObject l_object = new GameObject("game");
			l_object.AddComponent<RecordingGame>();
			l_object.AddComponent<StateA>();
			l_object.AddComponent<StateB>();
			// Adding the states and running a frame logs nothing: no state is inited before the
			// first transition.
			m_s.Runner.Step();
			Assert.Empty(RecordingState.Calls);

			Game l_game = Game.Instance;
			// The first transition inits every state, StateA then StateB, and enters StateA. Each
			// Step updates only the current state, and a transition exits the old state before
			// entering the new one. The last transition back to StateA has no Step after it, so
			// the log ends at OnEnter, with no second Init.
			l_game.TransitionTo(l_game.InitialState);
			m_s.Runner.Step();
			l_game.TransitionTo<StateB>();
			m_s.Runner.Step();
			l_game.TransitionTo<StateA>();

			Assert.Equal(new[] { "StateA.Init", "StateB.Init", "StateA.OnEnter", "StateA.OnUpdate",
				"StateA.OnExit", "StateB.OnEnter", "StateB.OnUpdate", "StateB.OnExit", "StateA.OnEnter" }, RecordingState.Calls);
			Assert.Same(l_object.GetComponent<StateA>(), l_game.CurrentState);
			// GetRegisteredState gives back the very component added to the object.
			Assert.Same(l_object.GetComponent<StateB>(), l_game.GetRegisteredState<StateB>());
		}

		[Fact]
		public void Localization_GivesTheEnglishTextTheKeyForAMissingTextAndTheGivenDefault()
		{
			// "$" is itself a key whose English text is "$", and DigitGroupingAndCurrencyText uses
			// it as the currency prefix. A missing key returns the key unless a default is passed.
			// The sprite table has no entry for a text key, so it returns null.
			Assert.Equal("OK", LocalizationBase<string, TextData>.Get("msg_btn_ok"));
			Assert.Equal("Waiting", UsingLocalization.Get("waiting"));
			Assert.Equal("$", LocalizationManager.Get("$"));
			Assert.Equal("no_such_key", LocalizationBase<string, TextData>.Get("no_such_key"));
			Assert.Equal(string.Empty, LocalizationBase<string, TextData>.Get("no_such_key", string.Empty));
			Assert.Null(LocalizationBase<Sprite, SpriteData>.Get("msg_btn_ok"));
		}

		[Fact]
		public void PlayerPrefObject_SurvivesARestartAndParsesEmptyWhenNothingIsStored()
		{
			// The parser turns empty stored text into 1, so a fresh folder reads as full volume.
			var l_volume = new PlayerPrefObject<float>("sndvol", a_text => a_text.Length == 0 ? 1f : float.Parse(a_text));
			Assert.Equal(1f, l_volume.Value);
			l_volume.Value = 0.25f;
			Misc.setToVault("rateUsTimesShown", "2");

			// A restart: the stored preferences are read again from the data folder.
			EngineLoop.PersistentDataPath = m_s.Folder + "-other";
			// The object below uses float.Parse alone, which throws on empty text, so it works
			// only because 0.25 was stored.
			EngineLoop.PersistentDataPath = m_s.Folder;
			Assert.Equal(0.25f, new PlayerPrefObject<float>("sndvol", float.Parse).Value);
			// A vault key that was never set reads back as an empty string.
			Assert.Equal("2", Misc.getFromVault("rateUsTimesShown"));
			Assert.Equal(string.Empty, Misc.getFromVault("rateUsLastShown"));
			// The "-other" folder is removed here because the session's Dispose deletes only its
			// own Folder.
			if (Directory.Exists(m_s.Folder + "-other")) Directory.Delete(m_s.Folder + "-other", true);
		}

		[Fact]
		public void DigitGroupingAndCurrencyText()
		{
			// Digits are grouped in threes from the right. Three digits stay as they are, and a
			// leading minus stays in front of the groups, so "-123456" gives "-123,456".
			// ConvertToCurrencyString takes a long past int range, 9876543210 giving
			// "9,876,543,210".
			Assert.Equal("999", Misc.DigitGroup3("999"));
			Assert.Equal("1,000", Misc.DigitGroup3("1000"));
			Assert.Equal("-123,456", "-123456".DigitGroup3());
			Assert.Equal("$9,876,543,210", LocalizationBase<string, TextData>.Get("$") + Misc.ConvertToCurrencyString(9876543210L));
		}
	}
}
