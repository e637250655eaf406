/*
 * Serializable pair of a language name and its list of preset chat lines, stored as elements of
 * ChatData's array.
 */
using System;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
    [Serializable]
    public class ChatPresets
	{
		//--------------------Private variables------------------------
        [SerializeField]
        private string languageName = String.Empty;
        /// <summary>
        /// Has no initializer, unlike languageName; the array is whatever serialization or the
        /// setter supplies.
        /// </summary>
        [SerializeField]
        private string[] chatTexts;
        //-------------------------------------------------------------


        //--------------------Getters/Setters--------------------------
        public string LanguageName
        {
            get
            {
                // Starts as an empty string, and becomes null only if the setter assigns null.
                return languageName;
            }

            set
            {
                languageName = value;
            }
        }

        public string[] ChatTexts
        {
            get
            {
                return chatTexts;
            }

            set
            {
                chatTexts = value;
            }
        }
        //-------------------------------------------------------------

	}//ChatPresets
}// GaltaRio.TexasHoldem
