// Stands in for the MiniJSON copy shipped with the Unibill billing SDK: objects become Dictionary<string, object>,
// arrays List<object>, whole numbers long, other numbers double. It hands on to the game's own
// GaltaRio.ToolBox.Utilities.Json, which reads JSON the same way.
namespace Unibill.Impl
{
	public static class MiniJSON
	{
		public static object jsonDecode(string json)
		{
			return GaltaRio.ToolBox.Utilities.Json.Deserialize(json);
		}
	}
}
