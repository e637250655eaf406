using PlayFab.ClientModels;
using GaltaRio.ToolBox.Services;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI {
	// Caches player avatar URLs given a playfab ID to avoid redundant requests to the playfab server each time
	// they are required for the same player.
	public static class PlayfabAvatarCacher
	{
		static Dictionary<string, string> s_avatarCache = new Dictionary<string, string>();
		static List<string> s_lstUserData = new List<string> { "avatar" };
		public static string kUserIdBotPrefix = "POKER-BOT";
		public static bool isBot(string aUserID) {
			return aUserID.StartsWith(kUserIdBotPrefix);
        }
		public static void GetAvatarForPlayfabID(string a_playfabID, Action<string, string> a_callback)
		{
			string lAvatarURL;
			// Bots get a random stock avatar picked once and cached, so a bot keeps the same
			// picture for the whole session.
			if(isBot(a_playfabID) && !s_avatarCache.ContainsKey(a_playfabID)) {
				// Range(int, int) excludes the upper bound, so i is 1 to 14; "{0:00}" pads it, for
				// example 7 becomes "07".
				int i = UnityEngine.Random.Range(1, 15);
				string lbotAvatar = string.Format("https://cdn.example/content/poker/avatars/{0:00}.png", i);

				s_avatarCache[a_playfabID] = lbotAvatar;
			}
			// if we're tracking this PlaeyfabID
			if (s_avatarCache.TryGetValue(a_playfabID, out lAvatarURL)) {
				// return the cached URL
				a_callback.Invoke(a_playfabID, lAvatarURL);
			}
			else {
				// check the server otherwise
				// request the data
					PlayFabManager.GetUserCombinedInfoByPlayfabID(a_playfabID, (result, error) => {

						string lRetID = a_playfabID;
						// On failure or a missing "avatar" entry the callback still fires, with an
						// empty URL, and nothing is cached, so the next call asks the server
						// again.
						lAvatarURL = string.Empty;
						// was successful
						if (result != null)
						{
							UserDataRecord avatarData;
							if (result.Data.TryGetValue("avatar", out avatarData)) {
								s_avatarCache[result.PlayFabId] = avatarData.Value;
								// The returned ID comes from the server's result when an avatar is
								// found, otherwise it is the requested ID.
								lRetID = result.PlayFabId;
								lAvatarURL = avatarData.Value;
							}
						}
						a_callback.Invoke(lRetID, lAvatarURL);
					}, PlayFabManager.UserCombinedInfoFlags.UserData | PlayFabManager.UserCombinedInfoFlags.ReadOnlyUserData, s_lstUserData, s_lstUserData);
			}
		}

		public static void GetAvatarForPlayfabID(string a_playfabID, HoldemAvatarLabel a_HoldemAvatarLabel) {
			GetAvatarForPlayfabID(a_playfabID, (string a_ID, string a_URL) => {
				a_HoldemAvatarLabel.setAvatar(a_URL);

			});
		}
	}
}
