/*
 * Serializable localization entry that pairs a group and a key with a Sprite.
 */
using UnityEngine;

namespace GaltaRio.TexasHoldem.Localization
{
    [System.Serializable]
    public class SpriteData : LocalizableData<Sprite> { }
}
