// Stand-in for LitJson's JsonMapper: objects to JSON text and back, handed on to Newtonsoft.Json.
// An object is written with its public fields (marked [NonSerialized] or not, as LitJson does) and its public properties that have a setter (of any
// access, so `{ get; private set; }` data comes back); computed get-only properties, delegates and
// engine objects are left out. Floats, lists, arrays, dictionaries and nested classes round-trip.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace LitJson
{
	public static class JsonMapper
	{
		static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
		{
			ContractResolver = new MemberContractResolver(),
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			DateParseHandling = DateParseHandling.None,
			FloatParseHandling = FloatParseHandling.Double,
		};

		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj, s_settings);
		}

		public static T ToObject<T>(string json)
		{
			if (typeof(T) == typeof(JsonData))
				return (T)(object)JsonData.Parse(json);
			return JsonConvert.DeserializeObject<T>(json, s_settings);
		}

		sealed class MemberContractResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var members = new List<MemberInfo>();
				foreach (FieldInfo f in objectType.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (!f.IsInitOnly && IsValue(f.FieldType) && !members.Any(m => m.Name == f.Name))
						members.Add(f);
				}
				IEnumerable<PropertyInfo> properties = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
					.Where(p => p.GetIndexParameters().Length == 0 && p.GetGetMethod() != null && p.GetSetMethod(true) != null && IsValue(p.PropertyType))
					.OrderByDescending(p => Depth(p.DeclaringType));
				foreach (PropertyInfo p in properties)
				{
					if (!members.Any(m => m.Name == p.Name))
						members.Add(p);
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Ignored = false;
				property.Writable = member is FieldInfo || ((PropertyInfo)member).GetSetMethod(true) != null;
				return property;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				if (contract.DefaultCreator == null && contract.CreatorParameters.Count == 0 && !objectType.IsAbstract && !objectType.IsInterface)
					contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
				return contract;
			}

			static bool IsValue(Type type)
			{
				return !typeof(Delegate).IsAssignableFrom(type) && !typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsPointer;
			}

			static int Depth(Type type)
			{
				int depth = 0;
				for (Type t = type; t != null; t = t.BaseType)
					depth++;
				return depth;
			}
		}
	}
}
