using UnityEngine;

namespace GaltaRio.ToolBox
{
	/// <summary>
	/// Extensions on Font.
	/// </summary>
	public static class FontExtensions
	{
		/// <summary>
		/// Width in pixels of a single line of text at a font size: the sum of the glyph advances.
		/// </summary>
		public static int GetPixelWidth(this Font a_font, string a_strText, int a_iFontSize)
		{
			if (a_font == null || string.IsNullOrEmpty(a_strText))
			{
				return 0;
			}
			a_font.RequestCharactersInTexture(a_strText, a_iFontSize);
			int l_iWidth = 0;
			foreach (char l_char in a_strText)
			{
				CharacterInfo l_info;
				if (a_font.GetCharacterInfo(l_char, out l_info, a_iFontSize))
				{
					l_iWidth += l_info.advance;
				}
			}
			return l_iWidth;
		}
	}
}
