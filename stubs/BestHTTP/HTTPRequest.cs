// Stands in for the BestHTTP client: a request is handed on to HttpClient, and its answer (or its failure, with a null
// response and Exception set) comes back to the callback on the game's thread at a following frame. Facebook's
// profile pictures (graph.facebook.com/.../picture) are answered here, as the Facebook stand-in's, with a blank picture.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace BestHTTP
{
	public enum HTTPMethods
	{
		Get,
		Post
	}

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
	public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

	public class HTTPRequest
	{
		private static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.All }) { Timeout = TimeSpan.FromSeconds(30) };

		private readonly OnRequestFinishedDelegate m_callback;
		private readonly List<KeyValuePair<string, string>> m_headers = new List<KeyValuePair<string, string>>();
		private List<KeyValuePair<string, string>> m_fields;

		public OnDownloadProgressDelegate OnProgress;

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			m_callback = callback;
		}

		public Uri Uri { get; private set; }
		public HTTPMethods MethodType { get; private set; }
		public Exception Exception { get; private set; }
		public HTTPResponse Response { get; private set; }
		public bool DisableCache { get; set; }
		public bool UseAlternateSSL { get; set; }

		public void AddHeader(string name, string value)
		{
			m_headers.Add(new KeyValuePair<string, string>(name, value));
		}

		// Fields are sent as a url-encoded form, which sets the body's content type.
		public void AddField(string fieldName, string value)
		{
			if (m_fields == null) m_fields = new List<KeyValuePair<string, string>>();
			m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		}

		public HTTPRequest Send()
		{
			if (Uri.Host == "graph.facebook.com" && Uri.AbsolutePath.EndsWith("/picture"))
			{
				Response = new HTTPResponse(200, ContentServer.BlankImage.Png(200, 200));
				HTTPUpdateDelegator.RunWhenDone(Task.CompletedTask, Finish);
				return this;
			}
			var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
			if (m_fields != null) message.Content = new FormUrlEncodedContent(m_fields);
			// A body header such as Content-Type is not taken here: the form gives the body its type.
			foreach (var header in m_headers) message.Headers.TryAddWithoutValidation(header.Key, header.Value);
			var answered = Task.Run(async () =>
			{
				try
				{
					using (var answer = await s_client.SendAsync(message))
					{
						Response = new HTTPResponse((int)answer.StatusCode, await answer.Content.ReadAsByteArrayAsync());
					}
				}
				catch (Exception e)
				{
					Exception = e;
				}
			});
			HTTPUpdateDelegator.RunWhenDone(answered, Finish);
			return this;
		}

		private void Finish()
		{
			// Progress is told of what was received: an empty body (such as a 404's) reports none.
			if (Response != null && Response.Data.Length > 0 && OnProgress != null) OnProgress(this, Response.Data.Length, Response.Data.Length);
			if (m_callback != null) m_callback(this, Response);
		}
	}
}
