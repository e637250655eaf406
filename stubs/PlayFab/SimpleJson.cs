// Stands in for the PlayFab SDK's bundled SimpleJson: JSON text to and from objects (here through Newtonsoft.Json).
using Newtonsoft.Json;

namespace PlayFab.SimpleJson
{
	public static class SimpleJson
	{
		public static T DeserializeObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
