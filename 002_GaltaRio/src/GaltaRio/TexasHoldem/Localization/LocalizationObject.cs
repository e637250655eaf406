/*
 * Abstract Unity component base whose subclasses report the key type and data type they use.
 */
namespace GaltaRio.TexasHoldem.Localization
{
    using System;
    using UnityEngine;

    public abstract class LocalizationObject : MonoBehaviour
    {
        public abstract Type KeyType();

        public abstract Type DataType();
    }

}
