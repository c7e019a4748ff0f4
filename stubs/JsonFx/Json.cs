// Stands in for JsonFx.Json (JsonReader, JsonWriter, JsonIgnore): public fields and read-write properties, handed to System.Text.Json.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace JsonFx.Json
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonIgnoreAttribute : Attribute
	{
	}

	static class JsonSettings
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions {
			IncludeFields = true,
			Converters = { new JsonStringEnumConverter() },
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Shape } }
		};

		// Members marked JsonIgnore and get-only properties are left out; readonly fields are read back too.
		static void Shape(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object)
				return;
			for (int i = info.Properties.Count - 1; i >= 0; i--) {
				JsonPropertyInfo p = info.Properties[i];
				var member = p.AttributeProvider as MemberInfo;
				var field = member as FieldInfo;
				if (member.IsDefined(typeof(JsonIgnoreAttribute), true) || (member is PropertyInfo && !((PropertyInfo)member).CanWrite))
					info.Properties.RemoveAt(i);
				else if (field != null && field.IsInitOnly)
					p.Set = field.SetValue;
			}
		}
	}

	public static class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value, JsonSettings.Options);
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), JsonSettings.Options);
		}
	}
}
