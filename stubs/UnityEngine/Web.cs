// Stands in for WWW, WWWForm and UnityEngine.Networking.UnityWebRequest: the request is handed on to HttpClient
// (file:// URLs read the file). A coroutine may yield the WWW / the SendWebRequest operation; the frame loop waits
// for it (EngineLoop gives pending downloads a short real-time wait each frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal static class WebFetch
	{
		internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		internal sealed class Result { public byte[] Bytes = new byte[0]; public string Error; public long Code; public Dictionary<string, string> Headers = new Dictionary<string, string>(); }

		internal static async Task<Result> Send(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers)
		{
			var r = new Result();
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile)
				{
					r.Bytes = await File.ReadAllBytesAsync(uri.LocalPath);
					r.Code = 200;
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
				r.Code = (long)resp.StatusCode;
				r.Bytes = await resp.Content.ReadAsByteArrayAsync();
				foreach (var h in resp.Headers) r.Headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				foreach (var h in resp.Content.Headers) r.Headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				if (!resp.IsSuccessStatusCode) r.Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
			catch (Exception e) { r.Error = e.InnerException?.Message ?? e.Message; }
			return r;
		}
	}

	public sealed class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var kv in m_fields) sb.Append(sb.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value ?? ""));
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
	}

	public class WWW : CustomYieldInstruction, IDisposable, IWebPending
	{
		private readonly Task<WebFetch.Result> m_task;
		public string url { get; }
		Task IWebPending.Task => m_task;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string ct = null;
			if (headers != null && headers.TryGetValue("Content-Type", out var c)) { ct = c; headers = new Dictionary<string, string>(headers); headers.Remove("Content-Type"); }
			m_task = WebFetch.Send(postData == null ? "GET" : "POST", url, postData, ct, headers);
		}
		private WebFetch.Result Result { get { m_task.Wait(); return m_task.Result; } }
		public override bool keepWaiting => !m_task.IsCompleted;
		public bool isDone => m_task.IsCompleted;
		public float progress => isDone ? 1f : 0f;
		public string error => isDone ? Result.Error : null;
		public byte[] bytes => Result.Bytes;
		public string text => Encoding.UTF8.GetString(Result.Bytes);
		public Dictionary<string, string> responseHeaders => Result.Headers;
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public AssetBundle assetBundle => AssetBundle.LoadFromMemory(bytes);
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] m_data = new byte[0];
		public byte[] data => m_data;
		public string text => Encoding.UTF8.GetString(m_data);
		public bool isDone { get; internal set; }
		public void Dispose() { }
	}
	public sealed class DownloadHandlerBuffer : DownloadHandler { }
	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(m_data); return t; } }
		public static Texture2D GetContent(UnityWebRequest www) { return ((DownloadHandlerTexture)www.downloadHandler).texture; }
	}
	public class UploadHandler : IDisposable { internal byte[] m_data; public string contentType { get; set; } public byte[] data => m_data; public void Dispose() { } }
	public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { m_data = data; } }

	public sealed class UnityWebRequestAsyncOperation : AsyncOperation, IWebPending
	{
		internal Task m_task;
		public UnityWebRequest webRequest { get; internal set; }
		Task IWebPending.Task => m_task;
	}

	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE";
		private readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
		private Task<WebFetch.Result> m_task;

		public UnityWebRequest() { }
		public UnityWebRequest(string url) { this.url = url; method = kHttpVerbGET; }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method) { this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

		public string url { get; set; }
		public string method { get; set; } = kHttpVerbGET;
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isDone
		{
			get
			{
				if (m_task == null || !m_task.IsCompleted) return false;
				if (downloadHandler != null && !downloadHandler.isDone) { downloadHandler.m_data = m_task.Result.Bytes; downloadHandler.isDone = true; }
				responseCode = m_task.Result.Code;
				error = m_task.Result.Error;
				return true;
			}
		}
		public bool isNetworkError => isDone && responseCode == 0 && error != null;
		public bool isHttpError => isDone && responseCode >= 400;
		public float downloadProgress => isDone ? 1f : 0f;

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
		public static UnityWebRequest Post(string uri, WWWForm form)
		{
			var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data) { contentType = "application/x-www-form-urlencoded" });
			return r;
		}
		public static UnityWebRequest Post(string uri, string postData)
		{
			return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = "application/x-www-form-urlencoded" });
		}
		public static UnityWebRequest Put(string uri, string bodyData) { return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(bodyData ?? ""))); }
		public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }
		public static UnityWebRequest GetAssetBundle(string uri) { return Get(uri); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }

		public void SetRequestHeader(string name, string value) { m_headers[name] = value; }
		public string GetResponseHeader(string name) { return isDone && m_task.Result.Headers.TryGetValue(name.ToUpperInvariant(), out var v) ? v : null; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			string ct = uploadHandler?.contentType;
			if (m_headers.TryGetValue("Content-Type", out var c)) { ct = c; m_headers.Remove("Content-Type"); }
			m_task = WebFetch.Send(method, url, uploadHandler?.data, ct, m_headers);
			var op = new UnityWebRequestAsyncOperation { webRequest = this, m_task = m_task };
			op.m_isDone = () => isDone;
			return op;
		}
		public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }
		public void Abort() { }
		public void Dispose() { }
	}
}
