/*
 * Shows one row of the invite list: it holds a friend's ID and displays a name, an avatar,
 * optional right-hand text and a selection toggle, all exposed through IInviteScreenEntryUIData.
 * The connector copies data into pooled rows with Read, and it learns of toggle changes through
 * onSelectionChangeCallback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GaltaRio.ToolBox.UI;

namespace GaltaRio.TexasHoldem.UI
{
	internal class InviteScreenEntry : UIElement, IInviteScreenEntryUIData
	{
		[SerializeField] private UILabel m_DisplayName;
		[SerializeField] private UILabel m_TextOnRight = null;
		[SerializeField] private Toggle m_selected;
		[SerializeField] private AvatarLabel m_AvatarLabel;

		private string m_strID = string.Empty;
		
		#region IInviteScreenEntryUIData
		string IInviteScreenEntryUIData.ID 
		{
			get {
				return m_strID;
			}
			set {
				m_strID = value;
			}
		}

		string IInviteScreenEntryUIData.DisplayName 
		{
			get {
				return m_DisplayName.Text;
			}
			set {
				m_DisplayName.Text = value;
			}
		}

		string IInviteScreenEntryUIData.Avatar
		{
			get {
				return m_AvatarLabel.AvatarURL;
			}
			set {
				m_AvatarLabel.setAvatar(value);
			}
		}

		string IInviteScreenEntryUIData.TextOnRight
		{
			get {
				// The right-hand label is optional; when it is unassigned, reads return the empty
				// string and writes are dropped.
				if (m_TextOnRight != null) {
					return m_TextOnRight.Text;
				}
				return string.Empty;
			}
			set { 
				if (m_TextOnRight != null) {
					m_TextOnRight.Text = value;
				}
			}
		}

		bool IInviteScreenEntryUIData.SelectedCheck
		{
			get {
				return m_selected.isOn;
			}
			set {
				m_selected.isOn = value;
			}
		}
		#endregion

		internal bool IsVisible
		{
			get
			{
				return gameObject.activeSelf;
			}
		}
		
		internal String ID
		{
			get
			{
				return m_strID;
			}
		}

		internal bool IsSelected
		{
			get
			{
				return m_selected.isOn;
			}
			set
			{
				m_selected.isOn = value;
			}
		}

		internal void Read (IInviteScreenEntryUIData a_data) {

			// Writing through the interface makes the copy use the same setters that outside
			// callers use, so the avatar goes through setAvatar and a missing right-hand label is
			// skipped.
			IInviteScreenEntryUIData data = this;

			data.ID = a_data.ID;
			data.DisplayName = a_data.DisplayName;
			data.Avatar = a_data.Avatar;
			data.TextOnRight = a_data.TextOnRight;
			data.SelectedCheck = a_data.SelectedCheck;
		}

		public System.Action<string, bool> onSelectionChangeCallback;

		/// <summary>
		/// Reports this row's ID and current toggle state; the connector points this callback at
		/// its setEntrySelected.
		/// </summary>
		public void OnSelectionChange()
		{
			if (onSelectionChangeCallback != null)
			{
				onSelectionChangeCallback(ID, m_selected.isOn);
			}
		}

		public bool IsInvited{ get; set; }

		public void setToggleEnabled(bool a_bEnableFlag)
		{
			if (m_selected.enabled != a_bEnableFlag)
				m_selected.enabled = a_bEnableFlag;
		}

		/// <summary>
		/// Any 2D trigger contact that begins enables the toggle, and one that ends disables it, so
		/// the toggle can be used only while such an overlap lasts.
		/// </summary>
		void OnTriggerEnter2D(Collider2D collider)
		{
			setToggleEnabled(true);
		}

		void OnTriggerExit2D(Collider2D collider)
		{
			setToggleEnabled(false);
		}
	}
}
