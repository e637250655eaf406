/*
 * Serializable wrapper around an array of per-language chat presets; the property returns and
 * replaces the array reference itself, with no copying or checks.
 */
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
    public class ChatData
    {
        //--------------------Private Variables-----------------------
        [SerializeField]
        private ChatPresets[] chatPresetsArray;
        //------------------------------------------------------------


        //---------------------Getters/Setters------------------------
        public ChatPresets[] ChatPresetArray
        {
            get
            {
                return chatPresetsArray;
            }

            set
            {
                chatPresetsArray = value;
            }
        }
        //------------------------------------------------------------

    }//ChatData
}//GaltaRio.TexasHoldem
