/*
 * Keeps one stack of inactive copies per key: RetrieveFromPool pops the key's stack or copies the
 * base object registered by SetBaseObject, and ReturnToPool deactivates an object and pushes it
 * onto its key's stack. Activation goes through the single-type pooler's SetActive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.ToolBox.Utilities
{
	/// <summary>
	/// Pools of copies, one per key, each of the base object set for its key.
	/// </summary>
	public static class UnityObjectPooler<T, TKey> where T : Object
	{
		private static readonly Dictionary<TKey, T> s_baseObjects = new Dictionary<TKey, T>();
		private static readonly Dictionary<TKey, Stack<T>> s_pools = new Dictionary<TKey, Stack<T>>();

		public static void SetBaseObject(TKey a_key, T a_prefab)
		{
			s_baseObjects[a_key] = a_prefab;
		}

		public static T GetBaseObject(TKey a_key)
		{
			T l_prefab;
			s_baseObjects.TryGetValue(a_key, out l_prefab);
			return l_prefab;
		}

		public static T RetrieveFromPool(TKey a_key)
		{
			T l_object = null;
			Stack<T> l_pool;
			if (s_pools.TryGetValue(a_key, out l_pool))
			{
				// Pops past entries that compare equal to null, such as destroyed objects, so only
				// a live object is reused.
				while (l_object == null && l_pool.Count > 0)
				{
					l_object = l_pool.Pop();
				}
			}
			if (l_object == null)
			{
				l_object = Object.Instantiate(GetBaseObject(a_key));
			}
			UnityObjectPooler<T>.SetActive(l_object, true);
			return l_object;
		}

		public static void ReturnToPool(TKey a_key, T a_object)
		{
			Stack<T> l_pool;
			// A key's stack is made on its first return, so retrieving under a new key always
			// makes a copy.
			if (!s_pools.TryGetValue(a_key, out l_pool))
			{
				l_pool = new Stack<T>();
				s_pools[a_key] = l_pool;
			}
			UnityObjectPooler<T>.SetActive(a_object, false);
			l_pool.Push(a_object);
		}
	}
}
