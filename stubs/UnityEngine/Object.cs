// Stands in for UnityEngine.Object and ScriptableObject: the base of every engine object, with the engine's
// "destroyed objects compare equal to null" rule, Instantiate (deep copy), Destroy and the Find* look-ups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { HideInHierarchy = 1 }

	public class Object
	{
		private static int s_nextId;
		private readonly int m_instanceId = ++s_nextId;
		internal bool m_destroyed;
		[SerializeField] private string m_name = string.Empty;

		public virtual string name { get { return m_name; } set { m_name = value ?? string.Empty; } }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_instanceId; }
		public override int GetHashCode() { return m_instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && m_destroyed); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineLoop.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }
		/// <summary>
		/// Does nothing in this stub, while in Unity it keeps the object alive when a new scene is
		/// loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindObjects(type, false).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return EngineLoop.FindObjects(typeof(T), false).Cast<T>().ToArray(); }
	}

	public class ScriptableObject : Object { }
}
