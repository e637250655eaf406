using UnityEngine;

namespace GaltaRio.ToolBox
{
	/// <summary>
	/// Service singleton with texture helpers: applyMask cuts a texture to a mask shape by making
	/// the pixels outside it transparent.
	/// </summary>
	public class Graphics : Framework.SingletonBehaviour<Graphics>
	{
		public enum MaskType
		{
			Plain,
			Circular,
			AvatarMask,
		}

		/// <summary>
		/// Corner radius of the avatar mask, as a fraction of the shorter side.
		/// </summary>
		private const float kAvatarCornerFraction = 0.2f;

		/// <summary>
		/// Returns a new texture: Plain copies every pixel, Circular keeps the inscribed circle,
		/// AvatarMask keeps a square with rounded corners.
		/// </summary>
		public static Texture2D applyMask(Texture2D a_texture, MaskType a_mask)
		{
			if (a_texture == null)
			{
				return null;
			}

			int l_iWidth = a_texture.width;
			int l_iHeight = a_texture.height;
			Texture2D l_result = new Texture2D(l_iWidth, l_iHeight);
			l_result.name = a_texture.name;
			float l_fRadius = Mathf.Min(l_iWidth, l_iHeight) * 0.5f;
			float l_fCorner = Mathf.Min(l_iWidth, l_iHeight) * kAvatarCornerFraction;

			for (int y = 0; y < l_iHeight; y++)
			{
				for (int x = 0; x < l_iWidth; x++)
				{
					Color l_color = a_texture.GetPixel(x, y);
					if (!IsInside(a_mask, x + 0.5f, y + 0.5f, l_iWidth, l_iHeight, l_fRadius, l_fCorner))
					{
						l_color.a = 0f;
					}
					l_result.SetPixel(x, y, l_color);
				}
			}
			l_result.Apply();
			return l_result;
		}

		private static bool IsInside(MaskType a_mask, float a_x, float a_y, int a_iWidth, int a_iHeight, float a_fRadius, float a_fCorner)
		{
			switch (a_mask)
			{
				case MaskType.Circular:
					{
						float l_dx = a_x - a_iWidth * 0.5f;
						float l_dy = a_y - a_iHeight * 0.5f;
						return l_dx * l_dx + l_dy * l_dy <= a_fRadius * a_fRadius;
					}
				case MaskType.AvatarMask:
					{
						// Distance past the inner rectangle whose corners are the rounding centres.
						float l_dx = Mathf.Max(0f, Mathf.Abs(a_x - a_iWidth * 0.5f) - (a_iWidth * 0.5f - a_fCorner));
						float l_dy = Mathf.Max(0f, Mathf.Abs(a_y - a_iHeight * 0.5f) - (a_iHeight * 0.5f - a_fCorner));
						return l_dx * l_dx + l_dy * l_dy <= a_fCorner * a_fCorner;
					}
				default:
					return true;
			}
		}
	}
}
