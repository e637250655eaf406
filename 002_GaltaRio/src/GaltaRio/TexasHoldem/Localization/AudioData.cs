/*
 * Serializable localization entry that pairs a group and a key with an AudioClip.
 */
using UnityEngine;

namespace GaltaRio.TexasHoldem.Localization
{
    [System.Serializable]
    public class AudioData : LocalizableData<AudioClip> { }
}
