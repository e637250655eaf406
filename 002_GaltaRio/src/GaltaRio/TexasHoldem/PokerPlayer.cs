/*
 * Links a networked player, found by UID through the shared static PhotonClient, to its on-screen
 * seat, and pushes that player's identity, chips and game state to it. PhotonClient and UIPlayer
 * must both be set before the update methods run. Each status setter compares against
 * LastActionPerformed, so a repeated state does not replay its action or animation.
 * ClearStatusString resets that marker so the next status is applied again.
 */
using System;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
	[Serializable]
	public class PokerPlayer
	{
		public PokerPlayer()
		{

		}

		/// <summary>
		/// Looked up again on every access with no caching, so each property read in the update
		/// methods repeats the lookup.
		/// </summary>
		public PokerParty.PhotonPlayer PhotonPlayer { get { return PhotonClient.getPlayerFromUID(PhotonPlayerUID); } }
		public string PhotonPlayerUID { get; set; }
		public UI.IUIPlayer UIPlayer { get; set; }

		internal static PokerParty.PhotonClient PhotonClient { get; set; }

		/// <summary>
		/// Writes the identity fields, hides cards and timer, then applies the current chips and
		/// state.
		/// </summary>
		internal void UpdateAllUIData()
		{
			UIPlayer.ID = PhotonPlayer.UID;
			UIPlayer.DisplayName = PhotonPlayer.ProfileName;
			UIPlayer.ProfilePictureURL = PhotonPlayer.ProfileAvatar;
			UIPlayer.HideCards();
			UIPlayer.HideTimer();
			UpdateDynamicData();
		}

		/// <summary>
		/// Chips are shown in every state except Waiting, where SetStatusStringWaiting replaces the
		/// balance text with the localized "waiting". A Playing player shows dealt cards only when
		/// the caller passes a_bLocalPlayerIsWaiting.
		/// </summary>
		internal void UpdateDynamicData(bool a_bLocalPlayerIsWaiting = false)
		{
			if(PhotonPlayer.State != Photon.PokerParty.Data.PlayerState.Waiting)
			{
				UIPlayer.AccountBalance = PhotonPlayer.Chips;
			}
			switch(PhotonPlayer.State)
			{
				case Photon.PokerParty.Data.PlayerState.Waiting:
					SetStatusStringWaiting();
					break;
				case Photon.PokerParty.Data.PlayerState.Folded:
					SetStatusStringFolded();
					break;
				case Photon.PokerParty.Data.PlayerState.Standing:
					SetStatusStringStanding();
					break;
				case Photon.PokerParty.Data.PlayerState.AllIn:
					SetStatusStringAllIn();
					break;
				case Photon.PokerParty.Data.PlayerState.Playing:
					if(a_bLocalPlayerIsWaiting)
					{
						UIPlayer.ShowDistributedCards();
					}
					break;
				case Photon.PokerParty.Data.PlayerState.Unknown:
				default:
					break;
			}
		}

		internal void SetStatusStringStanding()
		{
			if(UIPlayer.LastActionPerformed != UI.EInGameUIActionButtons.Stand)
			{
				UIPlayer.PerformAction(UI.EInGameUIActionButtons.Stand, string.Empty);
			}
		}

		internal void SetStatusStringAllIn()
		{
			if(UIPlayer.LastActionPerformed != UI.EInGameUIActionButtons.AllIn)
			{
				UIPlayer.PerformAction(UI.EInGameUIActionButtons.AllIn, "All In");
				UIPlayer.ShowAllInAnimation();
			}
		}

		internal void SetStatusStringWaiting()
		{
			if(UIPlayer.LastActionPerformed != UI.EInGameUIActionButtons.Wait)
			{
				UIPlayer.setScaleSmall();
				UIPlayer.SetSemiTransparent();
				UIPlayer.PerformAction(UI.EInGameUIActionButtons.Wait, string.Empty);
				UIPlayer.AccountBalanceText = Localization.UsingLocalization.Get("waiting");
			}
		}

		internal void SetStatusStringFolded()
		{
			if(UIPlayer.LastActionPerformed != UI.EInGameUIActionButtons.Fold)
			{
				UIPlayer.setScaleSmall();
				UIPlayer.SetSemiTransparent();
				UIPlayer.PerformAction(UI.EInGameUIActionButtons.Fold, string.Empty);
			}
		}

		/// <summary>
		/// Resetting to None makes the next status setter pass its LastActionPerformed check and
		/// apply its UI changes again.
		/// </summary>
		internal void ClearStatusString()
		{
			UIPlayer.LastActionPerformed = UI.EInGameUIActionButtons.None;
		}
	}
}
