// Stands in for the ParticlePlayground particle components the game names (PlaygroundParticlesC with its
// renderer, PlaygroundFollower, PlaygroundEventParticle). No particles are simulated.
using UnityEngine;

namespace ParticlePlayground
{
	public class PlaygroundParticlesC : MonoBehaviour
	{
		public ParticleSystemRenderer particleSystemRenderer;
		private void Awake() { if (particleSystemRenderer == null) particleSystemRenderer = GetComponent<ParticleSystemRenderer>() ?? gameObject.AddComponent<ParticleSystemRenderer>(); }
	}
	public class PlaygroundFollower { }
	public class PlaygroundEventParticle { }
}
