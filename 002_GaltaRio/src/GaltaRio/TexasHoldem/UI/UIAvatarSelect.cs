/*
 * Lists selectable avatars as pooled entries and reports the chosen avatar's URL. Each entry is
 * the grandparent object of an AvatarLabel, cloned from a pool whose template is m_Avatar's
 * grandparent. Turning an entry's toggle on or clicking its button raises the edited-avatar event
 * with that label's AvatarURL.
 */
using GaltaRio.ToolBox.UI;
using GaltaRio.ToolBox.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI {
	internal class UIAvatarSelect : UILabel, IUIAvatarSelect {

		[SerializeField]
		private AvatarLabel m_Avatar;
		[SerializeField]
		private GameObject m_panelAvatars;
		List<AvatarLabel> m_lstAvatars = new List<AvatarLabel>();
		#region ASelect
        #region other_UIConnectorBearer_members
		event Action<string> m_onEditedPlayerAvatarRequest;
        #endregion

		/// <summary>
		/// Returns each tracked entry's root object, the label's grandparent, to the pool,
		/// deactivated and detached.
		/// </summary>
		public void ClearAvatarEntries() {
			AssignPoolerBase();
            foreach (AvatarLabel lAvatarLabel in m_lstAvatars)
            {
                UnityObjectPooler<GameObject>.ReturnToPool(lAvatarLabel.transform.parent.parent.gameObject);
				lAvatarLabel.transform.parent.parent.gameObject.SetActive(false);
				lAvatarLabel.transform.parent.parent.SetParent(null);
			}
			// Listeners added in AddAvatarEntry stay on pooled objects; AddAvatarEntry removes
			// them when an entry is reused.
			m_lstAvatars.Clear();
		}
		/// <summary>
		/// Turning toggles off raises no event, since the toggle listener reacts only to true.
		/// </summary>
		public void ResetAvatarEntriesSelection() {
			foreach (AvatarLabel lAvatarLabel in m_lstAvatars) {
				Toggle lTog = lAvatarLabel.GetComponentInChildren<Toggle>(true);
				if(lTog != null) {
					lTog.isOn = false;
				}
			}
		}
		/// <summary>
		/// The pool template is static and shared, so it is set only if nothing has set it yet; the
		/// template object itself is hidden.
		/// </summary>
		void AssignPoolerBase() {
			if(UnityObjectPooler<GameObject>.BaseObject == null) {
				if (m_Avatar == null) {
					m_Avatar = GetComponentInChildren<AvatarLabel>(true);
				}
				UnityObjectPooler< GameObject >.BaseObject = m_Avatar.transform.parent.parent.gameObject;
				m_Avatar.transform.parent.parent.gameObject.SetActive(false);
			}
		}


		public void AddAvatarEntry(string a_AvatarURL, bool a_bShowSelected = false) {
			AssignPoolerBase();
			GameObject lAvatar = UnityObjectPooler<GameObject>.RetrieveFromPool();
			lAvatar.transform.SetParent(m_panelAvatars.transform);
			lAvatar.transform.localScale = Vector3.one;
			lAvatar.transform.localPosition = Vector3.zero;
			lAvatar.gameObject.SetActive(true);
			// take reference
			AvatarLabel lAvatarLabel = lAvatar.GetComponentInChildren<AvatarLabel>(true);
			// if succeeded
			if (lAvatarLabel != null) {
				// assign image URL
				lAvatarLabel.setAvatar(a_AvatarURL);
				m_lstAvatars.Add(lAvatarLabel);
				// get selection toggle
				Toggle lSelector = lAvatar.GetComponentInChildren<Toggle>(true);
				if (lSelector != null) {
					// Old listeners are removed and isOn is set before the new listener is added,
					// so preselecting an entry with a_bShowSelected does not raise the event.
					lSelector.onValueChanged.RemoveAllListeners();
					lSelector.isOn = a_bShowSelected;
					lSelector.onValueChanged.AddListener((bool a_bOn) => {
						if(a_bOn) {
							OnEditedPlayerAvatarRequest(lAvatarLabel);
						}
					});
				}
				Button lButton = lAvatar.GetComponentInChildren<Button>(true);
				if(lButton != null) {
					// Pooled entries keep their old click listener, so it is cleared before adding
					// the one for this label.
					lButton.onClick.RemoveAllListeners();
					lButton.onClick.AddListener(() => {
						OnEditedPlayerAvatarRequest(lAvatarLabel);
					});
				}
			}
		}
		#region Avatar Select
		public void SetEditedPlayerAvatarCallback(Action<string> a_callback) {
			m_onEditedPlayerAvatarRequest += a_callback;
		}
		public void OnEditedPlayerAvatarRequest(AvatarLabel a_AvatarLabel) {
			if(m_onEditedPlayerAvatarRequest != null) {
				m_onEditedPlayerAvatarRequest(a_AvatarLabel.AvatarURL);
			}
		}
		#endregion
		#endregion
	}
}
