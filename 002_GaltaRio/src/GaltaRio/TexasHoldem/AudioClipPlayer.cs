using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
	/// <summary>
	/// Class which plays AudioClips registered in the inspector - uses a multiple AudioSource pool
	/// so that mulitple AudioClips can be played simultaneously
	/// </summary>
    public class AudioClipPlayer : MonoBehaviour
    {
        //-----------------------Private Variables-----------------------
        [SerializeField]
        [Tooltip("List of AudioClips which are available for playback")]
        private AudioClip[] m_AudioClipList;

        [SerializeField]
        [Tooltip("Size of the AudioSource pool which will be created on instantiation - default is 16")]
        private uint m_poolSize = 16;

        private List<AudioSource> _audioSourcePool = new List<AudioSource>();
		//---------------------------------------------------------------


        //-----------------------Getters & Setters-----------------------
        internal AudioClip[] AudioClipList
        {
            get { return m_AudioClipList; }
        }
        //---------------------------------------------------------------


        //-------------------------API Functions-------------------------
        private void Awake()
        {
			//-- Create the AudioSource pool
            for(int nIndex=0; nIndex<m_poolSize; nIndex++)
            {
                // AddComponent runs once per pool slot, so this GameObject ends up carrying
                // m_poolSize AudioSource components; a pool size of zero leaves Play with nothing
                // to play on.
                AudioSource source = gameObject.AddComponent<AudioSource>();                
                if(source != null)
                {
                    //-- Add this to the pool
                    _audioSourcePool.Add(source);
                }
            }
        }

        public void Play(AudioClip a_AudioClip)
        {
            AudioSource sourceToUseToPlay = null;

			//-- Find an unused AudioSource from the pool that is not playing any other AudioClip
			foreach (var source in _audioSourcePool)
            {
                // The first idle source wins; when every source is busy the clip is silently
                // dropped rather than cutting off a sound already playing.
                if(!source.isPlaying)
                {
					//-- We got an un-used AudioSource to use
					sourceToUseToPlay = source;
                    break;
                }
            }

            if (sourceToUseToPlay != null)
			{
				//-- We found an unused & available AudioSource - play the AudioClip on it
				sourceToUseToPlay.clip = a_AudioClip;
				sourceToUseToPlay.Play();
			}
		}

        /// <summary>
        /// Names match case-insensitively and the first match in inspector order wins, so duplicate
        /// names shadow later clips. Returns true once a clip is found, even if the pool had no
        /// free source.
        /// </summary>
        public bool Play(string a_strAudioClipName)
        {
            if(AudioClipList != null)
            {
                foreach (var audioClip in AudioClipList)
                {
                    if (audioClip != null && string.Equals(audioClip.name, a_strAudioClipName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        Play(audioClip);
                        return true;
                    }
                }
            }

            return false;
        }
        //---------------------------------------------------------------
    }
}
