// Stands in for the OneSignal push SDK: player ids are handed out in process, and a notification posted to an id is
// delivered (its payload sent through JSON as a push service does) to the handler registered under that id.
using System;
using System.Collections.Generic;

public static class OneSignal
{
	public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
	public delegate void IdsAvailableCallback(string playerID, string pushToken);
	public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
	public delegate void OnPostNotificationFailure(Dictionary<string, object> response);

	private static readonly Dictionary<string, NotificationReceived> s_handlers = new Dictionary<string, NotificationReceived>();
	private static readonly Dictionary<string, Dictionary<string, string>> s_tags = new Dictionary<string, Dictionary<string, string>>();
	private static string s_playerId;
	private static string s_pushToken;

	public static void SetLogLevel(LOG_LEVEL inLogLevel, LOG_LEVEL inVisualLevel) { }
	public static void EnableInAppAlertNotification(bool enable) { }
	public static void EnableNotificationsWhenActive(bool enable) { }

	// Each Init is one device registering: it gets a new player id and push token.
	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate, bool autoRegister)
	{
		lock (s_handlers)
		{
			s_playerId = Guid.NewGuid().ToString();
			s_pushToken = Guid.NewGuid().ToString("N");
			s_handlers[s_playerId] = inNotificationDelegate;
			s_tags[s_playerId] = new Dictionary<string, string>();
		}
	}

	public static void GetIdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
	{
		inIdsAvailableDelegate(s_playerId, s_pushToken);
	}

	public static void SendTag(string tagName, string tagValue)
	{
		if (s_playerId != null) s_tags[s_playerId][tagName] = tagValue;
	}

	public static void SendTags(IDictionary<string, string> tags)
	{
		foreach (var kv in tags) SendTag(kv.Key, kv.Value);
	}

	public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess inOnPostNotificationSuccess, OnPostNotificationFailure inOnPostNotificationFailure)
	{
		var targets = new List<NotificationReceived>();
		var invalid = new List<object>();
		var ids = data.TryGetValue("include_player_ids", out object o) ? o as IEnumerable<string> : null;
		lock (s_handlers)
		{
			foreach (string id in ids ?? new string[0])
			{
				if (id != null && s_handlers.TryGetValue(id, out NotificationReceived handler)) targets.Add(handler);
				else invalid.Add(id);
			}
		}
		if (targets.Count == 0)
		{
			var errors = new Dictionary<string, object> { { "invalid_player_ids", invalid } };
			inOnPostNotificationFailure?.Invoke(new Dictionary<string, object> { { "errors", errors } });
			return;
		}

		var response = new Dictionary<string, object> { { "id", Guid.NewGuid().ToString() }, { "recipients", (long)targets.Count } };
		if (invalid.Count > 0) response["errors"] = new Dictionary<string, object> { { "invalid_player_ids", invalid } };
		inOnPostNotificationSuccess?.Invoke(response);

		string message = Text(data, "contents");
		string title = Text(data, "headings");
		string payload = data.TryGetValue("data", out object d) ? OneSignalPush.MiniJSON.Json.Serialize(d) : null;
		foreach (var handler in targets)
		{
			var additional = payload != null ? (Dictionary<string, object>)OneSignalPush.MiniJSON.Json.Deserialize(payload) : new Dictionary<string, object>();
			if (!string.IsNullOrEmpty(title)) additional["title"] = title;
			handler?.Invoke(message, additional, true);
		}
	}

	private static string Text(Dictionary<string, object> a_data, string a_key)
	{
		if (a_data.TryGetValue(a_key, out object o) && o is IDictionary<string, string> byLanguage && byLanguage.TryGetValue("en", out string text)) return text;
		return null;
	}
}
