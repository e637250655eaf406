/*
 * Binds the profile screen's values to scene widgets assigned in the inspector and passes widget
 * events back to the PlayerProfileScreen held as Target. Setters write the text labels, avatar
 * label, ID field and best-hand cards, and getters read the widgets back. Visibility uses an
 * entry/exit effect found among the children in Awake. Fade-in simply shows it, while fade-out and
 * the IAP action wait for the effect to finish before telling Target to complete its hide.
 */
using System.Collections.Generic;

namespace GaltaRio.TexasHoldem.UI
{
	using UnityEngine;
	using UnityEngine.UI;
	using ToolBox.CardUtils;
	using ToolBox.UI;
	using ToolBox.Utilities;

	internal class PlayerProfileUIConnector : UIConnectorBase<PlayerProfileScreen>
	{
		[SerializeField] private TextBox m_PlayerNameTextBox;
		[SerializeField] private GameObject m_PlayerAvatarSelectButton;
		[SerializeField] private GameObject m_PlayerNameTextBoxEditable;
		[SerializeField] private AvatarLabel m_PlayerAvatar;
		[SerializeField] private UILabel m_PlayerCoinsTextBox;
		[SerializeField] private UILabel m_PlayerLevelTextBox;
		[SerializeField] private UILabel m_PlayerGamesPlayedTextBox;
		[SerializeField] private UILabel m_PlayerGamesWonTextBox;
		[SerializeField] private UILabel m_PlayerBiggestWinTextBox;
		[SerializeField] private UILabel m_PlayerBiggestLossTextBox;
		[SerializeField] private UILabel m_PlayerBestHandTextBox;
		[SerializeField] private InputField m_PlayerIDInputField;
		[SerializeField] private GameObject m_playerIDParent;
		[SerializeField] private List<UICard> BestHandCards;

		// Avatar Select Screen
		[SerializeField] private GameObject m_avatarSelectScreen;
		[SerializeField] private UIAvatarSelect m_avatarSelect;

		public string PlayerNameText
		{
			get
			{ 
				return m_PlayerNameTextBox.Text;
			}
			set
			{
				m_PlayerNameTextBox.Text = value;
			}
		}
		
		/// <summary>
		/// The getter reflects only the editable name box, while the setter toggles both it and the
		/// avatar select button together.
		/// </summary>
		public bool PlayerNameTextEditable
		{
			get
			{
				return m_PlayerNameTextBoxEditable.activeSelf;
			}
			set
			{
				m_PlayerNameTextBoxEditable.SetActive(value);
				m_PlayerAvatarSelectButton.SetActive(value);
			}
		}

		/// <summary>
		/// Forwards the edited name text to Target, which invokes its registered name callbacks.
		/// </summary>
		public void OnEditedPlayerName(InputField a_InputField)
		{
			Target.OnEditedPlayerNameRequest(a_InputField.text);
		}
		
		public string PlayerAvatarURL
		{
			get
			{ 
				return m_PlayerAvatar.AvatarURL;
			}
			set
			{ 
				m_PlayerAvatar.setAvatar(value);
			}
		}

		public string PlayerCoinsText
		{
			get
			{ 
				return m_PlayerCoinsTextBox.Text;
			}
			set
			{
				m_PlayerCoinsTextBox.Text = value;
			}
		}

		public string PlayerLevelText
		{
			get
			{ 
				return m_PlayerLevelTextBox.Text;
			}
			set
			{
				m_PlayerLevelTextBox.Text = value;
			}
		}

		public string PlayerGamesPlayedText
		{
			get
			{ 
				return m_PlayerGamesPlayedTextBox.Text;
			}
			set
			{
				m_PlayerGamesPlayedTextBox.Text = value;
			}
		}

		public string PlayerGamesWonText
		{
			get
			{ 
				return m_PlayerGamesWonTextBox.Text;
			}
			set
			{
				m_PlayerGamesWonTextBox.Text = value;
			}
		}

		public string PlayerBiggestWinText
		{
			get
			{ 
				return m_PlayerBiggestWinTextBox.Text;
			}
			set
			{
				m_PlayerBiggestWinTextBox.Text = value;
			}
		}

		public string PlayerBiggestLossText
		{
			get
			{ 
				return m_PlayerBiggestLossTextBox.Text;
			}
			set
			{
				m_PlayerBiggestLossTextBox.Text = value;
			}
		}

		public string PlayerBestHandText
		{
			get
			{ 
				return m_PlayerBestHandTextBox.Text;
			}
			set
			{
				m_PlayerBestHandTextBox.Text = value;
			}
		}

		/// <summary>
		/// Last value assigned, kept apart from the input field, whose text the user may change.
		/// </summary>
		private string m_playerID = string.Empty;
		public string PlayerIDText
		{
			get => m_PlayerIDInputField.text;
			// Null or empty hides the ID row and leaves the field's old text in place; any other
			// value fills the field and shows the row.
			set
			{
				m_playerID = value;
				if (string.IsNullOrEmpty(value))
				{
					m_playerIDParent.SetActive(false);
				}
				else
				{
					m_PlayerIDInputField.text = value;
					m_playerIDParent.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Reapplies the stored ID, restoring the field to the last assigned value and
		/// re-evaluating whether the row is shown.
		/// </summary>
		public void OnEditProfileScreenAccountID()
		{
			PlayerIDText = m_playerID;
		}

		public Card[] PlayerBestHandCards
		{
			set
			{
				// Null or an empty array turns every UI card face down.
				if (value == null || value.Length == 0)
				{
					for (int BestHandIndex = 0; BestHandIndex < BestHandCards.Count; BestHandIndex++)
					{ 
						((IUICard)BestHandCards[BestHandIndex]).IsFacingUp = false;
					}
				}
				else
				{ 
					// Only the first min(value.Length, BestHandCards.Count) UI cards change; for
					// example 3 cards into 5 slots updates slots 0 to 2 and leaves 3 and 4 as they
					// were, while a sixth card with 5 slots is ignored.
					for (int BestHandIndex = 0; BestHandIndex < value.Length; BestHandIndex++)
					{ 
						if (BestHandIndex < value.Length && BestHandIndex < BestHandCards.Count)
						{ 
							((IUICard)BestHandCards[BestHandIndex]).IsFacingUp = true;
							((IUICard)BestHandCards[BestHandIndex]).CardSuit =  value[BestHandIndex].CardSuit;
							((IUICard)BestHandCards[BestHandIndex]).CardValue= value[BestHandIndex].CardValue;
						}
					}
				}
			}
		}

		public void onShowIAP()
		{
			// Both steps wait for the fade-out to finish, and the screen completes its hide before
			// the IAP screen is opened.
			m_EntryExitEffectExecuter.SetVisible(false, () => 
				{ 
					Target.onFadingOutComplete();
					StateMainMenu.ShowIAPScreen();
				});
		}

		// Callback to hide/show the UI.
		public void SetVisible(bool a_bvisible)
		{
			// Goes through Target's Show and Hide so the fade effects apply; does nothing when
			// Target is null.
			if(a_bvisible)
			{
				if(Target != null)
				{
					Target.Show();
				}
			}
			else 
			{
				if(Target != null)
				{
					Target.Hide();
				}
			}
		}

		EntryExitEffectExecuter m_EntryExitEffectExecuter; 
		private void Awake()
		{
			// Passing true includes inactive children, so the effect is found even if its object
			// starts disabled; the fade methods rely on this having run.
			m_EntryExitEffectExecuter = GetComponentInChildren<EntryExitEffectExecuter>(true);
		}

		internal void StartFadingOut()
		{
			m_EntryExitEffectExecuter.SetVisible(false,() => 
				{ 
					Target.onFadingOutComplete();
				});
		}

		internal void StartFadingIn()
		{
			m_EntryExitEffectExecuter.SetVisible(true);
		}

		public void CloseAvatarSelectScreen()
		{
			m_avatarSelectScreen.SetActive(false);
			// Deselects all avatar entries along with closing the selection screen.
			AvatarSelect.ResetAvatarEntriesSelection();
		}

		internal UIAvatarSelect AvatarSelect
		{
			get { return m_avatarSelect; }
			set { m_avatarSelect = value; }
		}

		public bool ClearAvatarEntries { get; set; } = false;
	}
}
