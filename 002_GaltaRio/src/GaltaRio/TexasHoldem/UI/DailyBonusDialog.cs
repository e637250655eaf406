/*
 * Daily bonus dialog with three item panels (previous, current and next) and a message, reached
 * through a static Instance that is set from outside. Show stores the close callback and slides
 * the dialog in. OnDialogClosed slides it out and then tells the callback whether the player chose
 * to get more chips.
 */
using System;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
	public class DailyBonusDialog : UIElement
	{
		[SerializeField]
		private DailyBonusDialogItem m_itemCurrent;
		[SerializeField]
		private DailyBonusDialogItem m_itemNext;
		[SerializeField]
		private DailyBonusDialogItem m_itemPrev;
		[SerializeField]
		private Text m_message;

		[SerializeField]
		private EntryExitEffectExecuterAuto m_transitioner;

		/// <summary>
		/// Static with a public setter; nothing in this class assigns it.
		/// </summary>
		public static DailyBonusDialog Instance { get; set; }

		public DailyBonusDialogItem ItemCurrent
		{
			get { return this.m_itemCurrent; }
			set { this.m_itemCurrent = value; }
		}

		public DailyBonusDialogItem ItemNext
		{
			get { return this.m_itemNext; }
			set { this.m_itemNext = value; }
		}

		public DailyBonusDialogItem ItemPrev
		{
			get { return this.m_itemPrev; }
			set { this.m_itemPrev = value; }
		}

		public string TextMessage
		{
			get { return m_message.text; }
			set { m_message.text = value; }
		}

		/// <summary>
		/// Replaced by each Show call; a null value is allowed and skipped on close.
		/// </summary>
		public Action<bool> OnCloseCallback { get; set; }

		public void Show(Action<bool> a_onCloseCallback)
		{
			OnCloseCallback = a_onCloseCallback;
			Transitioner.SlideIn();
		}

		public void OnDialogClosed(bool a_bClickedOnGetMoreChips)
		{
			Transitioner.SlideOut();

			if(OnCloseCallback != null)
				OnCloseCallback(a_bClickedOnGetMoreChips);
		}

		public EntryExitEffectExecuterAuto Transitioner
		{
			get
			{
				// If nothing is assigned in the inspector, falls back to searching the children,
				// inactive ones included, and keeps the result for later calls.
				if(this.m_transitioner == null)
					this.m_transitioner = GetComponentInChildren<EntryExitEffectExecuterAuto>(true);

				return this.m_transitioner;
			}
		}

		public void PlaySound(string a_soundKey)
		{
			SoundManager.Instance.Play(a_soundKey);
		}
	}
}
