// Stands in for UnityEngine.GameObject: a named node of the scene tree holding components, with its active flag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		private Transform m_transform;

		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// Every object gets a RectTransform here, unlike Unity, where a new GameObject gets a
			// plain Transform and only UI objects carry a RectTransform.
			m_transform = new RectTransform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			EngineLoop.Register(this);
			foreach (var t in components)
				AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				// A destroyed object reads as inactive here, while Unity throws a
				// MissingReferenceException when a destroyed GameObject is accessed.
				if (m_destroyed || !m_activeSelf) return false;
				var p = m_transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			var before = EngineLoop.SnapshotActive(this);
			m_activeSelf = value;
			EngineLoop.ApplyActiveChange(before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return m_transform;
			var c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c, true);
			return c;
		}

		internal void AttachComponent(Component c, bool fill)
		{
			foreach (RequireComponent rc in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null && !rc.m_Type0.IsAbstract) AddComponent(rc.m_Type0);
			c.m_gameObject = this;
			m_components.Add(c);
			if (fill) SceneFiller.Fill(c);
			if (activeInHierarchy) EngineLoop.Activate(c);
		}

		public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray(); }

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var child in m_transform.m_children.ToArray())
				foreach (var g in child.gameObject.SelfAndDescendants(includeInactive))
					yield return g;
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			return SelfAndDescendants(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		}
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }

		internal IEnumerable<GameObject> SelfAndAncestors()
		{
			for (var t = m_transform; t != null; t = t.parent) yield return t.gameObject;
		}
		public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
		public T GetComponentInParent<T>(bool includeInactive)
		{
			return SelfAndAncestors().Where(g => includeInactive || g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			return SelfAndAncestors().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed)
					any |= EngineLoop.InvokeWithArg(c, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.Trim('/').Split('/');
				foreach (var root in EngineLoop.Roots().Where(r => r.activeInHierarchy && r.name == parts[0]))
				{
					var t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return EngineLoop.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
	}
}
