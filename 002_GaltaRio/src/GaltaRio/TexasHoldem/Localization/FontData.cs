/*
 * Serializable localization entry that pairs a group and a key with a Font.
 */
using UnityEngine;

namespace GaltaRio.TexasHoldem.Localization
{
    [System.Serializable]
    public class FontData : LocalizableData<Font> { }
}
