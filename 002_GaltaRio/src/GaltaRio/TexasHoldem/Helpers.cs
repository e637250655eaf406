/*
 * Decides whether to show the rate-us prompt, and shows it if so. It returns false if the account
 * has already rated, if a stored vault value doesn't parse, or if the cooldown hasn't passed.
 * Otherwise it opens an OK/Cancel box and returns true. The player's answer comes back through a
 * callback that saves the attempt count. Once that count reaches the maximum, the next call starts
 * a new wait of kDurationGlobal seconds.
 */
using UnityEngine;
using GaltaRio.TexasHoldem.UI;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Framework;
using System.Collections.Generic;
using System;

namespace GaltaRio.TexasHoldem
{
    public static class Helpers
    {
        private static readonly string kKeyLastShown = "rateUsLastShown";
        private static readonly string kKeyTimesShown = "rateUsTimesShown";
        private static readonly int kMaxTimesToShowPerDuration = 3;

		private static readonly int kDurationGlobal = GaltaRio.ToolBox.Misc.kSecondsADay;

        public static bool showRatingQuery()
        {
			THGame game = THGame.Instance;

            if (SingletonBehaviour<AccountManager>.Instance.HasPlayerRated)
            {
                return false;
            }

            // Stays 0 when nothing is stored yet; a stored value that isn't an int stops the
            // prompt.
            int attemptsMade = 0;

            string allAttempts = Misc.getFromVault(kKeyTimesShown);
			if (!string.IsNullOrEmpty(allAttempts) && !int.TryParse(allAttempts, out attemptsMade))
            {
                return false;
            }

            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var now = DateTime.UtcNow;
            int secondsSinceEpoch = (int)(now - epoch).TotalSeconds;

            // Stays -1 when no time has been stored, so the elapsed time works out to now plus one
            // second and the cooldown check passes.
            int timeShown = -1;
            string allTimes = Misc.getFromVault(kKeyLastShown);
            if (!string.IsNullOrEmpty(allTimes))
            {
                if (!int.TryParse(allTimes, out timeShown))
                {
                    return false;
                }
            }

            // All attempts are used up. After three declines, for example, this call stamps now as
            // the last-shown time and zeroes the count, so no prompt appears for kDurationGlobal
            // seconds. This is the only place the last-shown time is written.
            if (attemptsMade == kMaxTimesToShowPerDuration)
            {
                Misc.setToVault(kKeyLastShown, secondsSinceEpoch.ToString());
                attemptsMade = 0;
                Misc.setToVault(kKeyTimesShown, attemptsMade.ToString());
                return false;
            }

            int attemptDurationSeconds = secondsSinceEpoch - timeShown;
            if (attemptDurationSeconds < kDurationGlobal)
            {
                return false;
            }

			// Runs when the player answers, after this method has returned, and updates the
			// captured attemptsMade. Accepting sets it to the maximum, so the next call starts a
			// fresh cooldown; declining adds one attempt.
			Action<bool> confirmState = delegate(bool a_Action)
			{
				if (a_Action)
				{
					MessageBox.ShowOK("rating_ttl_thanks", "rating_msg_thanks");
					AccountManager.Instance.updateUserData(new Dictionary<string, string> { { "hasRated", "1" } });
					attemptsMade = kMaxTimesToShowPerDuration;
					game.onClickRateUs();
				}
				else
				{
					attemptsMade++;
				}
				Misc.setToVault(kKeyTimesShown, attemptsMade.ToString());
			};

			if (THGame.GotInToTheGameCount == 1 && THGame.IsLoginNewlyCreated && THGame.NewUserRateUsCampaignEnabled)
			{
				MessageBox.ShowOKCancel("rating_ttl_android_first_login", "rating_msg_android_first_login", "rating_btn_rate", "rating_btn_later", confirmState);
			}
            else
            {
				MessageBox.ShowOKCancel("rating_ttl_android_regular_login", "rating_msg_android_regular_login", "rating_btn_rate", "rating_btn_later", confirmState);
			}
            return true;
        }
    }
}
