// Stands in for the Branch deep-link SDK: a session that starts at once, an identity, referral links made from the
// channel and the identity, and the events the game reports, kept in a list and printed.
using System;
using System.Collections.Generic;
using System.Linq;

public class BranchUniversalObject
{
}

public class BranchLinkProperties
{
}

public static class Branch
{
	public delegate void BranchCallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error);
	public delegate void BranchCallbackWithParams(Dictionary<string, object> parameters, string error);
	public delegate void BranchCallbackWithUrl(string url, string error);

	// Links are made under this address; the setting GALTARIO_LINK_BASE_URL replaces it.
	private const string kDefaultLinkBase = "http://127.0.0.1/link";

	private static string s_identity;

	/// <summary>The events reported so far: name and data (null when none was given).</summary>
	public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

	public static void setDebug()
	{
	}

	public static void initSession(BranchCallbackWithBranchUniversalObject callback)
	{
		callback(new BranchUniversalObject(), new BranchLinkProperties(), null);
	}

	public static void setIdentity(string userId, BranchCallbackWithParams callback)
	{
		if (string.IsNullOrEmpty(userId))
		{
			callback(null, "Invalid identity");
			return;
		}
		s_identity = userId;
		callback(new Dictionary<string, object> { { "identity", userId } }, null);
	}

	public static void logout()
	{
		s_identity = null;
	}

	public static void getReferralURL(Dictionary<string, object> parameters, string channel, BranchCallbackWithUrl callback)
	{
		if (s_identity == null)
		{
			callback(null, "No identity set");
			return;
		}
		string linkBase = Environment.GetEnvironmentVariable("GALTARIO_LINK_BASE_URL");
		var query = new List<string> { "channel=" + Uri.EscapeDataString(channel ?? string.Empty), "identity=" + Uri.EscapeDataString(s_identity) };
		query.AddRange(parameters.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(Convert.ToString(kv.Value))));
		callback((string.IsNullOrEmpty(linkBase) ? kDefaultLinkBase : linkBase) + "?" + string.Join("&", query), null);
	}

	public static void userCompletedAction(string action)
	{
		userCompletedAction(action, null);
	}

	public static void userCompletedAction(string action, Dictionary<string, object> state)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, object>>(action, state));
		Console.WriteLine("[Branch] event " + action + (s_identity != null ? " by " + s_identity : string.Empty));
	}
}
