using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.ToolBox.Utilities
{
	/// <summary>
	/// A pool of copies of one base object: a retrieved object is a returned one or a new copy,
	/// made active; a returned object is made inactive until retrieved again.
	/// </summary>
	public static class UnityObjectPooler<T> where T : Object
	{
		private static readonly Stack<T> s_pool = new Stack<T>();

		public static T BaseObject { get; set; }

		public static T RetrieveFromPool()
		{
			T l_object = null;
			while (l_object == null && s_pool.Count > 0)
			{
				l_object = s_pool.Pop();
			}
			if (l_object == null)
			{
				l_object = Object.Instantiate(BaseObject);
			}
			SetActive(l_object, true);
			return l_object;
		}

		public static void ReturnToPool(T a_object)
		{
			SetActive(a_object, false);
			s_pool.Push(a_object);
		}

		internal static void SetActive(Object a_object, bool a_bActive)
		{
			GameObject l_gameObject = a_object as GameObject;
			if (l_gameObject == null && a_object is Component)
			{
				l_gameObject = ((Component)a_object).gameObject;
			}
			if (l_gameObject != null)
			{
				l_gameObject.SetActive(a_bActive);
			}
		}
	}
}
