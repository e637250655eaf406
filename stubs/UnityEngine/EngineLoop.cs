// Stands in for the engine's player loop (no engine type of this name exists; the host and the tests drive it).
//
// UnityEngine.EngineLoop - what the engine does between frames:
//   EngineLoop.Step(deltaTime)   runs one frame: advances Time, calls Start (IEnumerator Start runs as a coroutine)
//                                 for new scripts, FixedUpdate, Update, due Invoke/InvokeRepeating calls, resumes
//                                 coroutines (null, WaitForSeconds, nested IEnumerator, Coroutine, WWW and other
//                                 CustomYieldInstruction/AsyncOperation), LateUpdate, OnGUI (see GUI.cs), the
//                                 WaitForEndOfFrame coroutines, then the Destroy calls that are due.
//   EngineLoop.Run(seconds, dt)  steps frames until that much game time passed or Application.Quit was called.
//   EngineLoop.Quit()            sends OnApplicationQuit, then destroys every object (OnDisable, OnDestroy).
//   EngineLoop.Reset()           forgets the whole scene, the subscribers of static events, and the clock (for tests).
//   EngineLoop.Roots()/AllGameObjects() enumerate the scene; Errors keeps the errors and exceptions logged.
//   EngineLoop.PersistentDataPath (Application.persistentDataPath; env GALTARIO_PERSISTENT_DATA_PATH or
//   <LocalApplicationData>/GaltaRio) and EngineLoop.ResourcesPath (Resources.Load root; env GALTARIO_RESOURCES or
//   the 002_GaltaRio/Resources folder found above the running assembly) are settable.
// Script messages are found by name on the script's class (any visibility), like the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class EngineLoop
	{
		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		private static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested { get; private set; }
		public static bool HasQuit { get; private set; }

		private static string s_persistentDataPath, s_resourcesPath;
		public static string PersistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null)
				{
					s_persistentDataPath = Environment.GetEnvironmentVariable("GALTARIO_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(s_persistentDataPath))
						s_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GaltaRio");
				}
				Directory.CreateDirectory(s_persistentDataPath);
				return s_persistentDataPath;
			}
			set { s_persistentDataPath = value; }
		}
		public static string ResourcesPath
		{
			get
			{
				if (s_resourcesPath == null)
				{
					s_resourcesPath = Environment.GetEnvironmentVariable("GALTARIO_RESOURCES");
					if (string.IsNullOrEmpty(s_resourcesPath))
						s_resourcesPath = Path.Combine(RepositoryRoot ?? AppContext.BaseDirectory, "002_GaltaRio", "Resources");
				}
				return s_resourcesPath;
			}
			set { s_resourcesPath = value; }
		}
		/// <summary>The folder holding 002_GaltaRio: found upwards from the running assembly, then from the working
		/// directory, then from where this file was compiled (null if none).</summary>
		public static string RepositoryRoot
		{
			get
			{
				foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), Path.GetDirectoryName(SourceFile()) })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "002_GaltaRio"))) return d.FullName;
				return null;
			}
		}
		private static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "") { return path; }

		// ---- scene ---------------------------------------------------------------------------------------------
		internal static void Register(GameObject go) { s_objects.Add(go); }
		public static IEnumerable<GameObject> AllGameObjects() { return s_objects.Where(g => !g.m_destroyed && !g.m_isAsset).ToList(); }
		public static IEnumerable<GameObject> Roots() { return AllGameObjects().Where(g => g.transform.parent == null); }
		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			foreach (var g in AllGameObjects())
			{
				if (!includeInactive && !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) { yield return g; continue; }
				foreach (var c in g.m_components.ToArray())
					if (type.IsInstanceOfType(c) && !c.m_destroyed && (includeInactive || !(c is Behaviour b) || b.enabled)) yield return c;
			}
		}
		internal static void Reparented(GameObject go) { }

		internal static List<KeyValuePair<GameObject, bool>> SnapshotActive(GameObject go)
		{
			return go.SelfAndDescendants(true).Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
		}
		internal static void ApplyActiveChange(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (var kv in before)
			{
				bool now = kv.Key.activeInHierarchy;
				if (now == kv.Value) continue;
				foreach (var c in kv.Key.m_components.ToArray())
				{
					if (now) Activate(c);
					else
					{
						Deactivate(c);
						if (c is MonoBehaviour mb) StopCoroutine(mb, co => true);
					}
				}
			}
		}
		/// <summary>The component's GameObject is active: Awake once, then OnEnable when enabled.</summary>
		internal static void Activate(Component c)
		{
			if (c.m_destroyed || c.m_gameObject == null || !c.m_gameObject.activeInHierarchy) return;
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				if (c is MonoBehaviour) Invoke(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !c.m_enabledCalled && !c.m_destroyed && c.m_gameObject.activeInHierarchy)
			{
				c.m_enabledCalled = true;
				if (c is MonoBehaviour) Invoke(c, "OnEnable");
			}
		}
		internal static void Deactivate(Component c)
		{
			if (!c.m_enabledCalled) return;
			c.m_enabledCalled = false;
			if (c is MonoBehaviour) Invoke(c, "OnDisable");
		}

		internal static void QueueDestroy(Object obj, float delay) { s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (var c in go.m_components.ToArray().Reverse()) DestroyComponent(c);
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				go.transform.m_parent = null;
				go.m_destroyed = true;
				s_objects.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component comp)
			{
				DestroyComponent(comp);
				comp.m_gameObject?.m_components.Remove(comp);
			}
			else obj.m_destroyed = true;
		}
		private static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			Deactivate(c);
			if (c.m_awoken && c is MonoBehaviour) Invoke(c, "OnDestroy");
			c.m_destroyed = true;
			if (c is MonoBehaviour mb) { StopCoroutine(mb, co => true); CancelInvoke(mb, null); }
		}

		// ---- messages ------------------------------------------------------------------------------------------
		private static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (s_methods.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.ContainsGenericParameters);
			s_methods[key] = m;
			return m;
		}
		public static bool HasMessage(object target, string name) { return FindMethod(target.GetType(), name, 0) != null; }

		/// <summary>Calls the method as the engine calls script code: an exception is logged and null returned.</summary>
		public static object CallForResultWith(object target, MethodInfo m, object[] args) { return Call(target, m, args); }
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}
		internal static void Invoke(object target, string name)
		{
			var m = FindMethod(target.GetType(), name, 0);
			if (m == null) return;
			var result = Call(target, m, new object[0]);
			// Any message that returns an IEnumerator is started as a coroutine here, including
			// Awake, OnEnable and Update. Unity runs Start and some event messages as coroutines
			// but refuses Update and Awake.
			if (result is IEnumerator e && target is MonoBehaviour mb && !mb.m_destroyed) StartCoroutine(mb, e);
		}
		internal static bool InvokeWithArg(object target, string name, object arg)
		{
			var m = FindMethod(target.GetType(), name, 1) ?? FindMethod(target.GetType(), name, 0);
			if (m == null) return false;
			var result = Call(target, m, m.GetParameters().Length == 0 ? new object[0] : new[] { arg });
			if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
			return true;
		}

		private static List<MonoBehaviour> LiveScripts()
		{
			var list = new List<MonoBehaviour>();
			foreach (var g in s_objects.ToArray())
				if (!g.m_destroyed && !g.m_isAsset && g.activeInHierarchy)
					foreach (var c in g.m_components.ToArray())
						if (c is MonoBehaviour mb && mb.enabled && !mb.m_destroyed) list.Add(mb);
			return list;
		}
		private static void SendToLive(string message, bool startedOnly)
		{
			foreach (var mb in LiveScripts())
				if (!mb.m_destroyed && mb.isActiveAndEnabled && (!startedOnly || mb.m_started)) Invoke(mb, message);
		}

		// ---- frame ---------------------------------------------------------------------------------------------
		public static void Step(float deltaTime)
		{
			if (HasQuit) return;
			Time.deltaTime = deltaTime;
			// The step is applied exactly as given. Unlike Unity, deltaTime is not capped by
			// Time.maximumDeltaTime, so one long Step moves game time, WaitForSeconds and Invoke
			// timers by the full amount.
			Time.time += deltaTime;
			Time.frameCount++;

			foreach (var mb in LiveScripts())
			{
				if (mb.m_started || mb.m_destroyed || !mb.isActiveAndEnabled) continue;
				mb.m_started = true;
				Invoke(mb, "Start");
			}
			// FixedUpdate runs exactly once per Step with the frame's deltaTime. Unity's
			// fixed-timestep loop runs it zero or several times per frame, depending on elapsed
			// time.
			SendToLive("FixedUpdate", true);
			SendToLive("Update", true);
			RunInvokes();
			DG.Tweening.DOTween.Tick(deltaTime);
			WaitForPendingWeb();
			ResumeCoroutines(false);
			SendToLive("LateUpdate", true);
			// OnGUI is called once per frame, with a single Repaint event. Unity calls it once for
			// every GUI event of the frame (Layout, Repaint, input).
			GUI.RunOnGUI(LiveScripts().Where(mb => mb.m_started && HasMessage(mb, "OnGUI")).ToList());
			ResumeCoroutines(true);
			foreach (var kv in s_destroyQueue.ToArray())
			{
				if (kv.Value > Time.time) continue;
				s_destroyQueue.Remove(kv);
				DestroyNow(kv.Key);
			}
			if (QuitRequested) Quit();
		}

		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			float end = Time.time + seconds - deltaTime / 2;
			while (!HasQuit && Time.time < end) Step(deltaTime);
		}

		internal static void RequestQuit() { QuitRequested = true; }
		public static void Quit()
		{
			if (HasQuit) return;
			HasQuit = true;
			foreach (var mb in LiveScripts()) Invoke(mb, "OnApplicationQuit");
			foreach (var root in Roots().ToList()) DestroyNow(root);
		}

		public static void Reset()
		{
			foreach (var g in s_objects.ToArray()) { g.m_destroyed = true; g.m_components.ForEach(c => c.m_destroyed = true); }
			// nothing of the forgotten scene hears the static events its scripts subscribed to
			foreach (var t in typeof(EngineLoop).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
				foreach (var e in t.GetEvents(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					t.GetField(e.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)?.SetValue(null, null);
			s_objects.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear();
			Errors.Clear(); OpenedUrls.Clear();
			QuitRequested = false; HasQuit = false;
			Time.time = 0; Time.frameCount = 0;
			GUI.ResetRecorder();
			DG.Tweening.DOTween.KillAll();
		}

		// ---- Invoke --------------------------------------------------------------------------------------------
		private sealed class InvokeEntry { public MonoBehaviour Owner; public string Name; public float Next; public float Repeat; }
		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { Owner = owner, Name = name, Next = Time.time + time, Repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string name) { s_invokes.RemoveAll(i => i.Owner == (object)owner && (name == null || i.Name == name)); }
		internal static bool IsInvoking(MonoBehaviour owner, string name) { return s_invokes.Any(i => i.Owner == (object)owner && (name == null || i.Name == name)); }
		private static void RunInvokes()
		{
			foreach (var i in s_invokes.OrderBy(x => x.Next).ToArray())
			{
				if (i.Next > Time.time + 1e-4f || !s_invokes.Contains(i)) continue;
				if (i.Owner.m_destroyed) { s_invokes.Remove(i); continue; }
				if (i.Repeat >= 0) i.Next += Math.Max(i.Repeat, Time.deltaTime); else s_invokes.Remove(i);
				Invoke(i.Owner, i.Name);
			}
		}

		// ---- coroutines ----------------------------------------------------------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			var co = new Coroutine { m_owner = owner, m_root = routine };
			co.m_stack.Push(routine);
			if (owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.m_done = true;
				return co;
			}
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutine(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (var co in s_coroutines.Where(c => c.m_owner == (object)owner && match(c)).ToList()) { co.m_done = true; s_coroutines.Remove(co); }
		}
		private static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				var top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (co.m_done) return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { Finish(co); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.m_stack.Push(nested); continue; }
				co.m_wait = y;
				co.m_frame = Time.frameCount;
				if (y is WaitForSeconds w) co.m_resumeAt = Time.time + w.m_Seconds;
				return;
			}
		}
		private static void Finish(Coroutine co) { co.m_done = true; s_coroutines.Remove(co); }
		private static bool Ready(Coroutine co, bool endOfFrame)
		{
			var y = co.m_wait;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (co.m_frame >= Time.frameCount) return false;
			if (y is WaitForSeconds) return Time.time + 1e-4f >= co.m_resumeAt;
			if (y is Coroutine other) return other.m_done;
			if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
			if (y is AsyncOperation op) return op.isDone;
			return true;
		}
		private static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (var co in s_coroutines.ToArray())
			{
				if (co.m_done || !Ready(co, endOfFrame)) continue;
				co.m_wait = null;
				Advance(co);
			}
		}
		/// <summary>Coroutines waiting on a download get a short real-time wait, so game time does not outrun it.</summary>
		private static void WaitForPendingWeb()
		{
			var tasks = s_coroutines.Select(c => c.m_wait as IWebPending).Where(p => p != null && p.Task != null && !p.Task.IsCompleted).Select(p => p.Task).ToArray();
			// The frame blocks for up to two seconds of real time while a pending download
			// finishes. Unity's frame never waits on a web request; a coroutine just keeps waiting
			// over later frames.
			if (tasks.Length > 0) Task.WaitAll(tasks, 2000);
		}
	}

	internal interface IWebPending { Task Task { get; } }

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_resumeAt;
		internal int m_frame;
		internal bool m_done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public class AsyncOperation : YieldInstruction
	{
		internal Func<bool> m_isDone = () => true;
		public bool isDone => m_isDone();
	}
}
