// Stands in for the MiniJSON copy shipped with the OneSignal push SDK: objects become Dictionary<string, object>,
// arrays List<object>, whole numbers long, other numbers double; enum values are written by name.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OneSignalPush.MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj, new Newtonsoft.Json.Converters.StringEnumConverter());
		}

		public static object Deserialize(string json)
		{
			try { return Plain(JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })); }
			catch (JsonException) { return null; }
		}

		private static object Plain(JToken a_token)
		{
			switch (a_token.Type)
			{
				case JTokenType.Object: return ((JObject)a_token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JTokenType.Array: return a_token.Select(Plain).ToList();
				case JTokenType.Integer: return a_token.Value<long>();
				case JTokenType.Float: return a_token.Value<double>();
				case JTokenType.Null: return null;
				default: return ((JValue)a_token).Value;
			}
		}
	}
}
