using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace GaltaRio.TexasHoldem.Localization
{
	/// <summary>
	/// The localized values of one kind, by key. The table of the current language is read once
	/// from the JSON object (key: value) in Resources/Localization/&lt;language&gt;/&lt;TData&gt;.
	/// </summary>
	public class LocalizationBase<T, TData> : LocalizationObject where TData : LocalizableData<T>
	{
		private const string kDefaultLanguage = "English";

		private static Dictionary<string, T> s_table;

		public static string CurrentLanguageName
		{
			get { return kDefaultLanguage; }
		}

		/// <summary>
		/// A missing key gives the key itself for text, else the type's default. "{BaseURL}" in a text
		/// stands for the current game profile's base URL (e.g. tnc_url, the terms on the content server).
		/// </summary>
		public static T Get(string a_key)
		{
			return Get(a_key, typeof(T) == typeof(string) ? (T)(object)a_key : default(T));
		}

		public static T Get(string a_key, T a_defaultValue)
		{
			T l_value;
			if (a_key != null && Table.TryGetValue(a_key, out l_value))
			{
				return l_value is string l_text && l_text.Contains("{BaseURL}") ? (T)(object)l_text.Replace("{BaseURL}", GameProfileHandler.CurrentGameProfile.BaseURL) : l_value;
			}
			return a_defaultValue;
		}

		private static Dictionary<string, T> Table
		{
			get
			{
				if (s_table == null)
				{
					s_table = new Dictionary<string, T>();
					TextAsset l_asset = Resources.Load<TextAsset>("Localization/" + CurrentLanguageName + "/" + typeof(TData).Name);
					if (l_asset != null)
					{
						s_table = JsonConvert.DeserializeObject<Dictionary<string, T>>(l_asset.text);
					}
				}
				return s_table;
			}
		}

		public override Type KeyType()
		{
			return typeof(T);
		}

		public override Type DataType()
		{
			return typeof(TData);
		}

		/// <summary>
		/// Writes the value of its key onto the target component when it starts.
		/// </summary>
		public abstract class LocalizerBehaviour<TTarget> : MonoBehaviour where TTarget : Component
		{
			[SerializeField]
			private string m_key = string.Empty;

			protected TTarget Target
			{
				get { return GetComponent<TTarget>(); }
			}

			public abstract void Set(T a_data);

			protected virtual void Start()
			{
				if (!string.IsNullOrEmpty(m_key))
				{
					Set(Get(m_key));
				}
			}
		}
	}
}
