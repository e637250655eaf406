// Stands in for the Facebook SDK's FB class: Init, sign-in with read permissions (the user FacebookUsers names signs
// in), LogOut, Graph API reads answered from the stand-in's users, app requests and link shares (printed). Answers are
// given at once, on the caller's thread.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public delegate void HideUnityDelegate(bool isUnityShown);

	/// <summary>
	/// Only GET exists here; the SDK's HttpMethod also has POST and DELETE.
	/// </summary>
	public enum HttpMethod
	{
		GET
	}

	public static class FB
	{
		private static int s_requestCount;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		/// <summary>
		/// appId and the options are ignored, and onHideUnity is never called; onInitComplete runs
		/// before Init returns, whereas the SDK calls it once its initialisation finishes.
		/// </summary>
		public static void Init(string appId, bool cookie = true, bool logging = true, bool status = true, bool xfbml = false, bool frictionlessRequests = true, string authResponse = null, string javascriptSDKLocale = "en_US", HideUnityDelegate onHideUnity = null, InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			FacebookResult result = new FacebookResult();
			string id = FacebookUsers.SignInUserId;
			FacebookUsers.User user = FacebookUsers.Find(id);
			if (string.IsNullOrEmpty(id))
			{
				result.Cancelled = true;
				result.ResultDictionary["cancelled"] = true;
			}
			else if (user == null)
			{
				result.Error = "No Facebook user " + id;
			}
			else
			{
				// Every requested permission is granted, while the SDK's dialog lets the user
				// decline some.
				List<string> granted = permissions == null ? new List<string>() : permissions.ToList();
				AccessToken.CurrentAccessToken = new AccessToken(FacebookUsers.IssueToken(id), id, granted);
				result.AccessToken = AccessToken.CurrentAccessToken;
				result.ResultDictionary["access_token"] = result.AccessToken.TokenString;
				result.ResultDictionary["user_id"] = id;
				result.ResultDictionary["permissions"] = string.Join(",", granted);
				Console.WriteLine("Facebook: signed in as " + user.FullName + " (" + id + ")");
			}
			if (callback != null)
				callback(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>Reads of a user ("/me" or "/{id}") and of "/me/friends" (friends who play) and "/me/invitable_friends"
		/// (friends who do not), with "fields", "limit" and "offset".</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			FacebookResult result = new FacebookResult();
			string[] parts = query.Split(new[] { '?' }, 2);
			string[] path = parts[0].Trim('/').Split('/');
			Dictionary<string, string> args = new Dictionary<string, string>();
			if (parts.Length > 1)
			{
				foreach (string pair in parts[1].Split('&'))
				{
					string[] kv = pair.Split(new[] { '=' }, 2);
					args[kv[0]] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
				}
			}
			string fields;
			if (!args.TryGetValue("fields", out fields))
				fields = "id,name";
			string me = IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : null;
			FacebookUsers.User node = FacebookUsers.Find(path[0] == "me" ? me : path[0]);

			if (method != HttpMethod.GET)
				result.Error = "Only reads are supported";
			else if (node == null)
				result.Error = path[0] == "me" ? "An active access token must be used to query information about the current user." : "Unknown object " + path[0];
			else if (path.Length == 1)
				result.ResultDictionary = Fields(node, fields);
			else if (path.Length == 2 && (path[1] == "friends" || path[1] == "invitable_friends"))
			{
				bool installed = path[1] == "friends";
				List<FacebookUsers.User> users = FacebookUsers.FriendsOf(node.id).Where(u => u.installed == installed).ToList();
				int limit, offset;
				if (!args.ContainsKey("limit") || !int.TryParse(args["limit"], out limit))
					limit = 25;
				if (!args.ContainsKey("offset") || !int.TryParse(args["offset"], out offset))
					offset = 0;
				List<object> data = users.Skip(offset).Take(limit).Select(u => (object)Fields(u, fields)).ToList();
				result.ResultList = data;
				result.ResultDictionary["data"] = data;
				Dictionary<string, object> paging = new Dictionary<string, object>();
				if (offset + limit < users.Count)
					paging["next"] = "/" + string.Join("/", path) + "?fields=" + fields + "&limit=" + limit + "&offset=" + (offset + limit);
				result.ResultDictionary["paging"] = paging;
				result.ResultDictionary["summary"] = new Dictionary<string, object>() { { "total_count", users.Count } };
			}
			else
				result.Error = "Unsupported get request: " + parts[0];
			if (callback != null)
				callback(result);
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			FacebookResult result = new FacebookResult();
			if (!IsLoggedIn)
				result.Error = "Not signed in";
			else
			{
				// filters, excludeIds and maxRecipients are ignored, and no dialog is shown.
				List<string> recipients = to == null ? new List<string>() : to.ToList();
				result.ResultDictionary["request"] = (++s_requestCount).ToString();
				result.ResultDictionary["to"] = string.Join(",", recipients);
				Console.WriteLine("Facebook app request from " + AccessToken.CurrentAccessToken.UserId + " to [" + string.Join(",", recipients) + "]: " + title + " " + message + " " + data);
			}
			if (callback != null)
				callback(result);
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			FacebookResult result = new FacebookResult();
			if (!IsLoggedIn)
				result.Error = "Not signed in";
			else
			{
				result.PostId = AccessToken.CurrentAccessToken.UserId + "_" + (++s_requestCount);
				result.ResultDictionary["postId"] = result.PostId;
				Console.WriteLine("Facebook share by " + AccessToken.CurrentAccessToken.UserId + ": " + contentURL + " " + contentTitle + " " + contentDescription);
			}
			if (callback != null)
				callback(result);
		}

		private static Dictionary<string, object> Fields(FacebookUsers.User a_user, string a_fields)
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			foreach (string field in a_fields.Split(','))
			{
				// Modifiers after a dot, as in picture.type(large), are dropped, and unknown
				// fields are skipped, where the Graph API answers with an error.
				switch (field.Split('.')[0])
				{
					case "id": values["id"] = a_user.id; break;
					case "name": values["name"] = a_user.FullName; break;
					case "first_name": values["first_name"] = a_user.first_name; break;
					case "last_name": values["last_name"] = a_user.last_name; break;
					case "gender": values["gender"] = a_user.gender; break;
					case "token_for_business": values["token_for_business"] = "BIZ" + a_user.id; break;
					case "picture":
						if (!string.IsNullOrEmpty(a_user.picture))
							values["picture"] = new Dictionary<string, object>() { { "data", new Dictionary<string, object>() { { "url", a_user.picture } } } };
						break;
				}
			}
			return values;
		}
	}
}
