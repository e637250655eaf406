using System;
using System.Text.RegularExpressions;

namespace GaltaRio.ToolBox
{
	/// <summary>
	/// Service singleton with text helpers.
	/// </summary>
	public class TextUtil : Framework.SingletonBehaviour<TextUtil>
	{
		/// <summary>
		/// Turns each \uXXXX escape into its character.
		/// </summary>
		public static string decodeUnicode(string a_text)
		{
			return Regex.Replace(a_text, @"\\u([0-9a-fA-F]{4})",
				a_match => ((char)Convert.ToInt32(a_match.Groups[1].Value, 16)).ToString());
		}
	}
}
