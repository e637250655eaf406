/*
 * Shows an offer with a chip reward and reports the player's answer. Show and Hide slide the panel
 * through the transitioner, and OnInteractedInternal slides it out before passing the choice to
 * OnInteracted.
 */
using GaltaRio.ToolBox.UI;
using GaltaRio.ToolBox;
using GaltaRio.TexasHoldem.Localization;
using System;
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI {
	public class SeeVideoScreen : UIElement {
		[SerializeField]
		UILabel m_RewardText;

		public Action<bool> OnInteracted { get; set; }

		public void setReward(long a_Chips) {
			// The chip count is formatted with DigitGroup3, prefixed with the localized "$" text,
			// and placed into the localized "v4vc_ads_msg" format string.
			m_RewardText.Text = string.Format(LocalizationBase<string, TextData>.Get("v4vc_ads_msg"), LocalizationBase<string, TextData>.Get("$") + a_Chips.ToString().DigitGroup3());
		}

		public void OnInteractedInternal(bool a_bWatchVideos) {

			Transitioner.SlideOut();
			if(OnInteracted != null) {
				OnInteracted(a_bWatchVideos);
			}
        }

		[SerializeField]
		private EntryExitEffectExecuterAuto m_transitioner;
		public EntryExitEffectExecuterAuto Transitioner {
			get {
				if ( m_transitioner == null )
					m_transitioner = GetComponentInChildren<EntryExitEffectExecuterAuto>( true );

				return m_transitioner;
			}
		}

		public override void Show ( ) {
			Transitioner.SlideIn();
		}

		public override void Hide ( ) {
			Transitioner.SlideOut( );
		}

		public void PlaySound(string a_soundKey) {
			SoundManager.Instance.Play(a_soundKey);
		}
	}
}
