/*
 * Keeps a pool of MessageBoxUI copies made from the prefab handed to Init and fills a free one for
 * each request. Every ShowOK and ShowOKCancel variant ends in Show, which turns the title,
 * message, lower text and button texts into display text with Text and passes them to
 * MessageBoxUI.Set, which shows the box. Init has to run first, since CreateBox clones s_prefab.
 */
using System;
using System.Collections.Generic;
using GaltaRio.TexasHoldem.Localization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GaltaRio.TexasHoldem.UI
{
	/// <summary>
	/// Shows message boxes: copies of the MessageBoxUI prefab given to Init, reused once closed.
	/// With a_bLocalize the texts given are localization keys.
	/// </summary>
	public static class MessageBox
	{
		public class ButtonArgs
		{
			public string TextKey { get; private set; }
			public Sprite Icon { get; private set; }
			public Action OnClick { get; private set; }

			public ButtonArgs(string a_textKey, Action a_onClick) : this(a_textKey, null, a_onClick)
			{
			}

			public ButtonArgs(string a_textKey, Sprite a_icon, Action a_onClick)
			{
				TextKey = a_textKey;
				Icon = a_icon;
				OnClick = a_onClick;
			}
		}

		private static MessageBoxUI s_prefab;
		private static readonly List<MessageBoxUI> s_boxes = new List<MessageBoxUI>();

		public static void Init(MessageBoxUI a_prefab, int a_iCacheSize)
		{
			s_prefab = a_prefab;
			s_boxes.Clear();
			// The prefab stays in the scene as an inactive template; clones go under its parent
			// and also start inactive.
			a_prefab.gameObject.SetActive(false);
			for (int i = 0; i < a_iCacheSize; i++)
			{
				s_boxes.Add(CreateBox());
			}
		}

		private static MessageBoxUI CreateBox()
		{
			MessageBoxUI l_box = Object.Instantiate(s_prefab, s_prefab.transform.parent);
			l_box.gameObject.SetActive(false);
			return l_box;
		}

		private static MessageBoxUI FreeBox()
		{
			// Entries whose objects have been destroyed compare equal to null in Unity and are
			// dropped before the search.
			s_boxes.RemoveAll(a_box => a_box == null);
			MessageBoxUI l_box = s_boxes.Find(a_box => !a_box.IsShown);
			// With no free box a new one is made and kept, so the pool grows past the cache size
			// instead of refusing a request.
			if (l_box == null)
			{
				l_box = CreateBox();
				s_boxes.Add(l_box);
			}
			return l_box;
		}

		public static IMessageBoxUI ShowOK(string a_title, string a_message, string a_buttonText = "msg_btn_ok", Action a_onOk = null, bool a_bLocalize = true)
		{
			return ShowOK(a_title, a_message, null, a_buttonText, a_onOk, a_bLocalize);
		}

		public static IMessageBoxUI ShowOK(string a_title, string a_message, Sprite a_image, string a_buttonText, Action a_onOk, bool a_bLocalize)
		{
			// The lower text is empty, which MessageBoxUI hides.
			return Show(a_title, a_message, string.Empty, a_image, a_bLocalize, new ButtonArgs(a_buttonText, a_onOk));
		}

		public static IMessageBoxUI ShowOKCancel(string a_title, string a_message, string a_okText, string a_cancelText, Action<bool> a_onResult, bool a_bLocalize = true)
		{
			return ShowOKCancel(a_title, a_message, null, a_okText, a_cancelText, a_onResult, a_bLocalize);
		}

		/// <summary>
		/// a_onResult gets true for OK and false for Cancel.
		/// </summary>
		public static IMessageBoxUI ShowOKCancel(string a_title, string a_message, Sprite a_image, string a_okText, string a_cancelText, Action<bool> a_onResult, bool a_bLocalize)
		{
			// Both buttons accept a null a_onResult; the box closes after either click.
			return Show(a_title, a_message, string.Empty, a_image, a_bLocalize,
				new ButtonArgs(a_okText, () => { if (a_onResult != null) a_onResult(true); }),
				new ButtonArgs(a_cancelText, () => { if (a_onResult != null) a_onResult(false); }));
		}

		/// <summary>
		/// A box with a title, a text, a lower text, an optional image and one button for each
		/// ButtonArgs; a click runs the button's action and closes the box.
		/// </summary>
		public static IMessageBoxUI Show(string a_title, string a_message, string a_lowerText, Sprite a_image = null, bool a_bLocalize = true, params ButtonArgs[] a_buttons)
		{
			MessageBoxUI l_box = FreeBox();
			List<ButtonArgs> l_buttons = new List<ButtonArgs>();
			foreach (ButtonArgs l_button in a_buttons)
			{
				// The new ButtonArgs carry the display text in TextKey, since ButtonArgs cannot be
				// changed after construction.
				l_buttons.Add(new ButtonArgs(Text(l_button.TextKey, a_bLocalize), l_button.Icon, l_button.OnClick));
			}
			l_box.Set(Text(a_title, a_bLocalize), Text(a_message, a_bLocalize), Text(a_lowerText, a_bLocalize), a_image, l_buttons);
			return l_box;
		}

		private static string Text(string a_text, bool a_bLocalize)
		{
			// Null or empty texts pass through unchanged, so a missing title or lower text stays
			// empty instead of being looked up; a key with no entry comes back as the key itself.
			if (!a_bLocalize || string.IsNullOrEmpty(a_text))
			{
				return a_text;
			}
			return LocalizationBase<string, TextData>.Get(a_text);
		}
	}
}
