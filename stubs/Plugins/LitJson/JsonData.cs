// Stand-in for LitJson's JsonData: a parsed JSON value (a Newtonsoft.Json token), read with its
// string indexer and the (string) and (int) casts.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
	public class JsonData
	{
		readonly JToken m_token;

		JsonData(JToken token)
		{
			m_token = token;
		}

		internal static JsonData Parse(string json)
		{
			using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
				return new JsonData(JToken.ReadFrom(reader));
		}

		/// <summary>A member of an object; a missing one throws, as in LitJson.</summary>
		public JsonData this[string prop_name]
		{
			get
			{
				JObject obj = m_token as JObject;
				if (obj == null)
					throw new InvalidOperationException("Instance of JsonData is not a dictionary");
				JToken value;
				if (!obj.TryGetValue(prop_name, out value))
					throw new KeyNotFoundException("The given key '" + prop_name + "' was not present in the JsonData.");
				return new JsonData(value);
			}
		}

		public static explicit operator string(JsonData data)
		{
			if (data.m_token.Type == JTokenType.Null)
				return null;
			if (data.m_token.Type != JTokenType.String)
				throw new InvalidCastException("Instance of JsonData doesn't hold a string");
			return (string)data.m_token;
		}

		public static explicit operator int(JsonData data)
		{
			if (data.m_token.Type != JTokenType.Integer)
				throw new InvalidCastException("Instance of JsonData doesn't hold an int");
			return (int)data.m_token;
		}

		public override string ToString()
		{
			return m_token.Type == JTokenType.String ? (string)m_token : m_token.ToString(Formatting.None);
		}
	}
}
