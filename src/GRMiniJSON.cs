/*
 * Converts between JSON text and nested dictionaries, lists, strings, longs, doubles and bools.
 * Deserialize parses the text with JsonDocument and copies it out through the recursive ToObject.
 * Serialize has the recursive Write emit each value into a memory stream, then decodes the bytes
 * as UTF-8.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace GRMiniJSON
{
	/// <summary>
	/// Turns JSON text into plain objects and back: objects are Dictionary&lt;string, object&gt;, arrays
	/// List&lt;object&gt;, whole numbers long, other numbers double. The parsing is handed to the
	/// runtime's JSON reader. Deserialize returns null for text that is not JSON.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			// JsonDocument.Parse throws ArgumentNullException on null, which the JsonException
			// catch below would not handle.
			if (json == null)
			{
				return null;
			}

			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					// ToObject copies every value into plain objects, so nothing still refers to
					// the document once it is disposed.
					return ToObject(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					Write(writer, obj);
				}
				// Read only after the inner using has disposed the writer, which flushes its
				// buffered bytes into the stream.
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					// With a duplicate key, the later value replaces the earlier one.
					dict[property.Name] = ToObject(property.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long whole;
				// For example, 3 becomes long 3, while 3.5 or 1e30 become doubles.
				if (element.TryGetInt64(out whole))
				{
					return whole;
				}
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		static void Write(Utf8JsonWriter writer, object obj)
		{
			if (obj == null)
			{
				writer.WriteNullValue();
			}
			else if (obj is string || obj is char)
			{
				writer.WriteStringValue(obj.ToString());
			}
			else if (obj is bool)
			{
				writer.WriteBooleanValue((bool)obj);
			}
			else if (obj is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (obj is IEnumerable)
			{
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)obj)
				{
					Write(writer, item);
				}
				writer.WriteEndArray();
			}
			else if (obj is float || obj is double || obj is decimal)
			{
				writer.WriteNumberValue(Convert.ToDouble(obj, CultureInfo.InvariantCulture));
			}
			else if (obj is IConvertible && !(obj is Enum))
			{
				writer.WriteNumberValue(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
			}
			else
			{
				writer.WriteStringValue(obj.ToString());
			}
		}
	}
}
