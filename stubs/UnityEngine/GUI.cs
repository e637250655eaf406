// Stands in for the immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, Event, Gizmos) used by OnGUI harnesses.
// Nothing is drawn: each OnGUI pass records what it shows (GUI.DrawnItems: labels, buttons, sliders, text fields;
// one line a vertical step, the items of a horizontal group on one line split by " | ", indented by nesting). A button returns true in the pass after the host asked to click its label
// (GUI.Click("label") or "label#n" for the n-th button with that label in the pass); the n-th slider or text field
// of a pass takes the value the host gave it (GUI.SetControl("slider#n" / "textfield#n", value)).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum EventType { Repaint = 7 }
	public enum TextAnchor { UpperLeft = 0, UpperRight = 2, MiddleLeft = 3 }
	public enum FontStyle { Normal }

	public class Event
	{
		public static Event current { get; internal set; } = new Event();
		public EventType type { get; set; } = EventType.Repaint;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyle() { }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
		public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
		public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
		public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
	}

	public sealed class GUILayoutOption { internal GUILayoutOption() { } }

	public class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;

		// ---- recording -----------------------------------------------------------------------------------------
		private static readonly Stack<KeyValuePair<bool, int>> s_groups = new Stack<KeyValuePair<bool, int>>();
		private static int s_nextGroup, s_openLineGroup = -1;
		internal static void BeginGroup(bool horizontal) { s_groups.Push(new KeyValuePair<bool, int>(horizontal, ++s_nextGroup)); s_openLineGroup = -1; }
		internal static void EndGroup() { if (s_groups.Count > 0) s_groups.Pop(); s_openLineGroup = -1; }
		private static List<string> s_current = new List<string>();
		private static readonly Dictionary<string, int> s_buttonCount = new Dictionary<string, int>();
		private static int s_sliders, s_fields;
		private static string s_pendingClick;
		private static readonly Dictionary<string, string> s_pendingValues = new Dictionary<string, string>();

		/// <summary>What the last OnGUI pass showed, one entry a line; buttons in [brackets] (a repeated label gets #n).</summary>
		public static IReadOnlyList<string> DrawnItems { get; private set; } = new List<string>();
		/// <summary>Asks the next pass to report a click on this button label ("label" or "label#n").</summary>
		public static void Click(string label) { s_pendingClick = label; }
		/// <summary>True while the click asked for has not been taken by a pass.</summary>
		public static bool ClickPending => s_pendingClick != null;
		public static void CancelClick() { s_pendingClick = null; }
		/// <summary>Gives "slider#n" or "textfield#n" (n from 1, in the order of the pass) a value for the next pass.</summary>
		public static void SetControl(string control, string value) { s_pendingValues[control] = value; }

		internal static void ResetRecorder() { s_current = new List<string>(); DrawnItems = new List<string>(); s_pendingClick = null; s_pendingValues.Clear(); }
		internal static void Record(string text)
		{
			if (color.a <= 0f) return; // drawn fully transparent: not shown
			bool horizontal = s_groups.Count > 0 && s_groups.Peek().Key;
			if (horizontal && s_openLineGroup == s_groups.Peek().Value && s_current.Count > 0) { s_current[s_current.Count - 1] += " | " + text; return; }
			s_current.Add(new string(' ', 2 * s_groups.Count) + text);
			s_openLineGroup = horizontal ? s_groups.Peek().Value : -1;
		}
		internal static bool RecordButton(string label)
		{
			label = label ?? string.Empty;
			s_buttonCount.TryGetValue(label, out var n);
			s_buttonCount[label] = ++n;
			var key = n == 1 ? label : label + "#" + n;
			Record("[" + key + "]");
			if (s_pendingClick != null && (s_pendingClick == key || (n == 1 && s_pendingClick == label + "#1")))
			{
				s_pendingClick = null;
				return enabled;
			}
			return false;
		}
		internal static float RecordSlider(float value, float min, float max)
		{
			var key = "slider#" + (++s_sliders);
			if (s_pendingValues.TryGetValue(key, out var v)) { s_pendingValues.Remove(key); value = Mathf.Clamp(float.Parse(v, CultureInfo.InvariantCulture), Math.Min(min, max), Math.Max(min, max)); }
			Record(key + ": " + value.ToString(CultureInfo.InvariantCulture) + " (" + min.ToString(CultureInfo.InvariantCulture) + ".." + max.ToString(CultureInfo.InvariantCulture) + ")");
			return value;
		}
		internal static string RecordField(string text)
		{
			var key = "textfield#" + (++s_fields);
			if (s_pendingValues.TryGetValue(key, out var v)) { s_pendingValues.Remove(key); text = v; }
			Record(key + ": " + text);
			return text;
		}
		internal static void RunOnGUI(List<MonoBehaviour> scripts)
		{
			s_current = new List<string>();
			s_buttonCount.Clear();
			s_sliders = s_fields = 0;
			foreach (var mb in scripts)
			{
				if (mb.m_destroyed || !mb.isActiveAndEnabled) continue;
				s_groups.Clear();
				s_openLineGroup = -1;
				color = Color.white;
				Event.current = new Event { type = EventType.Repaint };
				EngineLoop.Invoke(mb, "OnGUI");
			}
			DrawnItems = s_current;
		}

		// ---- GUI -----------------------------------------------------------------------------------------------
		public static bool Button(Rect position, string text) { return RecordButton(text); }
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record(text); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Record("<texture " + (image != null ? image.name : "null") + ">"); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.RecordButton(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.RecordField(text); }
		public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.RecordField(text); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.RecordSlider(value, leftValue, rightValue); }
		public static void Space(float pixels) { }
		public static void BeginArea(Rect screenRect) { GUI.BeginGroup(false); }
		public static void EndArea() { GUI.EndGroup(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { GUI.BeginGroup(true); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GUI.BeginGroup(true); }
		public static void EndHorizontal() { GUI.EndGroup(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUI.BeginGroup(false); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GUI.BeginGroup(false); }
		public static void EndVertical() { GUI.EndGroup(); }
	}

	public class GUILayoutUtility
	{
		/// <summary>No layout is computed: a fixed box the size of a two-line label block.</summary>
		public static Rect GetLastRect() { return new Rect(0, 0, 300, 50); }
	}

	public class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
