// Stands in for the in-game log console "Reporter": it keeps every log message (Application.logMessageReceived)
// and OnGUIDraw shows them as labels, with count lines and Clear / Collapse buttons.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	private struct Entry { public string Text; public LogType Type; }
	private readonly List<Entry> m_logs = new List<Entry>();
	private bool m_collapse;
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
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Clear")) m_logs.Clear();
		if (GUILayout.Button(m_collapse ? "Expand" : "Collapse")) m_collapse = !m_collapse;
		GUILayout.Label("Logs: " + (m_logs.Count - errors - warnings) + " Warnings: " + warnings + " Errors: " + errors);
		GUILayout.EndHorizontal();
		var shown = m_collapse
			? m_logs.GroupBy(l => l.Text + "|" + l.Type).Select(g => new Entry { Text = g.First().Text + " (" + g.Count() + ")", Type = g.First().Type })
			: m_logs.AsEnumerable();
		foreach (var e in shown.Reverse().Take(maxShown).Reverse())
			GUILayout.Label("[" + e.Type + "] " + e.Text);
	}
}
