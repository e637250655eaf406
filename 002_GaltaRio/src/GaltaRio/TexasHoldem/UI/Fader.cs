/*
 * A serializable fade timer that moves ElapsedFraction between 0 (faded out) and 1 (faded in) at
 * 1/Duration per second while FadeDirection is set. The owner must call Update with the frame
 * delta itself. Each step reports the fraction through OnFaderUpdate, and reaching either end
 * clears the direction and raises OnComplete with the direction that finished.
 */
using System;
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI
{
	[Serializable]
	public class Fader
	{
		[SerializeField]
		private float m_duration = 1;

		/// <summary>
		/// Jumps straight to the end for a_direction and fires both callbacks as if a fade had
		/// finished; any other value leaves the fraction as it is but still fires them.
		/// </summary>
		public void SnapTo(Direction a_direction)
		{
			switch(a_direction)
			{
			case Direction.FadingIn:
				this.ElapsedFraction = 1;
				break;
			case Direction.FadingOut:
				this.ElapsedFraction = 0;
				break;
			}

			if(this.OnFaderUpdate != null)
				this.OnFaderUpdate(this.ElapsedFraction);

			if(this.OnComplete != null)
				this.OnComplete(a_direction);

			this.FadeDirection = Direction.None;
		}

		public Direction CurrentState
		{
			get
			{
				// Exact comparisons hold because Update clamps to exactly 0 or 1.
				if(this.ElapsedFraction == 1)
					return Direction.FadingIn;

				if(this.ElapsedFraction == 0)
					return Direction.FadingOut;

				return Direction.None;
			}
		}

		public Action<float> OnFaderUpdate;
		public Action<Direction> OnComplete;

		public float Duration
		{
			get { return m_duration; }
			set { m_duration = value; }
		}

		public float ElapsedFraction
		{
			get
			{
				return m_fElapsedFraction;
			}
			private set
			{
				m_fElapsedFraction = value;
			}
		}

		private float m_fElapsedFraction;

		public Direction FadeDirection
		{
			get
			{
				return this.a_eDirection;
			}
			set
			{
				this.a_eDirection = value;
			}
		}

		private Direction a_eDirection;

		public void Update(float a_fDeltatTime)
		{
			if(FadeDirection == Direction.None)
				return;

			// Example: with Duration 0.5 and a delta of 0.1, each call adds 0.2 while fading in,
			// so five calls take the fraction from 0 to 1.
			float fraction = a_fDeltatTime / Duration;
			float elapsedFractionTemp = ElapsedFraction + (FadeDirection == Direction.FadingIn ? fraction : -fraction);
			ElapsedFraction = Mathf.Clamp(elapsedFractionTemp, 0.0f, 1.0f);

			bool bFaderEnd = (ElapsedFraction == 1.0f || ElapsedFraction == 0.0f);
			if(OnFaderUpdate != null)
				OnFaderUpdate(ElapsedFraction);
			if(bFaderEnd) {
				Direction direction = this.FadeDirection;
				FadeDirection = Direction.None;
				if(OnComplete != null)
					OnComplete(direction);
			}
		}

		/// <summary>
		/// Stopped and None share the value 0 and so compare equal; Update's None check also halts
		/// on Stopped.
		/// </summary>
		public enum Direction { Stopped = 0, FadingIn = 1, FadingOut = -1, None = 0 }
	}
}
