// Stands in for the BestHTTP client's response: the status and the body, as bytes, text or a texture.
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse
	{
		public HTTPResponse(int a_statusCode, byte[] a_data)
		{
			StatusCode = a_statusCode;
			Data = a_data;
		}

		public int StatusCode { get; private set; }
		public bool IsSuccess { get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; } }

		public byte[] Data { get; private set; }
		public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }

		// Null when the body is not an image.
		public UnityEngine.Texture2D DataAsTexture2D
		{
			get
			{
				var texture = new UnityEngine.Texture2D(1, 1);
				return Data != null && texture.LoadImage(Data) ? texture : null;
			}
		}
	}
}
