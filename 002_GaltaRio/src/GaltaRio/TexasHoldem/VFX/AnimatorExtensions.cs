using UnityEngine;

namespace GaltaRio.TexasHoldem.VFX
{
	/// <summary>
	/// Extensions on Animator.
	/// </summary>
	public static class AnimatorExtensions
	{
		/// <summary>
		/// Holds the current state at a normalized time (0 start, 1 end): the animator is paused
		/// there, so a timer can scrub an animation.
		/// </summary>
		public static void SetTime(this Animator a_animator, float a_fNormalizedTime)
		{
			if (a_animator == null)
			{
				return;
			}
			a_animator.speed = 0f;
			a_animator.Play(0, 0, a_fNormalizedTime);
		}
	}
}
