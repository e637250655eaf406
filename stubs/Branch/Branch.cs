// Stands in for the Branch deep-link SDK and its service: a session that starts at once, an identity, referral links
// made from the channel and the identity, and the events the game reports, kept in a list and printed. A new install
// opened from a referral link is told the link (OpenedLink; the setting GALTARIO_OPENED_LINK, as the OS hands it to the
// app): the identity it then sets is recorded as referred by the link's identity, in a file beside the PlayFab
// stand-in's state (Referrals).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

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

	/// <summary>The link the app was opened from, null when none.</summary>
	public static string OpenedLink { get; set; } = Environment.GetEnvironmentVariable("GALTARIO_OPENED_LINK");

	private static string ReferralsFile { get { return PlayFab.PlayFabBackend.BesideState("branch_referrals.json"); } }

	/// <summary>The referred identities, each with the identity of the link it was opened from.</summary>
	public static Dictionary<string, string> Referrals()
	{
		return File.Exists(ReferralsFile) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(ReferralsFile)) : new Dictionary<string, string>();
	}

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
		string referrer = Uri.TryCreate(OpenedLink, UriKind.Absolute, out Uri link)
			? link.Query.TrimStart('?').Split('&').Where(p => p.StartsWith("identity=")).Select(p => Uri.UnescapeDataString(p.Substring(9))).FirstOrDefault() : null;
		var referrals = Referrals();
		if (referrer != null && referrer != userId && !referrals.ContainsKey(userId))
		{
			referrals[userId] = referrer;
			Directory.CreateDirectory(Path.GetDirectoryName(ReferralsFile));
			File.WriteAllText(ReferralsFile, JsonConvert.SerializeObject(referrals));
		}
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
