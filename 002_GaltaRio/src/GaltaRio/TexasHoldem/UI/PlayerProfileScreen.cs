/*
 * Presents the player profile screen and lets callers set its values whether or not a
 * PlayerProfileUIConnector is attached yet. Until the connector is assigned, each property setter
 * and avatar call stores its value in a field. Assigning the connector pushes every stored value
 * to it, applies a pending avatar clear, adds the queued avatar URLs and hands over the avatar
 * callback. After that, reads and writes go straight to the connector. Show fades in after the
 * base show, while Hide starts a fade-out whose completion calls onFadingOutComplete to run the
 * base hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GaltaRio.ToolBox.CardUtils;
using GaltaRio.ToolBox.UI;

namespace GaltaRio.TexasHoldem.UI
{
	internal class PlayerProfileScreen : FullScreenElement, 
		UIConnectorBase<PlayerProfileScreen>.ConnectorBearer, 
		IUIImplementor, IPlayerProfileUI
	{
		/// <summary>
		/// Null until the connector is assigned; most members test it to choose between the
		/// connector and the cached fields below.
		/// </summary>
		private PlayerProfileUIConnector m_connector;

		/// <summary>
		/// Cached values used only while no connector is attached; the Connector setter copies each
		/// of them across when it is assigned.
		/// </summary>
		private string m_strPlayerNametext = string.Empty;
		private bool m_bPlayerNameTextEditable = false;
		private string m_strPlayerAvatarURL = string.Empty;
		private string m_strPlayerCoinsText = string.Empty;
		private string m_strPlayerLevelText = string.Empty;
		private string m_strPlayerGamesPlayedText = string.Empty;
		private string m_strPlayerGamesWonText = string.Empty;
		private string m_strPlayerBiggestWinText = string.Empty;
		private string m_strPlayerBiggestLossText= string.Empty;
		private string m_strPlayerBestHandText = string.Empty;
		private string m_strPlayerIDText = string.Empty;
		private Card[] m_PlayerBestHandCards;
		/// <summary>
		/// Avatar URLs added before a connector exists, replayed in insertion order when it is
		/// assigned.
		/// </summary>
		List<string> m_lstAvatarURL = new List<string>();
		/// <summary>
		/// Records a clear request made before a connector exists, so the Connector setter can
		/// apply it later.
		/// </summary>
		bool m_bClearAvatarEntries = false;

		UIConnectorBase<PlayerProfileScreen> 
			UIConnectorBase<PlayerProfileScreen>.ConnectorBearer.Connector
		{
			get
			{
				return m_connector;
			}

			set
			{
				// The cast throws InvalidCastException for any other connector type, so only a
				// PlayerProfileUIConnector can be assigned here.
				m_connector = (PlayerProfileUIConnector)value;

				m_connector.PlayerNameText = m_strPlayerNametext;
				m_connector.PlayerAvatarURL = m_strPlayerAvatarURL;
				m_connector.PlayerCoinsText = m_strPlayerCoinsText;
				m_connector.PlayerLevelText = m_strPlayerLevelText;
				m_connector.PlayerGamesPlayedText = m_strPlayerGamesPlayedText;
				m_connector.PlayerGamesWonText = m_strPlayerGamesWonText;
				m_connector.PlayerBiggestWinText = m_strPlayerBiggestWinText;
				m_connector.PlayerBiggestLossText = m_strPlayerBiggestLossText;
				m_connector.PlayerBestHandText = m_strPlayerBestHandText;
				m_connector.PlayerBestHandCards = m_PlayerBestHandCards;
				m_connector.PlayerNameTextEditable = m_bPlayerNameTextEditable;
				m_connector.PlayerIDText = m_strPlayerIDText;

				// The pending clear runs before the queued URLs are added, so it cannot wipe them
				// out.
				if(m_bClearAvatarEntries)
				{
					m_connector.AvatarSelect.ClearAvatarEntries();
				}

				foreach(string strAvatarURL in m_lstAvatarURL)
				{
					m_connector.AvatarSelect.AddAvatarEntry(strAvatarURL, false);
				}

				// Update the edited player avatar callback.
				m_connector.AvatarSelect.SetEditedPlayerAvatarCallback(m_onEditedPlayerAvatarRequest);
			}
		}

		/// <summary>
		/// Reads the connector directly with no cached fallback, so a connector must be attached
		/// before this is used.
		/// </summary>
		IUIAvatarSelect IPlayerProfileUI.AvatarSelect
		{
			get { return m_connector.AvatarSelect; }
		}

		/// <summary>
		/// Adds straight to the live avatar list when connected; otherwise queues the URL for the
		/// Connector setter.
		/// </summary>
		void IPlayerProfileUI.AddAvatarSelectEntry(string a_strAvatarURL)
		{
			if(m_connector != null)
			{
				m_connector.AvatarSelect.AddAvatarEntry(a_strAvatarURL, false);
			}
			else
			{
				m_lstAvatarURL.Add(a_strAvatarURL);
			}
		}

		/// <summary>
		/// Clears now when connected; otherwise sets a flag that the Connector setter acts on.
		/// </summary>
		void IPlayerProfileUI.ClearAvatarEntries()
		{
			if(m_connector != null)
			{
				m_connector.AvatarSelect.ClearAvatarEntries();
			}
			else
			{
				m_bClearAvatarEntries = true;
			}
		}

		/// <summary>
		/// This and the properties below share one pattern: the getter reads the connector if
		/// attached, else the cached field, and the setter writes to whichever is current, so a
		/// value set early is not lost.
		/// </summary>
		public string PlayerNameText
		{
			get
			{
				return m_connector != null ? m_connector.PlayerNameText : m_strPlayerNametext;
			}

			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerNameText = value;
				}
				else
				{
					m_strPlayerNametext = value;
				}
			}
		}

		public bool PlayerNameTextEditable
		{
			get
			{
				return m_connector != null ? m_connector.PlayerNameTextEditable : m_bPlayerNameTextEditable;
			}
			
			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerNameTextEditable = value;
				}
				else
				{
					m_bPlayerNameTextEditable = value;
				}
			}
		}

		// OnEditedPlayerName Callback.
		private event Action<string> m_onEditedPlayerNameRequest;
		/// <summary>
		/// Uses +=, so each call adds a handler; registering the same handler twice makes it run
		/// twice per edit.
		/// </summary>
		public void SetEditedPlayerNameCallback(Action<string> a_callback)
		{
			m_onEditedPlayerNameRequest += a_callback;
		}

		/// <summary>
		/// Called by the connector when the name field is edited; does nothing if no handler is
		/// registered.
		/// </summary>
		public void OnEditedPlayerNameRequest(string a_strName)
		{
			if(m_onEditedPlayerNameRequest != null)
			{
				m_onEditedPlayerNameRequest(a_strName);
			}
		}

		public string PlayerAvatarURL
		{
			get
			{
				return m_connector != null ? m_connector.PlayerAvatarURL : m_strPlayerAvatarURL;
			}

			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerAvatarURL = value;
				}
				else
				{
					m_strPlayerAvatarURL = value;
				}
			}
		}

		public string PlayerCoinsText
		{
			get
			{
				return m_connector != null ? m_connector.PlayerCoinsText : m_strPlayerCoinsText;
			}
			
			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerCoinsText = value;
				}
				else
				{
					m_strPlayerCoinsText = value;
				}
			}
		}

		public string PlayerLevelText
		{
			get
			{
				return m_connector != null ? m_connector.PlayerLevelText : m_strPlayerLevelText;
			}
			
			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerLevelText = value;
				}
				else 
				{
					m_strPlayerLevelText = value;
				}
			}
		}

		public string PlayerGamesPlayedText
		{
			get
			{
				return m_connector != null ? m_connector.PlayerGamesPlayedText : m_strPlayerGamesPlayedText;
			}
			
			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerGamesPlayedText = value;
				}
				else
				{
					m_strPlayerGamesPlayedText = value;
				}
			}
		}

		public string PlayerGamesWonText
		{
			get
			{
				return m_connector != null ? m_connector.PlayerGamesWonText : m_strPlayerGamesWonText;
			}
			
			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerGamesWonText = value;
				}
				else
				{
					m_strPlayerGamesWonText = value;
				}
			}
		}

		public string PlayerBiggestWinText
		{
			get
			{
				return m_connector != null ? m_connector.PlayerBiggestWinText : m_strPlayerBiggestWinText;
			}
			
			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerBiggestWinText = value;
				}
				else
				{
					m_strPlayerBiggestWinText = value;
				}
			}
		}

		public string PlayerBiggestLossText
		{
			get
			{
				return m_connector != null ? m_connector.PlayerBiggestLossText : m_strPlayerBiggestLossText;
			}
			
			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerBiggestLossText = value;
				}
				else
				{
					m_strPlayerBiggestLossText = value;
				}
			}
		}

		public string PlayerBestHandText
		{
			get
			{
				return m_connector != null ? m_connector.PlayerBestHandText : m_strPlayerBestHandText;
			}
			
			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerBestHandText = value;
				}
				else
				{
					m_strPlayerBestHandText = value;
				}
			}
		}

		public string PlayerIDText
		{
			get
			{
				return m_connector != null ? m_connector.PlayerIDText : m_strPlayerIDText;
			}
			
			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerIDText = value;
				}
				else
				{
					m_strPlayerIDText = value;
				}
			}
		}

		/// <summary>
		/// Write-only; with no connector the array reference is held and passed on when the
		/// connector is assigned.
		/// </summary>
		public Card[] PlayerBestHandCards
		{
			set
			{
				if(m_connector != null)
				{
					m_connector.PlayerBestHandCards = value;
				}
				else
				{
					m_PlayerBestHandCards = value;
				}
			}
		}

		public void ShowExclusive()
		{
			base.ShowExclusive("global");
		}

		// SetEditedPlayerAvatarCallback callback.
		// This callback serves as a redirecting role to retrieve the selected Avatar URL
		// from the avatar selection UI so that it can be saved upon updating the player profile.
		private event Action<string> m_onEditedPlayerAvatarRequest;
		/// <summary>
		/// When connected the callback goes straight to the avatar select UI; otherwise it replaces
		/// rather than adds to the stored callback, so only the latest one is forwarded on
		/// connection.
		/// </summary>
		public void SetEditedPlayerAvatarCallback(Action<string> a_callback)
		{
			if(m_connector != null)
			{
				m_connector.AvatarSelect.SetEditedPlayerAvatarCallback(a_callback);
			}
			else
			{
				m_onEditedPlayerAvatarRequest = a_callback;
			}
		}
		
		/// <summary>
		/// Does nothing while no connector is attached.
		/// </summary>
		public void CloseAvatarSelectScreen()
		{
			if (m_connector != null)
			{
				m_connector.CloseAvatarSelectScreen();
			}
		}

		/// <summary>
		/// Shows the screen once its data is in, which also fades it in if a connector exists.
		/// </summary>
		public void OnDataRetrievalComplete()
		{
			Show();
		}

		/// <summary>
		/// The base show runs first so the element is active before its fade-in starts.
		/// </summary>
		public override void Show()
		{
			base.Show();
			if (m_connector != null)
			{
				m_connector.StartFadingIn();
			}
		}

		/// <summary>
		/// With a connector, hiding is deferred: the fade-out ends in onFadingOutComplete, which
		/// performs the base hide.
		/// </summary>
		public override void Hide()
		{
			if (m_connector != null)
			{
				m_connector.StartFadingOut();
			}
			else
			{
				base.Hide();
			}
		}

		/// <summary>
		/// Calls base.Hide rather than the override, so finishing a fade-out does not start another
		/// fade.
		/// </summary>
		internal void onFadingOutComplete()
		{
			base.Hide();
		}
	}
}
