// Stand-in for MsgPack's serialization rules (namespace MsgPack.Serialization, which the game's network
// commands import): how ObjectPacker packs an object with the MessagePack package. Primitives, strings,
// enums (as numbers), arrays, lists and dictionaries are MessagePack's own formatters; any other class
// or struct is a map of its fields by name: the public ones and the [SerializeField] ones, base classes'
// too, as Unity serializes them. Delegates and engine objects are left out. Unpacking makes the object
// with its parameterless constructor (or none) and sets the fields it finds; unknown keys are skipped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;

namespace MsgPack.Serialization
{
	public sealed class FieldResolver : IFormatterResolver
	{
		public static readonly FieldResolver Instance = new FieldResolver();

		public static readonly MessagePackSerializerOptions Options = MessagePackSerializerOptions.Standard.WithResolver(Instance);

		static readonly IFormatterResolver[] s_resolvers =
		{
			BuiltinResolver.Instance,
			DynamicEnumResolver.Instance,
			DynamicGenericResolver.Instance,
		};

		FieldResolver()
		{
		}

		public IMessagePackFormatter<T> GetFormatter<T>()
		{
			return Cache<T>.Formatter;
		}

		static class Cache<T>
		{
			public static readonly IMessagePackFormatter<T> Formatter = Create();

			static IMessagePackFormatter<T> Create()
			{
				if (typeof(T) == typeof(object))
					return (IMessagePackFormatter<T>)(object)new ObjectFormatter();
				foreach (IFormatterResolver resolver in s_resolvers)
				{
					IMessagePackFormatter<T> f = resolver.GetFormatter<T>();
					if (f != null)
						return f;
				}
				if (IsPacked(typeof(T)))
					return new FieldMapFormatter<T>();
				return new SkippedFormatter<T>();
			}
		}

		/// <summary>Types left out of a map: delegates, pointers, engine objects (scene data, not values).</summary>
		internal static bool IsPacked(Type type)
		{
			return !typeof(Delegate).IsAssignableFrom(type) && !type.IsPointer && !type.IsByRef
				&& !typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.ContainsGenericParameters;
		}

		/// <summary>`object` fields: packed as what they hold, unpacked as plain values, maps and arrays.</summary>
		sealed class ObjectFormatter : IMessagePackFormatter<object>
		{
			public void Serialize(ref MessagePackWriter writer, object value, MessagePackSerializerOptions options)
			{
				if (value == null)
					writer.WriteNil();
				else if (value.GetType() == typeof(object) || !IsPacked(value.GetType()))
					writer.WriteMapHeader(0);
				else
					MessagePackSerializer.Serialize(value.GetType(), ref writer, value, options);
			}

			public object Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
			{
				return PrimitiveObjectFormatter.Instance.Deserialize(ref reader, options);
			}
		}

		/// <summary>Types that are not packed: nil, and read back as null.</summary>
		sealed class SkippedFormatter<T> : IMessagePackFormatter<T>
		{
			public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
			{
				writer.WriteNil();
			}

			public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
			{
				reader.Skip();
				return default(T);
			}
		}
	}

	/// <summary>A class or struct as a map of its fields by name.</summary>
	sealed class FieldMapFormatter<T> : IMessagePackFormatter<T>
	{
		const int MaxDepth = 256;

		[ThreadStatic]
		static int s_depth;

		static readonly FieldInfo[] s_fields = FieldsOf(typeof(T));
		static readonly Dictionary<string, FieldInfo> s_byName = s_fields.ToDictionary(f => f.Name);

		static FieldInfo[] FieldsOf(Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			var fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || !FieldResolver.IsPacked(f.FieldType))
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(UnityEngine.SerializeField), true))
						continue;
					if (fields.Any(g => g.Name == f.Name))
						continue;
					fields.Add(f);
				}
			}
			return fields.ToArray();
		}

		public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
		{
			if (value == null)
			{
				writer.WriteNil();
				return;
			}
			if (++s_depth > MaxDepth)
			{
				s_depth = 0;
				throw new MessagePackSerializationException("Object graph deeper than " + MaxDepth + " (a cycle?) at " + typeof(T));
			}
			try
			{
				writer.WriteMapHeader(s_fields.Length);
				foreach (FieldInfo f in s_fields)
				{
					writer.Write(f.Name);
					MessagePackSerializer.Serialize(f.FieldType, ref writer, f.GetValue(value), options);
				}
			}
			finally
			{
				if (s_depth > 0)
					s_depth--;
			}
		}

		public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
		{
			if (reader.TryReadNil())
				return default(T);
			if (typeof(T).IsAbstract || typeof(T).IsInterface)
			{
				reader.Skip();
				return default(T);
			}
			options.Security.DepthStep(ref reader);
			try
			{
				object obj = Create();
				int count = reader.ReadMapHeader();
				for (int i = 0; i < count; i++)
				{
					FieldInfo field;
					if (reader.NextMessagePackType != MessagePackType.String)
					{
						reader.Skip();
						reader.Skip();
					}
					else if (s_byName.TryGetValue(reader.ReadString(), out field))
						field.SetValue(obj, MessagePackSerializer.Deserialize(field.FieldType, ref reader, options));
					else
						reader.Skip();
				}
				return (T)obj;
			}
			finally
			{
				reader.Depth--;
			}
		}

		static object Create()
		{
			Type type = typeof(T);
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}
	}
}
