// Stands in for Application, Time, Debug, Screen, SystemInfo, SleepTimeout, Handheld and PlayerPrefs.
// Debug.Log* print to standard output (errors to standard error) and reach Application.logMessageReceived.
// PlayerPrefs live in <persistentDataPath>/PlayerPrefs.json (path: EngineLoop.PersistentDataPath).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool isPlaying => true;
		public static bool isEditor => false;
		/// <summary>The player settings' bundle id and version: settable, first read from GALTARIO_BUNDLE_ID / GALTARIO_APP_VERSION.</summary>
		public static string bundleIdentifier { get; set; } = Environment.GetEnvironmentVariable("GALTARIO_BUNDLE_ID") ?? "com.galtario.texasholdem";
		public static string version { get; set; } = Environment.GetEnvironmentVariable("GALTARIO_APP_VERSION") ?? "1.0";
		public static string persistentDataPath => EngineLoop.PersistentDataPath;

		/// <summary>No browser here: the URL is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); EngineLoop.OpenedUrls.Add(url); }
		/// <summary>Ends the host's frame loop (OnApplicationQuit is sent by EngineLoop.Quit).</summary>
		public static void Quit() { EngineLoop.RequestQuit(); }
	}

	public static class Time
	{
		private static readonly Stopwatch s_clock = Stopwatch.StartNew();
		public static float deltaTime { get; internal set; } = 1f / 30f;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup => (float)s_clock.Elapsed.TotalSeconds;
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get; set; } = true;
		private static void Write(LogType type, object message)
		{
			var e = message as Exception;
			var text = e != null ? e.GetType().Name + ": " + e.Message : message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : "[" + type + "] ";
			if (type == LogType.Log || type == LogType.Warning) Console.WriteLine(prefix + text); else Console.Error.WriteLine(prefix + (e != null ? e.ToString() : text));
			if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) EngineLoop.Errors.Add(text);
			Application.RaiseLog(text, e?.StackTrace ?? string.Empty, type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Host " + Environment.OSVersion.Platform;
		public static string operatingSystem => Environment.OSVersion.VersionString;
		/// <summary>Stable per machine and user, like the engine's.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				var bytes = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(bytes).ToLowerInvariant();
			}
		}
	}

	public static class Handheld
	{
		/// <summary>
		/// No device here, so this only prints a line where the engine would vibrate the handset.
		/// </summary>
		public static void Vibrate() { Console.WriteLine("[Vibrate]"); }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_prefs;
		private static string s_loadedFrom;
		private static string FilePath => Path.Combine(EngineLoop.PersistentDataPath, "PlayerPrefs.json");

		private static Dictionary<string, object> Prefs
		{
			get
			{
				// The store reloads from disk whenever EngineLoop.PersistentDataPath points
				// somewhere new, so each data folder keeps its own prefs; the engine has a single
				// store per app.
				if (s_prefs == null || s_loadedFrom != FilePath)
				{
					s_loadedFrom = FilePath;
					s_prefs = File.Exists(FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
						: new Dictionary<string, object>();
				}
				return s_prefs;
			}
		}
		/// <summary>
		/// Every set writes the whole file at once, while Unity keeps changes in memory until Save
		/// is called or the application quits.
		/// </summary>
		private static void Set(string key, object value) { Prefs[key] = value; Save(); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
		}
	}
}
