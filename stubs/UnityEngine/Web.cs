// Stands in for WWW: the request is handed on to HttpClient
// (file:// URLs read the file). A coroutine may yield the WWW; the frame loop waits
// for it (EngineLoop gives pending downloads a short real-time wait each frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal static class WebFetch
	{
		internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		internal sealed class Result { public byte[] Bytes = new byte[0]; public string Error; }

		internal static async Task<Result> Send(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers)
		{
			var r = new Result();
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile)
				{
					r.Bytes = await File.ReadAllBytesAsync(uri.LocalPath);
					return r;
				}
				using var req = new HttpRequestMessage(new HttpMethod(method), uri);
				if (body != null)
				{
					req.Content = new ByteArrayContent(body);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var kv in headers)
						if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null) { req.Content.Headers.Remove(kv.Key); req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value); }
				using var resp = await Client.SendAsync(req);
				r.Bytes = await resp.Content.ReadAsByteArrayAsync();
				if (!resp.IsSuccessStatusCode) r.Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
			catch (Exception e) { r.Error = e.Message; }
			return r;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable, IWebPending
	{
		private readonly Task<WebFetch.Result> m_task;
		Task IWebPending.Task => m_task;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			string ct = null;
			if (headers != null && headers.TryGetValue("Content-Type", out var c)) { ct = c; headers = new Dictionary<string, string>(headers); headers.Remove("Content-Type"); }
			m_task = WebFetch.Send(postData == null ? "GET" : "POST", url, postData, ct, headers);
		}
		private WebFetch.Result Result { get { m_task.Wait(); return m_task.Result; } }
		public override bool keepWaiting => !m_task.IsCompleted;
		public byte[] bytes => Result.Bytes;
		public string error => Result.Error;
		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity's WWW, which disposes of the request it
		/// holds.
		/// </summary>
		public void Dispose() { }
	}
}
