using UnityEngine;

namespace GaltaRio.ToolBox.Framework
{
	/// <summary>
	/// A behaviour with one instance: Instance finds it in the scene (subclasses included) or
	/// creates it on a new GameObject. Initialize runs once per instance.
	/// </summary>
	public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_instance;
		private bool m_bInitialized;

		public static T Instance
		{
			get
			{
				if (s_instance == null)
				{
					T l_instance = (T)FindObjectOfType(typeof(T));
					if (l_instance == null)
					{
						l_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
					if (s_instance == null)
					{
						s_instance = l_instance;
					}
					SingletonBehaviour<T> l_singleton = s_instance as SingletonBehaviour<T>;
					if (l_singleton != null)
					{
						l_singleton.InitializeOnce();
					}
				}
				return s_instance;
			}
		}

		protected void Awake()
		{
			if (s_instance == null)
			{
				s_instance = this as T;
			}
			if (s_instance == this)
			{
				InitializeOnce();
			}
		}

		protected void OnDestroy()
		{
			if (s_instance == this)
			{
				s_instance = null;
			}
		}

		private void InitializeOnce()
		{
			if (!m_bInitialized)
			{
				m_bInitialized = true;
				Initialize();
			}
		}

		protected virtual void Initialize()
		{
		}
	}
}
