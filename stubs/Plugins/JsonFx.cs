// Stand-in for JsonFx 1.x (JsonFx.Json.JsonReader / JsonWriter), handed on to Newtonsoft.Json. Read
// into object (or object values inside dictionaries) a JSON object becomes Dictionary<string, object>,
// an array object[], a whole number int (long when too big), a number with a fraction float, and no
// string is turned into a date, so values read back as they were written.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, JsonWriter.Settings);
		}
	}

	public static class JsonWriter
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			DateParseHandling = DateParseHandling.None,
			Converters = { new PlainObjectConverter(), new StringEnumConverter() },
		};

		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, Settings);
		}
	}

	/// <summary>Reads JSON into object-typed places as plain values, the way JsonFx did.</summary>
	class PlainObjectConverter : JsonConverter
	{
		public override bool CanWrite { get { return false; } }

		public override bool CanConvert(Type objectType) { return objectType == typeof(object); }

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return Plain(JToken.ReadFrom(reader));
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		static object Plain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					var dict = new Dictionary<string, object>();
					foreach (var p in (JObject)token) dict[p.Key] = Plain(p.Value);
					return dict;
				case JTokenType.Array:
					var array = (JArray)token;
					var items = new object[array.Count];
					for (int i = 0; i < items.Length; i++) items[i] = Plain(array[i]);
					return items;
				case JTokenType.Integer:
					object whole = ((JValue)token).Value;
					if (whole is long && (long)whole >= int.MinValue && (long)whole <= int.MaxValue) return (int)(long)whole;
					return whole;
				case JTokenType.Float:
					return Convert.ToSingle(((JValue)token).Value);
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}
	}
}
