using UnityEngine;

namespace GaltaRio.TexasHoldem.VFX
{
	/// <summary>
	/// Tints particle systems between a start and an end colour; Lerp(0) gives the start colour,
	/// Lerp(1) the end colour.
	/// </summary>
	public class ParticleColorLerper : MonoBehaviour
	{
		[SerializeField]
		private Color m_startColor = Color.white;
		[SerializeField]
		private Color m_endColor = Color.red;
		[SerializeField]
		private ParticleSystem[] m_particleSystems;

		public void Lerp(float a_fT)
		{
			Color l_color = Color.Lerp(m_startColor, m_endColor, a_fT);
			if (m_particleSystems == null || m_particleSystems.Length == 0)
			{
				m_particleSystems = GetComponentsInChildren<ParticleSystem>(true);
			}
			foreach (ParticleSystem l_particles in m_particleSystems)
			{
				if (l_particles != null)
				{
					l_particles.startColor = l_color;
				}
			}
		}
	}
}
