using System;
using System.Collections;
using System.Text;
using UnityEngine;

namespace GaltaRio.ToolBox
{
	/// <summary>
	/// Service singleton with static helpers: a key/value vault on PlayerPrefs, currency and
	/// digit-group text, null ordering, a debug dump and mail through a mailto: URL.
	/// </summary>
	public class Misc : Framework.SingletonBehaviour<Misc>
	{
		public const int kSecondsADay = 86400;

		private const string kVaultPrefix = "vault_";

		public static string getFromVault(string a_key)
		{
			return PlayerPrefs.GetString(kVaultPrefix + a_key, string.Empty);
		}

		public static void setToVault(string a_key, string a_value)
		{
			PlayerPrefs.SetString(kVaultPrefix + a_key, a_value);
			PlayerPrefs.Save();
		}

		public static string ConvertToCurrencyString(long a_lAmount)
		{
			return DigitGroup3(a_lAmount.ToString());
		}

		/// <summary>
		/// Groups the digits of a whole number in threes: "-1234567" gives "-1,234,567".
		/// </summary>
		public static string DigitGroup3(string a_number)
		{
			if (string.IsNullOrEmpty(a_number))
			{
				return a_number;
			}
			int l_start = (a_number[0] == '-' || a_number[0] == '+') ? 1 : 0;
			StringBuilder l_result = new StringBuilder(a_number);
			for (int i = a_number.Length - 3; i > l_start; i -= 3)
			{
				l_result.Insert(i, ',');
			}
			return l_result.ToString();
		}

		/// <summary>
		/// Orders nulls first: -1 when only a is null, 1 when only b is null, else 0.
		/// </summary>
		public static int NullCompare(object a_first, object a_second)
		{
			if (a_first == null)
			{
				return a_second == null ? 0 : -1;
			}
			return a_second == null ? 1 : 0;
		}

		public static void DumpRecursive(object a_object)
		{
			StringBuilder l_dump = new StringBuilder();
			Dump(a_object, string.Empty, l_dump);
			Debug.Log(l_dump.ToString());
		}

		private static void Dump(object a_object, string a_indent, StringBuilder a_dump)
		{
			IDictionary l_dictionary = a_object as IDictionary;
			IEnumerable l_list = a_object as IEnumerable;
			if (l_dictionary != null)
			{
				foreach (DictionaryEntry l_entry in l_dictionary)
				{
					a_dump.Append(a_indent).Append(l_entry.Key).Append(':').AppendLine();
					Dump(l_entry.Value, a_indent + "  ", a_dump);
				}
			}
			else if (l_list != null && !(a_object is string))
			{
				foreach (object l_item in l_list)
				{
					Dump(l_item, a_indent + "  ", a_dump);
				}
			}
			else
			{
				a_dump.Append(a_indent).Append(a_object == null ? "null" : a_object.ToString()).AppendLine();
			}
		}

		public static void MailTo(string a_to, string a_subject, string a_body, string a_cc)
		{
			string l_url = "mailto:" + a_to + "?subject=" + Uri.EscapeDataString(a_subject ?? string.Empty)
				+ "&body=" + Uri.EscapeDataString(a_body ?? string.Empty);
			if (!string.IsNullOrEmpty(a_cc))
			{
				l_url += "&cc=" + Uri.EscapeDataString(a_cc);
			}
			Application.OpenURL(l_url);
		}
	}
}
