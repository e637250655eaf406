using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace GaltaRio.ToolBox
{
	/// <summary>
	/// Extension methods for strings and textures.
	/// </summary>
	public static class MiscExtensions
	{
		public static string DigitGroup3(this string a_number)
		{
			return Misc.DigitGroup3(a_number);
		}

		/// <summary>
		/// The MD5 of the UTF-8 text as 32 lower-case hex digits.
		/// </summary>
		public static string GetHashMD5(this string a_text)
		{
			using (MD5 l_md5 = MD5.Create())
			{
				StringBuilder l_builder = new StringBuilder();
				foreach (byte l_byte in l_md5.ComputeHash(Encoding.UTF8.GetBytes(a_text)))
				{
					l_builder.Append(l_byte.ToString("x2"));
				}
				return l_builder.ToString();
			}
		}

		/// <summary>
		/// "#RRGGBB", "RRGGBB" or with an alpha pair "RRGGBBAA"; anything else gives white.
		/// </summary>
		public static Color ToColor(this string a_hex)
		{
			string l_hex = a_hex == null ? string.Empty : a_hex.Trim().TrimStart('#');
			uint l_value;
			if ((l_hex.Length != 6 && l_hex.Length != 8) || !uint.TryParse(l_hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out l_value))
			{
				return Color.white;
			}
			if (l_hex.Length == 6)
			{
				l_value = (l_value << 8) | 0xFF;
			}
			return new Color(((l_value >> 24) & 0xFF) / 255f, ((l_value >> 16) & 0xFF) / 255f, ((l_value >> 8) & 0xFF) / 255f, (l_value & 0xFF) / 255f);
		}

		public static Sprite createSprite(this Texture2D a_texture)
		{
			return Sprite.Create(a_texture, new Rect(0, 0, a_texture.width, a_texture.height), new Vector2(0.5f, 0.5f));
		}
	}
}
