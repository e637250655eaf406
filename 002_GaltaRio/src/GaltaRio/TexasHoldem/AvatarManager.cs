/*
 * Downloads a JSON map of guest avatar names to relative paths, stores each pair in the string
 * ContentManager and records the names, then turns names or URLs into sprites on request. A lookup
 * first resolves a guest name into a full URL by prefixing the current profile's base URL; any
 * other id is used as a URL as given. Sprites are cached in the Sprite ContentManager keyed by
 * URL, so a repeat request is answered at once and only the first one downloads a texture.
 */
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Services;
using GaltaRio.ToolBox.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
    public static class AvatarManager
    {
        //-----------------------Private member variables-----------------------
        private const string EntityID = "content/avatarlist/";
        //---------------------------------------------------------------------

        //-----------------------Other member variables-----------------------
		public static bool IsAvatarListFetched { get; private set; }
		/// <summary>
		/// Null until a fetch returns a JSON object; each successful fetch replaces it with a new
		/// list.
		/// </summary>
		public static List<string> GuestAvatarNames { get; private set; }
        //---------------------------------------------------------------------

        //-------------------------------API Functions-------------------------------
        public static void FetchAvatarList(string a_strBaseURL)
        {
			IsAvatarListFetched = false;
            // Plain concatenation: the base URL must end with its own separator for the entity
            // path to join correctly.
            DownloadManager.DownloadText(new Uri(a_strBaseURL+AvatarManager.EntityID), OnAvatarsFetched, null, DownloadManager.CachingFlag.Disk);
        }

		public static string GetGuestAvatarURLFor(string a_avatarName)
		{ 
			string avatarValidURL = global::ContentManager<string, string>.Get(a_avatarName);
			if (string.IsNullOrEmpty(avatarValidURL) == false)
			{
				// The relative path is looked up a second time here and appended to the current
				// profile's base URL.
				avatarValidURL = global::GameProfileHandler.CurrentGameProfile.BaseURL + global::ContentManager<string, string>.Get(a_avatarName);
			}
			else
			{
				return null;
			}

			return avatarValidURL;
		}

		public static void RetrieveGuestAvatar(string a_avatarName, System.Action<Sprite> a_onAvatarRetrieved) 
		{ 
			var spriteData = default(Sprite);
			string avatarValidURL = GetGuestAvatarURLFor(a_avatarName);
			if (string.IsNullOrEmpty(avatarValidURL) == false)
			{
				RetrieveAvatar(avatarValidURL, a_onAvatarRetrieved, false, DownloadManager.CachingFlag.Both);
			}			
			else
            {
				// Unknown names still complete the request, with a null sprite.
				a_onAvatarRetrieved (spriteData);
            }
		}

		private static void RetrieveAvatar(string a_avatarValidURL, System.Action<Sprite> a_onAvatarRetrieved, bool a_bApplyMask = false, DownloadManager.CachingFlag a_cacheFlag = DownloadManager.CachingFlag.Both) 
		{ 
			var spriteRetrieved = global::ContentManager<string, Sprite>.Get(a_avatarValidURL);
			if (spriteRetrieved == null)
			{
				DownloadManager.DownloadTexture(new Uri(a_avatarValidURL), 
					delegate(Texture2D a_texture)
					{
                    
						if (a_texture != null)
						{
							// The mask is applied only when requested; a null texture skips
							// caching, so the next request for that URL downloads again.
							spriteRetrieved = a_bApplyMask ? applyMask(a_texture).createSprite() : a_texture.createSprite();
							global::ContentManager<string, Sprite>.Set(a_avatarValidURL, spriteRetrieved);
						}

						// Runs after both success and failure, passing null when no texture could
						// be loaded.
						a_onAvatarRetrieved(spriteRetrieved);
					}
					, a_cacheFlag
				);
			}
			else
			{
				a_onAvatarRetrieved(spriteRetrieved);
			}
		}

        //----------------------------------------
        private static void OnAvatarsFetched(string a_strData)
        {
            if (string.IsNullOrEmpty(a_strData))
            {
                Debug.LogError("Could not Retrieve the Avatar Data...!!!");
				// The flag is set on failure too, so it marks that the attempt finished, not that
				// any names exist.
				IsAvatarListFetched = true;
                return;
            }

            var deserializedData = GaltaRio.ToolBox.Utilities.Json.Deserialize(a_strData) as IDictionary<string, object>;
			// Data that is not a JSON object leaves the flag false and the name list untouched.
			if (deserializedData != null)
            {
				GuestAvatarNames = new List<string>();
                foreach(var kvp in deserializedData)
                {
					global::ContentManager<string, string>.Set(kvp.Key, kvp.Value.ToString());
					GuestAvatarNames.Add (kvp.Key);
                }

				IsAvatarListFetched = true;
            }
        }

		private static Texture2D applyMask(Texture2D a_Texture)
		{
			return GaltaRio.ToolBox.Graphics.applyMask(a_Texture, ToolBox.Graphics.MaskType.Circular);
		}

		public static void getAvatar(string a_strAvatarID, System.Object a_Object, System.Action<Sprite, System.Object> OnAvatarRetrieved, DownloadManager.CachingFlag a_cacheFlag = DownloadManager.CachingFlag.Both)
		{
			if (String.IsNullOrEmpty(a_strAvatarID))
			{
				// An empty id returns without ever calling the callback.
				return;
			}

			// Non-guest ids are used directly as the download URL; a guest name is swapped for its
			// full URL.
			string url = a_strAvatarID; 
			bool bApplyMask = false;

			string guestAvtarURL = GetGuestAvatarURLFor(a_strAvatarID);
			if(string.IsNullOrEmpty(guestAvtarURL) == false)
			{ 
				url = guestAvtarURL;
				bApplyMask = false;
			}

			RetrieveAvatar(url, 
				delegate(Sprite a_sprite)
				{
					OnAvatarRetrieved(a_sprite, a_Object);
				}, 
				bApplyMask, 
				a_cacheFlag
			);				
		}

		public static int getAvatarCount()
		{
			return global::ContentManager<string, Sprite>.Count;
		}
        //---------------------------------------------------------------------
    }    

} //GaltaRio.TexasHoldem
