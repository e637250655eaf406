using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.ToolBox
{
	/// <summary>
	/// Plays a named clip through one AudioSource. A clip is loaded from Resources/Sounds, or is a
	/// blank placeholder when there is none.
	/// </summary>
	public class SoundManager : Framework.SingletonBehaviour<SoundManager>
	{
		private AudioSource m_source;
		private readonly Dictionary<string, AudioClip> m_clips = new Dictionary<string, AudioClip>();

		/// <summary>
		/// With a_bOverlap false a clip that is still playing is not started again.
		/// </summary>
		public void Play(string a_soundKey, bool a_bOverlap = true)
		{
			if (m_source == null)
			{
				m_source = gameObject.AddComponent<AudioSource>();
			}
			AudioClip l_clip = GetClip(a_soundKey);
			if (a_bOverlap)
			{
				m_source.PlayOneShot(l_clip);
			}
			else if (!(m_source.isPlaying && m_source.clip == l_clip))
			{
				m_source.clip = l_clip;
				m_source.Play();
			}
		}

		private AudioClip GetClip(string a_soundKey)
		{
			AudioClip l_clip;
			if (!m_clips.TryGetValue(a_soundKey, out l_clip))
			{
				l_clip = Resources.Load<AudioClip>("Sounds/" + a_soundKey);
				if (l_clip == null)
				{
					l_clip = CreatePlaceholder(a_soundKey);
				}
				m_clips[a_soundKey] = l_clip;
			}
			return l_clip;
		}

		/// <summary>
		/// A blank clip named after the key.
		/// </summary>
		private static AudioClip CreatePlaceholder(string a_soundKey)
		{
			return AudioClip.Create(a_soundKey, 1, 1, 44100, false);
		}
	}
}
