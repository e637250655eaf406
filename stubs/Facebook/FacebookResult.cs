// Stands in for the Facebook SDK's result objects (login, graph, app request and share results) and the callback
// interfaces the SDK's own result-type file names.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IAppRequestResult : IResult
	{
	}

	internal interface IFacebookCallbackHandler
	{
	}

	internal interface IFacebookResultHandler
	{
	}

	internal class ResultContainer
	{
	}

	internal class FacebookResult : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
		public string RawResult { get { return JsonConvert.SerializeObject(ResultDictionary); } }
		public bool Cancelled { get; set; }
		public IList<object> ResultList { get; set; }
		public Texture2D Texture { get { return null; } }
		public AccessToken AccessToken { get; set; }
		public string PostId { get; set; }
	}
}
