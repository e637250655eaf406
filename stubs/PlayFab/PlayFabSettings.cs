// Stands in for the PlayFab SDK's PlayFabSettings: the title id and log level the client sets.
namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId { get; set; }
		public static PlayFabLogLevel LogLevel { get; set; }
	}
}
