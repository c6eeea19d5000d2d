// Stand-in for MiniJSON (AA_MiniJSON.Json.Deserialize), handed on to Newtonsoft.Json: objects become
// Dictionary<string, object>, arrays List<object>, whole numbers long, other numbers double, plus
// string, bool and null. Text that is not JSON gives null.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AA_MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
				JToken token = JToken.ReadFrom(reader);
				if (reader.Read()) return null; // text after the value
				return Plain(token);
			}
			catch (JsonException)
			{
				return null;
			}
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
					var list = new List<object>();
					foreach (var item in (JArray)token) list.Add(Plain(item));
					return list;
				case JTokenType.Integer:
					object whole = ((JValue)token).Value;
					return whole is long ? whole : (object)(double)(System.Numerics.BigInteger)whole;
				case JTokenType.Float:
					return System.Convert.ToDouble(((JValue)token).Value);
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}
	}
}
