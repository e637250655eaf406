/*
 * Serializable localization entry that pairs a group and a key with a Texture.
 */
using UnityEngine;

namespace GaltaRio.TexasHoldem.Localization
{
    [System.Serializable]
    public class TextureData : LocalizableData<Texture> { }
}
