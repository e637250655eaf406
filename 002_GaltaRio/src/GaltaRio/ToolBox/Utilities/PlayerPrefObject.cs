using System;
using UnityEngine;

namespace GaltaRio.ToolBox.Utilities
{
	/// <summary>
	/// A value kept in PlayerPrefs as text under a key; reading parses the stored text (empty when
	/// nothing is stored) with the given parser.
	/// </summary>
	public class PlayerPrefObject<T>
	{
		private readonly string m_key;
		private readonly Func<string, T> m_parser;

		public PlayerPrefObject(string a_key, Func<string, T> a_parser)
		{
			m_key = a_key;
			m_parser = a_parser;
		}

		public T Value
		{
			get { return m_parser(PlayerPrefs.GetString(m_key, string.Empty)); }
			set
			{
				PlayerPrefs.SetString(m_key, Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture));
				PlayerPrefs.Save();
			}
		}
	}
}
