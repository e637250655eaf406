/*
 * Drives the invite list view. It keeps the data entries the screen hands in and a pool of
 * instantiated rows, and UpdateEntryList maps the data onto those rows, showing only names that
 * contain the search text. Rows report toggle changes back through setEntrySelected, which writes
 * the choice onto the data objects, and GetSelectedFriends reads the selection from there. After
 * each rebuild or bulk toggle, the selected-count label and the select-all/select-none button text
 * are recalculated. Fading is delegated to an EntryExitEffectExecuter found among the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GaltaRio.TexasHoldem.Localization;
using GaltaRio.ToolBox.UI;

namespace GaltaRio.TexasHoldem.UI
{
	internal class InviteScreenUIConnector : UIConnectorBase<InviteScreen>
	{
		#region Events
		
		internal event System.Action OnInviteButtCicked;

		#endregion

		#region View

		[SerializeField] private InviteScreenEntry m_inviteScreenEntryUIPrefab;
		[SerializeField] private RectTransform m_inviteScreenEntryParent;
		[SerializeField] private UILabel m_titleText;
		private EntryExitEffectExecuter m_EntryExitEffectExecuter;
		[SerializeField] private InputField m_inputFieldSearchFilter;
		[SerializeField] private UILabel m_autoselectButtonText;
		[SerializeField] private UILabel m_totalSelectedFriendCountText;
		[SerializeField] private GameObject m_goLoading;


		/// <summary>
		/// Holds the list from AddEntries by reference, and RemoveEntry edits that same list in
		/// place; most methods expect it to be set.
		/// </summary>
		private List<IInviteScreenEntryUIData> m_lstEntries = null;
		/// <summary>
		/// Pool of row objects; rows are hidden rather than destroyed, so only RemoveEntry ever
		/// shrinks it.
		/// </summary>
		private List<InviteScreenEntry> m_lstRenderingEntries = new List<InviteScreenEntry>();

		/// <summary>
		/// This method will be attach with "On Click" event Invite Button through UI Editor
		/// </summary>
		public void OnInviteButtonClickedPrivate()
		{
			if (OnInviteButtCicked != null)
			{
				OnInviteButtCicked();
			}
		}
		
		public void SetVisible(bool a_bvisible)
		{
			if (a_bvisible)
			{
				StartFadingIn();
			}
			else
			{
				StartFadingOut();
			}
		}

		internal string TitleText
		{
			set
			{
				if (m_titleText != null)
				{
					m_titleText.Text = value;
				}
			}
		}
		

		void Awake()
		{
			m_EntryExitEffectExecuter = GetComponentInChildren<EntryExitEffectExecuter>(true);
		}
		
		internal void StartFadingOut()
		{
			// When the fade-out ends, the callback tells the screen to run its base Hide; the null
			// check covers a connector that has no target screen.
			m_EntryExitEffectExecuter.SetVisible(false, delegate { if (Target != null) { Target.onFadingOutComplete(); } });
		}
		
		internal void StartFadingIn()
		{
			m_EntryExitEffectExecuter.SetVisible(true, null);
		}

		/// <summary>
		/// This method will Attached While changing search filter of InputField through UI Editor 
		/// </summary>
		public void OnChangeSearchFilter()
		{
			UpdateEntryList();
		}

		/// <summary>
		/// This method is invoked when checkbox is toggled on any of InviteScreenEntry.
		/// </summary>
		public void OnCheckboxToggleOnFriendEntry()
		{
			UpdateTotalSelectedFriendCount();
		}

		/// <summary>
		/// This method will autoselect all availabale entries if none is selected. Otherwise it will reset all the selected entries.
		/// </summary>
		public void OnClickCustomInviteAutoSelect()
		{
			string strDeselectAllText = LocalizationBase<string,TextData>.Get("invite_scr_selectnone", string.Empty);
			string strSelectAllText = LocalizationBase<string,TextData>.Get("invite_scr_selectall", string.Empty);

			// The button's current text picks the mode. If it reads select-none, every visible row
			// is cleared; otherwise every visible row is selected. Rows hidden by the filter keep
			// their state.
			if (m_autoselectButtonText.Text.Equals(strDeselectAllText))
			{
				foreach (InviteScreenEntry entry in m_lstRenderingEntries)
				{
					if (entry.IsVisible)
					{
						entry.IsSelected = false;
						setEntrySelected(entry.ID, false);
					}
				}

				m_autoselectButtonText.Text = strSelectAllText;
			}
			else
			{
				foreach (InviteScreenEntry entry in m_lstRenderingEntries)
				{
					if (entry.IsVisible)
					{
						entry.IsSelected = true;
						setEntrySelected(entry.ID, true);
					}
				}
				m_autoselectButtonText.Text = strDeselectAllText;
			}

			UpdateTotalSelectedFriendCount();
		}

		internal void setEntrySelected(string a_ID, bool a_bSelected)
		{
			foreach (IInviteScreenEntryUIData entryData in m_lstEntries)
			{
				// Every data entry with this ID is updated, not only the first.
				if (string.Compare(entryData.ID, a_ID) == 0)
				{
					entryData.SelectedCheck = a_bSelected;
				}
			}
		}

		public void SetSelected(string a_ID, bool a_bSelected)
		{
			setEntrySelected(a_ID, a_bSelected);
			UpdateEntryList();
		}
		internal void UpdateTotalSelectedFriendCount()
		{
			// Counts the visible selected rows but compares them with the full data count. With 5
			// entries and 3 selected, neither branch runs and the button text stays as it was;
			// with 0 entries both branches match and the later select-all check wins.
			int count = 0;
			foreach (InviteScreenEntry entry in m_lstRenderingEntries)
			{
				if (entry.IsVisible && entry.IsSelected)
				{
					count++;
				}
			}

			m_totalSelectedFriendCountText.Text = string.Format(LocalizationBase<string, TextData>.Get("invite_scr_fr_countformat", string.Empty), count, m_lstEntries.Count);
			string strDeselectAllText = LocalizationBase<string, TextData>.Get("invite_scr_selectnone", string.Empty);
			string strSelectAllText = LocalizationBase<string, TextData>.Get("invite_scr_selectall", string.Empty);
			if (count == m_lstEntries.Count)
			{
				m_autoselectButtonText.Text = strDeselectAllText;
			}
			if(count == 0)
			{
				m_autoselectButtonText.Text = strSelectAllText;
			}
		}

		#endregion

		#region Control
		
		internal void AddEntries(List<IInviteScreenEntryUIData> a_lstEntries)
		{
			m_lstEntries = a_lstEntries;

			UpdateEntryList();
		}

		internal void RemoveEntry(string a_ID)
		{
			// Drops the first pooled row with this ID, then the first data entry with it; breaking
			// right after Remove stops the foreach from continuing over a changed list.
			for (int index=0; index < m_lstRenderingEntries.Count; index++)
			{
				if (string.Compare(m_lstRenderingEntries[index].ID , a_ID)==0)
				{
					InviteScreenEntry entry = m_lstRenderingEntries[index];
					entry.onSelectionChangeCallback = null;
					if (entry.IsShown) { entry.Hide(); }
					m_lstRenderingEntries.Remove(entry);
					break;
				}
			}
			foreach (IInviteScreenEntryUIData entryData in m_lstEntries)
			{
				if(string.Compare(entryData.ID , a_ID)==0)
				{
				 	m_lstEntries.Remove(entryData);
					break;
				}
			}
		}

		internal List<IInviteScreenEntryUIData> GetSelectedFriends()
		{
			List<IInviteScreenEntryUIData> selectedEntry = new List<IInviteScreenEntryUIData>();
			
			foreach (IInviteScreenEntryUIData entryData in m_lstEntries)
			{
				if (entryData.SelectedCheck == true)
				{
					selectedEntry.Add(entryData);
				}
			}

			return selectedEntry;
		}

		internal void ClearEntries()
		{
			foreach (InviteScreenEntry entry in m_lstRenderingEntries)
			{
				entry.Hide();
			}
		}
		internal void ShowLoading(bool a_bShowFlag)
		{
			m_goLoading.SetActive(a_bShowFlag);
		}
		#endregion

		/// <summary>
		/// Reuses pooled rows by position. Row j shows data entry j when that entry's name contains
		/// the filter text (ignoring case), is hidden when it doesn't, and rows past the data count
		/// are hidden. When there are more entries than rows, new rows are made for the rest: for
		/// example, 3 rows and 5 entries reuse rows 0 to 2 and create rows for entries 3 and 4.
		/// </summary>
		private void UpdateEntryList()
		{
			List<IInviteScreenEntryUIData> lstEntries = m_lstEntries;
			int counter=0;
			int countToAdd = lstEntries.Count - m_lstRenderingEntries.Count;
			for (int j=0; j<m_lstRenderingEntries.Count; j++)
			{
				InviteScreenEntry entry= m_lstRenderingEntries[j];
				if(j<lstEntries.Count)
				{
					// Each reused row starts with its toggle disabled until a 2D trigger contact
					// enables it.
					entry.setToggleEnabled(false);
					if (lstEntries[counter].DisplayName.IndexOf(m_inputFieldSearchFilter.text, StringComparison.OrdinalIgnoreCase) >= 0)
					{
						entry.Read(lstEntries[counter]);
						entry.onSelectionChangeCallback = setEntrySelected;
						if(!entry.IsShown) {entry.Show();}
					}
					else
					{
						entry.onSelectionChangeCallback = null;
						if (entry.IsShown) { entry.Hide(); }
					}
					counter++;
				}
				else
				{
					entry.onSelectionChangeCallback = null;
					if (entry.IsShown) { entry.Hide(); }
				}
			}
		
			if (countToAdd > 0)
			{
				for (int i = 0; i < countToAdd; i++)
				{
					InviteScreenEntry entry = GameObject.Instantiate(m_inviteScreenEntryUIPrefab);
					// SetParent keeps the world placement by default, so scale and local position
					// are reset afterwards.
					entry.transform.SetParent(m_inviteScreenEntryParent);
					entry.transform.localScale = Vector3.one;
					entry.transform.localPosition = Vector3.zero;
					m_lstRenderingEntries.Add(entry);
					entry.setToggleEnabled(false);
					entry.gameObject.SetActive(true);
					entry.Read(lstEntries[counter++]);
					entry.onSelectionChangeCallback = setEntrySelected;
					entry.Show();
				}
			}
			UpdateTotalSelectedFriendCount();
		}
	}
}
