// Stands in for the PlayFab SDK's web-request pump: answers to client calls wait here and are handed out on the main
// thread by a hidden GameObject's Update, one frame after the call, as a web reply would arrive. RunPending may also be
// called directly (by a loop that has no engine objects).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlayFab
{
	public static class PendingCalls
	{
		private static readonly Queue<Action> s_queue = new Queue<Action>();
		private static Runner s_runner;

		public static int Count
		{
			get { lock (s_queue) return s_queue.Count; }
		}

		public static void Enqueue(Action a_call)
		{
			lock (s_queue)
				s_queue.Enqueue(a_call);
			if (s_runner == null || s_runner.gameObject == null)
			{
				GameObject runner = new GameObject("PlayFabPendingCalls");
				UnityEngine.Object.DontDestroyOnLoad(runner);
				s_runner = runner.AddComponent<Runner>();
			}
		}

		/// <summary>Answers the calls made before this one started; calls made by the callbacks wait for the next run.</summary>
		public static int RunPending()
		{
			int count = Count;
			for (int i = 0; i < count; i++)
			{
				Action call;
				lock (s_queue)
					call = s_queue.Dequeue();
				call();
			}
			return count;
		}

		/// <summary>Drops unanswered calls (a test starting over).</summary>
		public static void Clear()
		{
			lock (s_queue)
				s_queue.Clear();
		}

		public class Runner : MonoBehaviour
		{
			private void Update()
			{
				RunPending();
			}
		}
	}
}
