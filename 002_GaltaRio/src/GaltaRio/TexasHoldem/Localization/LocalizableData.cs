/*
 * Generic serializable record holding a group, a key and a payload of type T.
 */
using System;
using UnityEngine.Events;

namespace GaltaRio.TexasHoldem.Localization
{
    [System.Serializable]
    public class LocalizableData<T>
    {
        public string group;
        public string key;
        public T data;
    }
}
