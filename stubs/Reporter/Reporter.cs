// Stands in for the in-game log console "Reporter": it keeps every log message (Application.logMessageReceived)
// and OnGUIDraw shows them as labels under a line of counts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	private struct Entry { public string Text; public LogType Type; }
	private readonly List<Entry> m_logs = new List<Entry>();
	public bool Initialized;
	public int maxShown = 50;

	public void Initialize()
	{
		if (Initialized) return;
		Initialized = true;
		Application.logMessageReceived += CaptureLog;
	}

	private void Awake() { Initialize(); }
	private void OnDestroy() { Application.logMessageReceived -= CaptureLog; }

	private void CaptureLog(string condition, string stackTrace, LogType type) { m_logs.Add(new Entry { Text = condition, Type = type }); }

	public void OnGUIDraw()
	{
		int errors = m_logs.Count(l => l.Type == LogType.Error || l.Type == LogType.Exception || l.Type == LogType.Assert);
		int warnings = m_logs.Count(l => l.Type == LogType.Warning);
		GUILayout.Label("Logs: " + (m_logs.Count - errors - warnings) + " Warnings: " + warnings + " Errors: " + errors);
		foreach (var e in m_logs.AsEnumerable().Reverse().Take(maxShown).Reverse())
			GUILayout.Label("[" + e.Type + "] " + e.Text);
	}
}
