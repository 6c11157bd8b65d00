// Stand-in for MiniJSON's Json.Deserialize: JSON text to plain values, handed on to Newtonsoft.Json.
// An object is a Dictionary<string, object>, an array a List<object>, a number a long or a double,
// then string, bool and null; text that is not JSON gives null.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
				{
					JToken token = JToken.ReadFrom(reader);
					return reader.Read() ? null : ToPlain(token);
				}
			}
			catch (JsonReaderException)
			{
				return null;
			}
		}

		static object ToPlain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
				case JTokenType.Array:
					return token.Select(ToPlain).ToList();
				case JTokenType.Integer:
					return (long)token;
				case JTokenType.Float:
					return (double)token;
				case JTokenType.Boolean:
					return (bool)token;
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return (string)token;
			}
		}
	}
}
