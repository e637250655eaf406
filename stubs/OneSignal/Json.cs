// Stands in for the MiniJSON copy shipped with the OneSignal push SDK: objects become Dictionary<string, object>,
// arrays List<object>, whole numbers long, other numbers double; enum values are written by name. It hands on to the
// game's own GaltaRio.ToolBox.Utilities.Json, which reads and writes JSON the same way.
namespace OneSignalPush.MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return GaltaRio.ToolBox.Utilities.Json.Serialize(obj);
		}

		public static object Deserialize(string json)
		{
			return GaltaRio.ToolBox.Utilities.Json.Deserialize(json);
		}
	}
}
