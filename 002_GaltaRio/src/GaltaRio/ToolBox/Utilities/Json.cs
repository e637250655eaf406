using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GaltaRio.ToolBox.Utilities
{
	/// <summary>
	/// JSON text to and from plain objects: objects become Dictionary&lt;string, object&gt;, arrays
	/// List&lt;object&gt;, whole numbers long, other numbers double, dates stay text. Invalid text gives
	/// null. Enum values are written by name.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string a_json)
		{
			if (a_json == null)
			{
				return null;
			}
			try
			{
				return ToPlain(JToken.ReadFrom(new JsonTextReader(new StringReader(a_json)) { DateParseHandling = DateParseHandling.None }));
			}
			catch (JsonReaderException)
			{
				return null;
			}
		}

		public static string Serialize(object a_object)
		{
			return JsonConvert.SerializeObject(a_object, new Newtonsoft.Json.Converters.StringEnumConverter());
		}

		private static object ToPlain(JToken a_token)
		{
			switch (a_token.Type)
			{
				case JTokenType.Object:
					Dictionary<string, object> l_object = new Dictionary<string, object>();
					foreach (JProperty l_property in ((JObject)a_token).Properties())
					{
						l_object[l_property.Name] = ToPlain(l_property.Value);
					}
					return l_object;
				case JTokenType.Array:
					List<object> l_array = new List<object>();
					foreach (JToken l_item in (JArray)a_token)
					{
						l_array.Add(ToPlain(l_item));
					}
					return l_array;
				case JTokenType.Integer:
					return a_token.Value<long>();
				case JTokenType.Float:
					return a_token.Value<double>();
				case JTokenType.Boolean:
					return a_token.Value<bool>();
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return a_token.ToString();
			}
		}
	}
}
