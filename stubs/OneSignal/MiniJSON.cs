// Stand-in for the MiniJSON helper shipped in the OneSignal SDK: JSON text to/from Dictionary<string,object>, List<object>, long, double, bool, string.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace OneSignalPush.MiniJSON
{
	public static class Json
	{
		/// <summary>The value the JSON text holds, or null when the text is not valid JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				// Any text after the first value makes this parse fail and give null, while
				// MiniJSON returns that first value and ignores the rest.
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return Read(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Read(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement i in e.EnumerateArray()) l.Add(Read(i));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long n;
					return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					Write(w, obj);
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		/// <summary>
		/// A float is widened to double here, so 0.1f comes out as 0.10000000149011612, where
		/// MiniJSON writes 0.1.
		/// </summary>
		static void Write(Utf8JsonWriter w, object o)
		{
			if (o == null) w.WriteNullValue();
			else if (o is string) w.WriteStringValue((string)o);
			else if (o is bool) w.WriteBooleanValue((bool)o);
			else if (o is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry kv in (IDictionary)o)
				{
					w.WritePropertyName(kv.Key.ToString());
					Write(w, kv.Value);
				}
				w.WriteEndObject();
			}
			else if (o is IEnumerable)
			{
				w.WriteStartArray();
				foreach (object i in (IEnumerable)o) Write(w, i);
				w.WriteEndArray();
			}
			else if (o is float || o is double || o is decimal) w.WriteNumberValue(System.Convert.ToDouble(o));
			else if (o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long) w.WriteNumberValue(System.Convert.ToInt64(o));
			else if (o is ulong) w.WriteNumberValue((ulong)o);
			else w.WriteStringValue(o.ToString());
		}
	}
}
