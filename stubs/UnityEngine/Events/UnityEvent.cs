// Stands in for UnityEngine.Events: UnityAction delegates and UnityEvent with run-time listeners (persistent,
// inspector-wired listeners are not kept: a scene's wiring is what the host's `call` command stands for).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal List<Delegate> m_listeners = new List<Delegate>();
		protected void Add(Delegate d) { if (d != null) (m_listeners ??= new List<Delegate>()).Add(d); }
		protected void Remove(Delegate d) { m_listeners?.Remove(d); }
		protected Delegate[] Snapshot() { return m_listeners == null ? new Delegate[0] : m_listeners.ToArray(); }
		public int ListenerCount => m_listeners == null ? 0 : m_listeners.Count;
		public void RemoveAllListeners() { m_listeners?.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
	}
}
