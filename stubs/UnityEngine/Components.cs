// Stands in for the engine's built-in components the game touches (Animator, AudioSource, AudioListener, Camera,
// Canvas, Collider2D, Renderer and kin, ParticleSystem). They keep the state scripts set; nothing
// is drawn or heard.
using System;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;
		public void Play(string stateName) { }
		public void Play(int stateNameHash, int layer, float normalizedTime) { }
		public void Rebind() { }
		public void SetTrigger(string name) { }
		public void Update(float deltaTime) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class Camera : Behaviour
	{
		private static Camera s_main;
		/// <summary>The first camera in the scene; one is made when there is none.</summary>
		public static Camera main
		{
			get
			{
				if (s_main == null) s_main = FindObjectOfType<Camera>() ?? new GameObject("Main Camera").AddComponent<Camera>();
				return s_main;
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }

	public class Renderer : Component
	{
		public Material material { get; set; } = new Material();
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}
	public class TrailRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
	}
}
