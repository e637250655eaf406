// The engine's part for the host and the tests: builds a scene, steps the frame loop (UnityEngine.EngineLoop) and
// runs the typed commands, one a line:
//   call <Type>.<Method> [args]   calls a public method of the active component of that type (what a control wired
//                                 to that handler does when tapped); args are split on spaces, a last string
//                                 parameter takes the rest of the line; a component argument is named by its object
//   click <name or path>          a Button (onClick), a Toggle (flips isOn) by GameObject name or path, else an
//                                 OnGUI button by its label ("label#n" for the n-th button with that label; "name#n"
//                                 likewise for the n-th object of that name)
//   type <name or path> <text>    an InputField: text, then end of edit; or an OnGUI control "slider#n" /
//                                 "textfield#n" as listed by `show`
//   set <Type> <json>             what the inspector holds: the component's serialized fields from JSON
//                                 (JsonUtility.FromJsonOverwrite)
//   trigger <name or path> <other> what physics does when the other object's 2D collider enters this object's
//                                 trigger (e.g. a scrolled list moving a city onto its selector): OnTriggerEnter2D
//   wait <seconds>                runs frames for that much game time
//   show                          the active objects with their texts, toggles, sliders and input fields, the
//                                 [On...Clicked] handlers of screen connectors (for `call`), then the labels and
//                                 [buttons] drawn by OnGUI
//   quit                          Application.Quit (OnApplicationQuit, then the scene is destroyed)
// Every command except wait/quit is followed by one frame, so its effect is drawn before the next command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.Host
{
	public class HostRunner
	{
		public float FrameTime { get; set; } = 1f / 30f;
		public TextWriter Out { get; }

		public HostRunner(TextWriter output = null) { Out = output ?? Console.Out; }

		/// <summary>A type of the game (or a stand-in) by simple or full name.</summary>
		public static Type FindType(string name)
		{
			var asm = typeof(GaltaRio.TexasHoldem.THTable<>).Assembly;
			var types = asm.GetTypes().Where(t => t.FullName == name || t.Name == name).ToList();
			return types.FirstOrDefault(t => typeof(Component).IsAssignableFrom(t)) ?? types.FirstOrDefault();
		}

		/// <summary>The one-component scene: a GameObject named after the first type, holding each named component; as a
		/// loading scene, every component is there before any Awake runs, and its dialogs hold their transitioner.</summary>
		public GameObject BuildComponentScene(params string[] typeNames)
		{
			var types = typeNames.Select(n => FindType(n) ?? throw new ArgumentException("No type named " + n)).ToList();
			foreach (var t in types)
				if (!typeof(MonoBehaviour).IsAssignableFrom(t) || t.IsAbstract) throw new ArgumentException(t.FullName + " is not a MonoBehaviour");
			var go = new GameObject(types[0].Name);
			go.SetActive(false);
			foreach (var t in types) go.AddComponent(t);
			GameScene.TransitionersOnThemselves(go);
			go.SetActive(true);
			return go;
		}

		/// <summary>Runs commands until quit or the end of input (which quits). In real time (a console typed at) the
		/// frames also run while no command is typed.</summary>
		public void Run(TextReader input, bool realTime = false)
		{
			string line;
			if (realTime)
			{
				var lines = new System.Collections.Concurrent.BlockingCollection<string>();
				new System.Threading.Thread(() => { string l; while ((l = input.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
				while (!EngineLoop.HasQuit && !lines.IsCompleted)
					if (lines.TryTake(out line, (int)(FrameTime * 1000))) Execute(line); else Step();
			}
			else
				while (!EngineLoop.HasQuit && (line = input.ReadLine()) != null) Execute(line);
			if (!EngineLoop.HasQuit) Execute("quit");
		}

		public void Step() { EngineLoop.Step(FrameTime); }

		/// <summary>Runs one command line; false when the game has quit.</summary>
		public bool Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return !EngineLoop.HasQuit;
			var sp = line.IndexOf(' ');
			var cmd = sp < 0 ? line : line.Substring(0, sp);
			var rest = sp < 0 ? string.Empty : line.Substring(sp + 1).Trim();
			Out.WriteLine("> " + line);
			try
			{
				switch (cmd)
				{
					case "call": Call(rest); break;
					case "click": Click(rest); break;
					case "type": TypeText(rest); break;
					case "set": Set(rest); break;
					case "trigger": Trigger(rest); break;
					case "wait": EngineLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture), FrameTime); return !EngineLoop.HasQuit;
					case "show": Show(); return true;
					case "quit": Application.Quit(); EngineLoop.Quit(); return false;
					default: Out.WriteLine("unknown command: " + cmd + " (call, click, type, set, trigger, wait, show, quit)"); return true;
				}
			}
			catch (HostCommandException e) { Out.WriteLine(e.Message); }
			// A handler's exception (a pressed button's, an ended edit's) is logged, as the engine logs it, and the run goes on.
			catch (Exception e) { Debug.LogException((e as TargetInvocationException)?.InnerException ?? e); }
			Step();
			return !EngineLoop.HasQuit;
		}

		private sealed class HostCommandException : Exception { public HostCommandException(string m) : base(m) { } }

		private static Component FindComponent(string typeName, bool includeInactive)
		{
			var type = FindType(typeName) ?? throw new HostCommandException("no type " + typeName);
			var found = includeInactive ? Resources.FindObjectsOfTypeAll(type) : UnityEngine.Object.FindObjectsOfType(type);
			return found.OfType<Component>().FirstOrDefault() ?? throw new HostCommandException("no " + (includeInactive ? "" : "active ") + typeName + " in the scene");
		}

		private void Call(string rest)
		{
			var sp = rest.IndexOf(' ');
			var target = sp < 0 ? rest : rest.Substring(0, sp);
			var argText = sp < 0 ? string.Empty : rest.Substring(sp + 1).Trim();
			var dot = target.LastIndexOf('.');
			if (dot < 0) throw new HostCommandException("call <Type>.<Method> [args]");
			var comp = FindComponent(target.Substring(0, dot), false);
			var name = target.Substring(dot + 1);
			var words = argText.Length == 0 ? new string[0] : argText.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			foreach (var m in comp.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length))
			{
				var ps = m.GetParameters();
				if (words.Length > ps.Length && !(ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(string))) continue;
				if (ps.Count(p => !p.HasDefaultValue) > words.Length) continue;
				var args = new object[ps.Length];
				bool ok = true;
				for (int i = 0; i < ps.Length && ok; i++)
				{
					if (i >= words.Length) { args[i] = ps[i].DefaultValue; continue; }
					var word = i == ps.Length - 1 && ps[i].ParameterType == typeof(string) ? string.Join(" ", words.Skip(i)) : words[i];
					ok = TryConvert(word, ps[i].ParameterType, out args[i]);
				}
				if (!ok) continue;
				var result = EngineLoop.CallForResultWith(comp, m, args);
				if (result is System.Collections.IEnumerator e && comp is MonoBehaviour mb) mb.StartCoroutine(e);
				else if (m.ReturnType != typeof(void)) Out.WriteLine("= " + result);
				return;
			}
			throw new HostCommandException("no public " + comp.GetType().Name + "." + name + " taking (" + argText + ")");
		}

		private static bool TryConvert(string word, Type t, out object value)
		{
			value = null;
			try
			{
				if (t == typeof(string)) value = word;
				else if (typeof(Component).IsAssignableFrom(t)) return (value = FindObject(word)?.GetComponent(t)) != null;
				else if (t.IsEnum) value = Enum.Parse(t, word, true);
				else if (t == typeof(bool)) value = bool.Parse(word);
				else value = Convert.ChangeType(word, t, CultureInfo.InvariantCulture);
				return true;
			}
			catch (Exception) { return false; }
		}

		/// <summary>An active GameObject by path ("A/B/C", from a root or any object) or by name; "name#n": the n-th of that name.</summary>
		public static GameObject FindObject(string nameOrPath)
		{
			var all = EngineLoop.AllGameObjects().Where(g => g.activeInHierarchy).ToList();
			int hash = nameOrPath.LastIndexOf('#');
			if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out int n))
				return all.Where(g => PathOf(g) == nameOrPath.Substring(0, hash) || PathOf(g).EndsWith("/" + nameOrPath.Substring(0, hash)) || g.name == nameOrPath.Substring(0, hash)).ElementAtOrDefault(n - 1);
			return all.FirstOrDefault(g => PathOf(g) == nameOrPath)
				?? all.FirstOrDefault(g => PathOf(g).EndsWith("/" + nameOrPath))
				?? all.FirstOrDefault(g => g.name == nameOrPath);
		}
		public static string PathOf(GameObject g) { return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name; }

		private void Click(string target)
		{
			var go = FindObject(target);
			if (go != null)
			{
				var button = go.GetComponent<Button>();
				var toggle = go.GetComponent<Toggle>();
				bool done = button != null ? button.Press() : toggle != null && toggle.Press();
				if (button == null && toggle == null) throw new HostCommandException(target + " has no Button or Toggle");
				if (!done) Out.WriteLine(target + " is not interactable");
				return;
			}
			GUI.Click(target);
			Step();
			if (GUI.ClickPending) { GUI.CancelClick(); throw new HostCommandException("no button or OnGUI button " + target); }
		}

		private void TypeText(string rest)
		{
			var sp = rest.IndexOf(' ');
			var target = sp < 0 ? rest : rest.Substring(0, sp);
			var text = sp < 0 ? string.Empty : rest.Substring(sp + 1);
			if (target.StartsWith("slider#") || target.StartsWith("textfield#")) { GUI.SetControl(target, text); return; }
			var go = FindObject(target) ?? throw new HostCommandException("no active object " + target);
			var input = go.GetComponent<InputField>() ?? throw new HostCommandException(target + " has no InputField");
			if (!input.Submit(text)) Out.WriteLine(target + " is not interactable");
		}

		private void Trigger(string rest)
		{
			string[] words = rest.Split(' ');
			var target = FindObject(words[0]) ?? throw new HostCommandException("no object " + words[0]);
			var other = FindObject(words[words.Length - 1])?.GetComponent<Collider2D>() ?? throw new HostCommandException("no 2D collider on " + words[words.Length - 1]);
			target.SendMessage("OnTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver);
		}

		private void Set(string rest)
		{
			var sp = rest.IndexOf(' ');
			if (sp < 0) throw new HostCommandException("set <Type> <json>");
			var comp = FindComponent(rest.Substring(0, sp), true);
			JsonUtility.FromJsonOverwrite(rest.Substring(sp + 1), comp);
		}

		/// <summary>The lines `show` prints.</summary>
		public static List<string> Describe()
		{
			var lines = new List<string>();
			foreach (var g in EngineLoop.AllGameObjects().Where(g => g.activeInHierarchy))
			{
				var parts = new List<string>();
				foreach (var c in g.GetComponents<Component>())
				{
					if (c is Behaviour b && !b.enabled) continue;
					switch (c)
					{
						case InputField f: parts.Add("input \"" + f.text + "\"" + (f.interactable ? "" : " (off)")); break;
						case Text t: if (g.GetComponentInParent<InputField>() == null || t.text.Length > 0) parts.Add("\"" + t.text + "\""); break;
						case TMPro.TMP_Text t: parts.Add("\"" + t.text + "\""); break;
						case Button bt: parts.Add("[button]" + (bt.interactable ? "" : " (off)")); break;
						case Toggle tg: parts.Add((tg.isOn ? "[x]" : "[ ]") + (tg.interactable ? "" : " (off)")); break;
						case GaltaRio.TexasHoldem.UI.UIConnectorBase u: parts.AddRange(u.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(m => m.Name.StartsWith("On") && m.Name.EndsWith("Clicked")).Select(m => "[" + m.Name + "]")); break;
						case Slider s: parts.Add("slider " + s.value.ToString(CultureInfo.InvariantCulture) + " (" + s.minValue.ToString(CultureInfo.InvariantCulture) + ".." + s.maxValue.ToString(CultureInfo.InvariantCulture) + ")"); break;
					}
				}
				if (parts.Count > 0) lines.Add(PathOf(g) + ": " + string.Join(" ", parts));
			}
			if (GUI.DrawnItems.Count > 0)
			{
				lines.Add("OnGUI:");
				lines.AddRange(GUI.DrawnItems.Select(s => "  " + s));
			}
			return lines;
		}

		private void Show()
		{
			foreach (var l in Describe()) Out.WriteLine(l);
		}
	}
}
