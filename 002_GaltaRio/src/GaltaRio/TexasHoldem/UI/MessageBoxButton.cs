/*
 * A message box button that shows or hides its label and icon depending on whether they have
 * content, and runs a settable callback when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox;

namespace GaltaRio.TexasHoldem.UI
{
	internal class MessageBoxButton : THButton
	{

		[SerializeField] Text m_text;
		[SerializeField] Image m_image;
		[SerializeField] Image m_bg;
		
		public Action Callback
		{
			get;
			set;
		}
		
		public string Text
		{
			get
			{
				return m_text.text;
			}
			set
			{
				m_text.text = value;
				// An empty or null text hides the label object, and any non-empty text shows it
				// again.
				m_text.gameObject.SetActive(!String.IsNullOrEmpty(m_text.text));
			}
		}
	
		public Sprite Icon
		{
			get
			{
				return m_image.sprite;
			}
			set
			{
				m_image.sprite = value;
				// A null sprite hides the icon object.
				m_image.gameObject.SetActive(value != null);
			}
		}
		
		public Color Color
		{
			get
			{
				return m_bg.color;
			}
			set
			{
				m_bg.color = value;
			}
		}
		
		public void OnButtonClicked()
		{
			// With no callback assigned, a click does nothing.
			if (Callback != null)
				Callback();

		}
	
		public bool IsInited
		{
			get;
			set;
		}
	}
}
