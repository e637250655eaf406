// Stands in for the engine's built-in components the game touches (Animator, AudioSource, AudioListener, Camera,
// Canvas, CanvasGroup, Collider2D, Renderer and kin, ParticleSystem). They keep the state scripts set; nothing
// is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> m_triggers = new Dictionary<string, bool>();
		public float speed { get; set; } = 1f;
		public string CurrentState { get; private set; }
		public void Play(string stateName) { CurrentState = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; this.normalizedTime = normalizedTime; }
		/// <summary>A state hash of 0 keeps the current state and moves its time.</summary>
		public void Play(int stateNameHash, int layer, float normalizedTime) { if (stateNameHash != 0) CurrentState = stateNameHash.ToString(); this.normalizedTime = normalizedTime; }
		public float normalizedTime { get; private set; }
		public void Rebind() { m_triggers.Clear(); }
		public void SetTrigger(string name) { m_triggers[name] = true; }
		public void ResetTrigger(string name) { m_triggers.Remove(name); }
		public void SetBool(string name, bool value) { m_triggers[name] = value; }
		public bool GetBool(string name) { return m_triggers.TryGetValue(name, out var v) && v; }
		public void SetFloat(string name, float value) { }
		public void SetInteger(string name, int value) { }
		public void Update(float deltaTime) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip) { }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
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
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public Color backgroundColor { get; set; }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
	}

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public RenderMode renderMode { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool overrideSorting { get; set; }
		public float scaleFactor { get; set; } = 1f;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class Collider2D : Behaviour { public bool isTrigger { get; set; } }
	public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}
	public class TrailRenderer : Renderer { public float time { get; set; } = 5f; }
	public class ParticleSystemRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
		public void Emit(int count) { }
	}
}
