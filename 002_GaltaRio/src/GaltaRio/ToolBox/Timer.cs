using System;
using System.Collections;
using UnityEngine;

namespace GaltaRio.ToolBox
{
	/// <summary>
	/// Runs a callback after a delay in the frame loop.
	/// </summary>
	public class Timer : Framework.SingletonBehaviour<Timer>
	{
		public static void AddTimerEntry(float a_fDelay, Action a_callback)
		{
			Instance.StartCoroutine(Instance.RunAfter(a_fDelay, a_callback));
		}

		private IEnumerator RunAfter(float a_fDelay, Action a_callback)
		{
			yield return new WaitForSeconds(a_fDelay);
			if (a_callback != null)
			{
				a_callback();
			}
		}
	}
}
