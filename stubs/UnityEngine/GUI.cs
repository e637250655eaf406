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
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Event
	{
		public static Event current { get; internal set; } = new Event();
		public EventType type { get; set; } = EventType.Repaint;
		public Vector2 mousePosition { get; set; }
		public void Use() { }
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) { name = other.name; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; } }
		public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
		public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
		public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
		public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
		public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
		public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
		public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
	}

	public sealed class GUILayoutOption { internal GUILayoutOption() { } }

	public class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }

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
		public static bool Button(Rect position, string text, GUIStyle style) { return RecordButton(text); }
		public static bool Button(Rect position, GUIContent content) { return RecordButton(content.text); }
		public static void Label(Rect position, string text) { Record(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Record(text); }
		public static void Box(Rect position, string text) { Record(text); }
		public static void DrawTexture(Rect position, Texture image) { Record("<texture " + (image != null ? image.name : "null") + ">"); }
		public static string TextField(Rect position, string text) { return RecordField(text); }
		public static bool Toggle(Rect position, bool value, string text) { return RecordButton(text) ? !value : value; }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return RecordSlider(value, leftValue, rightValue); }
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record(text); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Record("<texture " + (image != null ? image.name : "null") + ">"); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { GUI.Record(content.text); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Record(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.RecordButton(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.RecordButton(text); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.RecordButton(content.text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.RecordButton(text) ? !value : value; }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.RecordField(text); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.RecordField(text); }
		public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.RecordField(text); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.RecordSlider(value, leftValue, rightValue); }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginArea(Rect screenRect) { GUI.BeginGroup(false); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { GUI.BeginGroup(false); }
		public static void EndArea() { GUI.EndGroup(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { GUI.BeginGroup(true); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GUI.BeginGroup(true); }
		public static void EndHorizontal() { GUI.EndGroup(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUI.BeginGroup(false); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GUI.BeginGroup(false); }
		public static void EndVertical() { GUI.EndGroup(); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { GUI.BeginGroup(false); return scrollPosition; }
		public static void EndScrollView() { GUI.EndGroup(); }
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
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
