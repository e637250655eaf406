// Stands in for the OneSignal push SDK and its push service. A device keeps the player id it registered with (a file
// under the persistent data path). A notification posted to an id is delivered (its payload sent through JSON as a push
// service does) to the handler registered under that id in this process; one to any other id waits in an outbox beside
// the PlayFab stand-in's state until that device's next Init, which delivers it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

public static class OneSignal
{
	public enum LOG_LEVEL { NONE, ERROR, VERBOSE }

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

	// Each Init is the device registering: its player id lasts, its push token is new; what waits for it is delivered.
	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate, bool autoRegister)
	{
		string device = Path.Combine(UnityEngine.Application.persistentDataPath, "onesignal_player_id");
		List<Dictionary<string, string>> waiting;
		lock (s_handlers)
		{
			s_playerId = File.Exists(device) ? File.ReadAllText(device) : Guid.NewGuid().ToString();
			Directory.CreateDirectory(Path.GetDirectoryName(device));
			File.WriteAllText(device, s_playerId);
			s_pushToken = Guid.NewGuid().ToString("N");
			s_handlers[s_playerId] = inNotificationDelegate;
			s_tags[s_playerId] = new Dictionary<string, string>();
			var outbox = Outbox();
			waiting = outbox.Where(n => n["to"] == s_playerId).ToList();
			if (waiting.Count > 0) File.WriteAllText(OutboxFile, JsonConvert.SerializeObject(outbox.Except(waiting)));
		}
		foreach (var n in waiting) Deliver(inNotificationDelegate, n["message"], n["title"], n["data"], false);
	}

	private static string OutboxFile { get { return PlayFab.PlayFabBackend.BesideState("onesignal_outbox.json"); } }

	private static List<Dictionary<string, string>> Outbox()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(OutboxFile));
		return File.Exists(OutboxFile) ? JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(File.ReadAllText(OutboxFile)) : new List<Dictionary<string, string>>();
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
		var away = new List<string>();
		var invalid = new List<object>();
		var ids = data.TryGetValue("include_player_ids", out object o) ? o as IEnumerable<string> : null;
		lock (s_handlers)
		{
			foreach (string id in ids ?? new string[0])
			{
				// A handler whose object is destroyed belongs to a run that has ended: its device is away.
				if (id == null) invalid.Add(id);
				else if (s_handlers.TryGetValue(id, out NotificationReceived handler) && !(handler?.Target is UnityEngine.Object owner && owner == null)) targets.Add(handler);
				else away.Add(id);
			}
		}
		if (targets.Count + away.Count == 0)
		{
			var errors = new Dictionary<string, object> { { "invalid_player_ids", invalid } };
			inOnPostNotificationFailure?.Invoke(new Dictionary<string, object> { { "errors", errors } });
			return;
		}

		var response = new Dictionary<string, object> { { "id", Guid.NewGuid().ToString() }, { "recipients", (long)(targets.Count + away.Count) } };
		if (invalid.Count > 0) response["errors"] = new Dictionary<string, object> { { "invalid_player_ids", invalid } };
		inOnPostNotificationSuccess?.Invoke(response);

		string message = Text(data, "contents");
		string title = Text(data, "headings");
		string payload = data.TryGetValue("data", out object d) ? OneSignalPush.MiniJSON.Json.Serialize(d) : null;
		if (away.Count > 0)
		{
			lock (s_handlers)
			{
				var outbox = Outbox();
				outbox.AddRange(away.Select(id => new Dictionary<string, string> { { "to", id }, { "message", message }, { "title", title }, { "data", payload } }));
				File.WriteAllText(OutboxFile, JsonConvert.SerializeObject(outbox));
			}
		}
		foreach (var handler in targets) Deliver(handler, message, title, payload, true);
	}

	private static void Deliver(NotificationReceived a_handler, string a_message, string a_title, string a_payload, bool a_isActive)
	{
		var additional = a_payload != null ? (Dictionary<string, object>)OneSignalPush.MiniJSON.Json.Deserialize(a_payload) : new Dictionary<string, object>();
		if (!string.IsNullOrEmpty(a_title)) additional["title"] = a_title;
		a_handler?.Invoke(a_message, additional, a_isActive);
	}

	private static string Text(Dictionary<string, object> a_data, string a_key)
	{
		if (a_data.TryGetValue(a_key, out object o) && o is IDictionary<string, string> byLanguage && byLanguage.TryGetValue("en", out string text)) return text;
		return null;
	}
}
