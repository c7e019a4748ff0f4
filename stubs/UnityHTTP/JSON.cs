// Stands in for the JSON helper shipped with UnityHTTP: Hashtable / ArrayList / string / double / bool / null to and from JSON text (parsing by System.Text.Json).
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

public static class JSON
{
	/// <summary>
	/// Objects become Hashtable, arrays ArrayList, numbers double; null when the text is not JSON.
	/// </summary>
	public static object JsonDecode(string json)
	{
		try {
			using (JsonDocument doc = JsonDocument.Parse(json))
				return ToValue(doc.RootElement);
		} catch (JsonException) {
			return null;
		}
	}

	public static object JsonDecode(byte[] json)
	{
		return JsonDecode(Encoding.UTF8.GetString(json));
	}

	static object ToValue(JsonElement e)
	{
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			var table = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject())
				table[p.Name] = ToValue(p.Value);
			return table;
		case JsonValueKind.Array:
			var list = new ArrayList();
			foreach (JsonElement item in e.EnumerateArray())
				list.Add(ToValue(item));
			return list;
		case JsonValueKind.String: return e.GetString();
		case JsonValueKind.Number: return e.GetDouble();
		case JsonValueKind.True: return true;
		case JsonValueKind.False: return false;
		default: return null;
		}
	}

	public static string JsonEncode(object json)
	{
		var sb = new StringBuilder();
		Encode(json, sb);
		return sb.ToString();
	}

	static void Encode(object value, StringBuilder sb)
	{
		if (value == null) {
			sb.Append("null");
		} else if (value is string || value is char || value is Enum) {
			sb.Append(JsonSerializer.Serialize(value.ToString()));
		} else if (value is bool) {
			sb.Append((bool)value ? "true" : "false");
		} else if (value is IDictionary) {
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in (IDictionary)value) {
				if (!first) sb.Append(',');
				first = false;
				sb.Append(JsonSerializer.Serialize(entry.Key.ToString())).Append(':');
				Encode(entry.Value, sb);
			}
			sb.Append('}');
		} else if (value is IEnumerable) {
			sb.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value) {
				if (!first) sb.Append(',');
				first = false;
				Encode(item, sb);
			}
			sb.Append(']');
		} else if (value is float) {
			sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
		} else if (value is IConvertible) {
			sb.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		} else {
			sb.Append(JsonSerializer.Serialize(value.ToString()));
		}
	}
}
