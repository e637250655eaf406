// Stands in for the BestHTTP client's update script: a script on its own GameObject that, once a frame, hands finished
// requests to their callbacks on the game thread. It first waits a little (at most 2 s) for requests still under way,
// so a request to the in-process servers is answered within a frame, as downloads are in the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public class HTTPUpdateDelegator : MonoBehaviour
	{
		private static HTTPUpdateDelegator s_instance;
		private static readonly List<KeyValuePair<Task, Action>> s_pending = new List<KeyValuePair<Task, Action>>();

		internal static void RunWhenDone(Task a_task, Action a_action)
		{
			lock (s_pending) s_pending.Add(new KeyValuePair<Task, Action>(a_task, a_action));
			if (s_instance == null || s_instance.gameObject == null)
			{
				var go = new GameObject("HTTP Update Delegator");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<HTTPUpdateDelegator>();
			}
		}

		void Update()
		{
			KeyValuePair<Task, Action>[] pending;
			lock (s_pending) pending = s_pending.ToArray();
			Task.WaitAll(pending.Select(p => p.Key).Where(t => !t.IsCompleted).ToArray(), 2000);
			foreach (var entry in pending.Where(p => p.Key.IsCompleted))
			{
				lock (s_pending) s_pending.Remove(entry);
				entry.Value();
			}
		}
	}
}
