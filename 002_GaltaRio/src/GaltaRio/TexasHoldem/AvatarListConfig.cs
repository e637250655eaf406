/*
 * Serializable holder for the avatar URL array that arrives inside the game config;
 * GameConfigLoader copies this object into its static AvatarListConfig property.
 */
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
    [System.Serializable]
    public class AvatarListConfig
    {
        //----------------------------Private Variables-------------------------
        [SerializeField]
        [Tooltip ("Avatar list URL used in the game")]
        string[] m_AvatarURLList;
        //----------------------------------------------------------------------


        //----------------------------Getters & Setters-------------------------
        internal string[] AvatarURLList
        {
            get
            {
                // Returns the serialized array itself, so changes to its elements are seen by
                // every reader.
                return m_AvatarURLList;
            }

            set
            {
                m_AvatarURLList = value;
            }
        }
        //----------------------------------------------------------------------
    }
} //GaltaRio.TexasHoldem
