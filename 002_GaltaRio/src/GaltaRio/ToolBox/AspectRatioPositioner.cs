#region Using Statements
using System;
using UnityEngine;

#endregion Using Statements

namespace GaltaRio.ToolBox			
{
	/// <summary>
	/// This class can be used for positioning objects depending on the camera aspect ratio.
	/// </summary>
	public class AspectRatioPositioner : MonoBehaviour
	{
		// Aspect ratio based scale / position entries.
		[SerializeField] 
		private ParticleScaleData AR1;
		[SerializeField] 
		private ParticleScaleData AR2;

		[Serializable]
		public class ParticleScaleData
		{
			public float m_aspectRatio = 1.0f;
			public Vector3 Position = Vector3.zero;
		}

		private void Reset()
		{
			AR1 = new ParticleScaleData();
			AR1.m_aspectRatio = 1.0f;
			AR1.Position = transform.position;
			
			AR2 = new ParticleScaleData();
			AR2.m_aspectRatio = 1.0f;
			AR2.Position = transform.position;
		}

		/// <summary>
		/// Fraction of the way the camera aspect lies from entry 1 to entry 2. For example, entries
		/// 1.5 and 2.0 with a camera aspect of 1.75 give 0.25 / 0.5 = 0.5. Aspects outside the
		/// entries give values below 0 or above 1.
		/// </summary>
		public float LerpFraction
		{
			get
			{
				// Mini and maxi are stored in the members.   
				float range = ScaleEntry2.m_aspectRatio - ScaleEntry1.m_aspectRatio;
				
				// The value (Lerp function Independant Variable)
				float value = Camera.main.aspect - ScaleEntry1.m_aspectRatio;
				
				// Calculate the Lerp fraction.
				return value / range;
			}
		}

		// Use this for initialization
		void Start()
		{
			// The position is applied once, at start, so later aspect changes are not followed.
			LerpBy(LerpFraction);
		}

		// Position change based on a normalized 'how far is the current aspect ration between entry1 and entry2' value.
		public void LerpBy(float a_fLerpFraction)
		{
			// Vector3.Lerp clamps the fraction to 0..1, so aspects beyond either entry keep that
			// entry's position.
			transform.localPosition = Vector3.Lerp(ScaleEntry1.Position, ScaleEntry2.Position, a_fLerpFraction);
		}

		public ParticleScaleData ScaleEntry1
		{
			get { return AR1; }
		}
		
		public ParticleScaleData ScaleEntry2
		{
			get { return AR2; }
		}

		/// <summary>
		/// Stores the current local position as entry 1's position for the given aspect, so place
		/// the object first and then call this.
		/// </summary>
		public void SetAR1(float a_fAspectRatio)
		{
			ParticleScaleData entry = ScaleEntry1;
			entry.m_aspectRatio = a_fAspectRatio;
			entry.Position = transform.localPosition;
		}

		public void SetAR2(float a_fAspectRatio)
		{
			ParticleScaleData entry = ScaleEntry2;
			entry.m_aspectRatio = a_fAspectRatio;
			entry.Position = transform.localPosition;
		}
	}
}
