/*
 * Serializable localization entry that pairs a group and a key with a string.
 */
using System;
using UnityEngine;

namespace GaltaRio.TexasHoldem.Localization
{
    [System.Serializable]
    public class TextData : LocalizableData<string> { }
}
