/*
 * Turns downloaded bytes into a Texture2D; the 1x1 texture is a placeholder that LoadImage resizes
 * to the decoded image.
 */
using GaltaRio.ToolBox.Utilities;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
    public class DownloadableImage : DownloadableContent<Texture2D>
    {
        protected override Texture2D Convert(byte[] a_rawData)
        {
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(a_rawData);
            return texture;
        }
    }
}
