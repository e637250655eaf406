// Stands in for UnityEngine.JsonUtility, following the engine's rules: public fields and [SerializeField]
// non-public fields (no properties, no dictionaries); nested plain classes only when [Serializable], engine structs
// (Color, Vector3, ...) by their fields; engine object references are left out. Written over Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private sealed class FieldsOnlyResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return Serialized.Fields(objectType).Where(f => (f.DeclaringType.IsValueType || !Serialized.IsEngineType(f.DeclaringType)) && Allowed(f.FieldType)).Cast<MemberInfo>().Reverse().ToList();
			}
			private static bool Allowed(Type t)
			{
				if (t.IsArray) return Allowed(t.GetElementType());
				if (Serialized.IsList(t)) return Allowed(t.GetGenericArguments()[0]);
				if (typeof(Object).IsAssignableFrom(t)) return false;
				return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)
					|| (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType);
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				var c = base.CreateObjectContract(objectType);
				if (c.DefaultCreator == null && !objectType.IsAbstract) c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
				return c;
			}
		}

		private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldsOnlyResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			NullValueHandling = NullValueHandling.Include,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
		};

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return string.Empty;
			// An array or list passed in comes out as a JSON array here, whereas Unity's
			// JsonUtility does not take a top-level array or list and gives an empty object.
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_settings);
		}
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			var obj = Activator.CreateInstance(type, true);
			Populate(json, obj);
			return obj;
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			Populate(json, objectToOverwrite);
		}
		private static void Populate(string json, object target)
		{
			try { JsonConvert.PopulateObject(json, target, s_settings); }
			catch (JsonReaderException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
		}
	}
}
