// Stands in for what a saved scene/prefab gives a script, and for the engine's object copy:
// SceneFiller - when a component is added, each serialized field (public, or [SerializeField]) of the game's own
//   classes that is null gets what a saved scene gives: "" for strings, empty arrays and lists, a new instance for a
//   [Serializable] plain class (filled the same way), a new child GameObject named after the field holding the
//   component for a concrete Component type, unless the own GameObject (for the game's own classes: or a parent) holds one
//   (a child GameObject for a GameObject field), a blank placeholder for
//   art/sound assets (Sprite, Texture, AudioClip, Font, Material); fields typed Object, abstract types, other
//   ScriptableObjects and interfaces stay null. Nesting of created children is bounded (MaxDepth).
// Cloner - Instantiate: a deep copy of a GameObject tree; serialized fields are copied (plain [Serializable]
//   classes, arrays and lists by value), references to objects inside the copied tree point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serialized
	{
		private static readonly Dictionary<Type, FieldInfo[]> s_cache = new Dictionary<Type, FieldInfo[]>();
		public static bool IsEngineType(Type t)
		{
			var ns = t.Namespace ?? string.Empty;
			return ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns == "TMPro" || ns.StartsWith("DG.Tweening");
		}
		public static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic ? !f.Name.Contains("<") : f.IsDefined(typeof(SerializeField), true);
		}
		/// <summary>Serialized fields of the type and its bases (most derived first).</summary>
		public static FieldInfo[] Fields(Type type)
		{
			if (s_cache.TryGetValue(type, out var fields)) return fields;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(IsSerializedField));
			return s_cache[type] = list.ToArray();
		}
		public static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition && t != typeof(string)
				&& !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>));
		}
		public static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
	}

	internal static class SceneFiller
	{
		public const int MaxDepth = 3;
		private static int s_depth;
		private static readonly Type[] s_placeholders = { typeof(Sprite), typeof(Texture2D), typeof(Texture), typeof(AudioClip), typeof(Font), typeof(Material) };

		public static void Fill(Component c)
		{
			if (Serialized.IsEngineType(c.GetType())) return;
			s_depth++;
			try { FillFields(c, c, 0); }
			finally { s_depth--; }
		}

		private static void FillFields(object target, Component owner, int plainDepth)
		{
			foreach (var f in Serialized.Fields(target.GetType()))
			{
				if (Serialized.IsEngineType(f.DeclaringType) || f.GetValue(target) != null) continue;
				var value = Make(f.FieldType, f.Name, owner, plainDepth);
				if (value != null) f.SetValue(target, value);
			}
		}

		private static object Make(Type t, string fieldName, Component owner, int plainDepth)
		{
			if (t == typeof(string)) return string.Empty;
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (Serialized.IsList(t)) return Activator.CreateInstance(t);
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (owner == null || s_depth > MaxDepth || t.IsAbstract || t.IsGenericTypeDefinition) return null;
				if (s_placeholders.Contains(t)) { var asset = (Object)Activator.CreateInstance(t, true); asset.name = fieldName; return asset; }
				if (t == typeof(GameObject)) return NewChild(owner, fieldName);
				if (typeof(Component).IsAssignableFrom(t))
				{
					var own = owner.gameObject.GetComponents<Component>().FirstOrDefault(x => t.IsInstanceOfType(x) && x != owner);
					for (var p = owner.transform.parent; own == null && p != null && !Serialized.IsEngineType(t); p = p.parent) own = p.gameObject.GetComponent(t);
					if (own != null) return own;
					var child = NewChild(owner, fieldName);
					return t == typeof(Transform) || t == typeof(RectTransform) ? child.transform : child.AddComponent(t);
				}
				return null;
			}
			if (Serialized.IsPlainSerializable(t) && plainDepth < 7 && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				var o = Activator.CreateInstance(t, true);
				FillFields(o, owner, plainDepth + 1);
				return o;
			}
			return null;
		}

		private static GameObject NewChild(Component owner, string fieldName)
		{
			var name = fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName;
			var child = new GameObject(name);
			child.transform.SetParent(owner.transform, false);
			return child;
		}
	}

	internal static class Cloner
	{
		public static Object Instantiate(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return CloneTree(go, parent, out _);
			if (original is Component c)
			{
				CloneTree(c.gameObject, parent, out var map);
				return (Object)map[c];
			}
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0, true);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		private static GameObject CloneTree(GameObject root, Transform parent, out Dictionary<object, object> map)
		{
			map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var clones = new List<GameObject>();
			var rootClone = CloneNode(root, null, map, pairs, clones);
			rootClone.name = root.name + "(Clone)";
			foreach (var kv in pairs) CopyFields(kv.Key, kv.Value, map, 0, true);
			rootClone.transform.m_parent = parent;
			if (parent != null) parent.m_children.Add(rootClone.transform);
			rootClone.transform.localPosition = root.transform.localPosition;
			foreach (var g in clones)
			{
				g.m_isAsset = false;
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.m_components.ToArray()) EngineLoop.Activate(c);
			}
			return rootClone;
		}

		private static GameObject CloneNode(GameObject g, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> clones)
		{
			var clone = new GameObject(g.name);
			clone.m_isAsset = true; // no messages until the whole tree is built
			clone.m_activeSelf = g.m_activeSelf;
			clones.Add(clone);
			map[g] = clone;
			map[g.transform] = clone.transform;
			pairs.Add(new KeyValuePair<Component, Component>(g.transform, clone.transform));
			if (parent != null) { clone.transform.m_parent = parent; parent.m_children.Add(clone.transform); }
			foreach (var c in g.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.m_gameObject = clone;
				clone.m_components.Add(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (var child in g.transform.m_children) CloneNode(child.gameObject, clone.transform, map, pairs, clones);
			return clone;
		}

		private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth, bool top)
		{
			foreach (var f in Serialized.Fields(from.GetType()))
			{
				if (top && f.DeclaringType == typeof(Object)) continue;
				if (TryCopy(f.GetValue(from), f.FieldType, map, depth, out var v)) f.SetValue(to, v);
			}
		}

		private static bool TryCopy(object v, Type declared, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null) return true;
			if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
			var t = v.GetType();
			if (t.IsValueType || t == typeof(string)) return true;
			if (depth > 10) { result = null; return true; }
			if (t.IsArray)
			{
				var src = (Array)v;
				var arr = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) { TryCopy(src.GetValue(i), t.GetElementType(), map, depth + 1, out var e); arr.SetValue(e, i); }
				result = arr;
				return true;
			}
			if (Serialized.IsList(t))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)v) { TryCopy(item, t.GetGenericArguments()[0], map, depth + 1, out var e); list.Add(e); }
				result = list;
				return true;
			}
			if (Serialized.IsPlainSerializable(t))
			{
				object copy;
				try { copy = Activator.CreateInstance(t, true); }
				catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(t); }
				CopyFields(v, copy, map, depth + 1, false);
				result = copy;
				return true;
			}
			return false;
		}
	}
}
