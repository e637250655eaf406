/*
 * A message box whose content Set replaces in one go: it fills the texts and images, hides empty
 * parts, rebuilds the button row from the template and shows the box. m_iShowCount counts these
 * fills so that a click can tell whether its action reopened the box.
 */
using System.Collections.Generic;
using GaltaRio.ToolBox.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
	/// <summary>
	/// A message box: title, text, lower text, image, title image and a row of buttons made from
	/// the inactive button template. A click runs the button's action and closes the box, unless
	/// the action has shown the box again.
	/// </summary>
	public class MessageBoxUI : UIElement, IMessageBoxUI
	{
		[SerializeField] private Text m_title;
		[SerializeField] private Text m_message;
		[SerializeField] private Text m_lowerText;
		[SerializeField] private Image m_image;
		[SerializeField] private Image m_titleImage;
		[SerializeField] private MessageBoxButton m_buttonTemplate;

		private readonly List<MessageBoxButton> m_buttons = new List<MessageBoxButton>();
		private int m_iShowCount;

		public Sprite TitleImage
		{
			set
			{
				m_titleImage.sprite = value;
				m_titleImage.gameObject.SetActive(value != null);
			}
		}

		public string Title
		{
			set { SetText(m_title, value); }
		}

		public string Message
		{
			set { SetText(m_message, value); }
		}

		internal void Set(string a_title, string a_message, string a_lowerText, Sprite a_image, List<MessageBox.ButtonArgs> a_buttons)
		{
			m_iShowCount++;
			SetText(m_title, a_title);
			SetText(m_message, a_message);
			SetText(m_lowerText, a_lowerText);
			m_image.sprite = a_image;
			m_image.gameObject.SetActive(a_image != null);
			// The title image is cleared on each fill so an earlier one doesn't carry over; a
			// caller sets it through TitleImage after Show returns the box.
			TitleImage = null;

			// With the template inactive, each clone starts inactive and is switched on only after
			// it has been configured.
			m_buttonTemplate.gameObject.SetActive(false);
			foreach (MessageBoxButton l_old in m_buttons)
			{
				Destroy(l_old.gameObject);
			}
			m_buttons.Clear();
			foreach (MessageBox.ButtonArgs l_args in a_buttons)
			{
				MessageBoxButton l_button = Instantiate(m_buttonTemplate, m_buttonTemplate.transform.parent);
				l_button.name = l_args.TextKey;
				l_button.Text = l_args.TextKey;
				l_button.Icon = l_args.Icon;
				// Each button's lambda holds its own ButtonArgs.
				MessageBox.ButtonArgs l_clicked = l_args;
				l_button.Callback = () => OnButtonClicked(l_clicked);
				l_button.UnityButton.onClick.AddListener(l_button.OnButtonClicked);
				l_button.gameObject.SetActive(true);
				m_buttons.Add(l_button);
			}
			Show();
		}

		private static void SetText(Text a_text, string a_value)
		{
			a_text.text = a_value;
			a_text.gameObject.SetActive(!string.IsNullOrEmpty(a_value));
		}

		private void OnButtonClicked(MessageBox.ButtonArgs a_args)
		{
			int l_iShowCount = m_iShowCount;
			if (a_args.OnClick != null)
			{
				a_args.OnClick();
			}
			// If the action called Set on this box, the count has moved on and the new content
			// stays shown; otherwise the box closes.
			if (l_iShowCount == m_iShowCount)
			{
				Dispose();
			}
		}

		public void Dispose()
		{
			if (IsShown)
			{
				Hide();
			}
		}
	}
}
