/*
 * Shows and hides an element by switching its object's active flag, then calls OnShow or OnHide.
 * ShowExclusive keeps a static list of elements per context name, hides the shown ones other than
 * this element, then shows this one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.ToolBox.UI
{
	/// <summary>
	/// Base of screens and widgets: shown when its object is active. ShowExclusive shows it and
	/// hides the other elements that were shown exclusively under the same context.
	/// </summary>
	public class UIElement : MonoBehaviour
	{
		private const string kGlobalContext = "global";

		/// <summary>
		/// Static, so shared by every element; elements join only through ShowExclusive.
		/// </summary>
		private static readonly Dictionary<string, List<UIElement>> s_contexts = new Dictionary<string, List<UIElement>>();

		public bool IsShown
		{
			get { return gameObject.activeSelf; }
		}

		public virtual void Show()
		{
			SetShown(true);
		}

		public virtual void Hide()
		{
			SetShown(false);
		}

		public void ShowExclusive()
		{
			ShowExclusive(kGlobalContext);
		}

		public void ShowExclusive(string a_context)
		{
			List<UIElement> l_elements;
			if (!s_contexts.TryGetValue(a_context, out l_elements))
			{
				l_elements = new List<UIElement>();
				s_contexts[a_context] = l_elements;
			}
			// Drops destroyed elements, which compare equal to null, before any of them is hidden.
			l_elements.RemoveAll(a_element => a_element == null);
			if (!l_elements.Contains(this))
			{
				l_elements.Add(this);
			}
			// Loops over a copy, so an overridden Hide that changes this list cannot break the
			// loop.
			foreach (UIElement l_element in l_elements.ToArray())
			{
				if (l_element != this && l_element.IsShown)
				{
					l_element.Hide();
				}
			}
			SetShown(true);
		}

		private void SetShown(bool a_bShown)
		{
			gameObject.SetActive(a_bShown);
			if (a_bShown)
			{
				OnShow();
			}
			else
			{
				OnHide();
			}
		}

		protected virtual void OnShow()
		{
		}

		protected virtual void OnHide()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnEnable()
		{
		}
	}
}
