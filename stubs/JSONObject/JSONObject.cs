// Replacement for the JSONObject library (a JSON tree, the socket payload type), written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	/// <summary>Values of an array or object (null for other types).</summary>
	public List<JSONObject> list;
	/// <summary>Keys of an object, parallel to list.</summary>
	public List<string> keys;
	/// <summary>Unescaped text of a string value; null for other types.</summary>
	public string str;
	public bool b;
	double number;

	public float n { get { return (float)number; } }
	public float f { get { return (float)number; } }

	public bool IsNull { get { return type == Type.NULL; } }
	public bool IsString { get { return type == Type.STRING; } }

	JSONObject()
	{
	}

	internal JSONObject(Type t)
	{
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY)
		{
			list = new List<JSONObject>();
		}
		if (t == Type.OBJECT)
		{
			keys = new List<string>();
		}
	}

	/// <summary>An object of string fields (a null value becomes JSON null).</summary>
	public JSONObject(Dictionary<string, string> dic) : this(Type.OBJECT)
	{
		foreach (KeyValuePair<string, string> kv in dic)
		{
			AddField(kv.Key, kv.Value == null ? new JSONObject() : new JSONObject(Type.STRING) { str = kv.Value });
		}
	}

	/// <summary>Parses JSON text; text that is empty or not valid JSON gives a null value.</summary>
	public JSONObject(string json)
	{
		if (string.IsNullOrWhiteSpace(json))
		{
			return;
		}
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				Load(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			UnityEngine.Debug.LogWarning("JSONObject: not valid JSON: " + json);
		}
	}

	void Load(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
			case JsonValueKind.Number: type = Type.NUMBER; number = e.GetDouble(); break;
			case JsonValueKind.True:
			case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new List<JSONObject>();
				foreach (JsonElement item in e.EnumerateArray())
				{
					JSONObject child = new JSONObject();
					child.Load(item);
					list.Add(child);
				}
				break;
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new List<JSONObject>();
				keys = new List<string>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					JSONObject child = new JSONObject();
					child.Load(p.Value);
					AddField(p.Name, child);
				}
				break;
			default: type = Type.NULL; break;
		}
	}

	void AddField(string name, JSONObject obj)
	{
		if (type != Type.OBJECT)
		{
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		keys.Add(name);
		list.Add(obj);
	}

	public bool HasField(string name)
	{
		return keys != null && keys.Contains(name);
	}

	/// <summary>The field's value, or null when this is not an object or has no such field.</summary>
	public JSONObject GetField(string name)
	{
		int i = keys == null ? -1 : keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	public JSONObject this[int index]
	{
		get { return list != null && index >= 0 && index < list.Count ? list[index] : null; }
	}

	/// <summary>The value as an int: a number truncated, a bool as 1/0, a string parsed (0 if not a number).</summary>
	public int getInt()
	{
		switch (type)
		{
			case Type.NUMBER: return (int)number;
			case Type.BOOL: return b ? 1 : 0;
			case Type.STRING:
				double d;
				return double.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			default: return 0;
		}
	}

	static readonly JsonWriterOptions writerOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	/// <summary>Compact JSON text.</summary>
	public override string ToString()
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, writerOptions))
			{
				Write(w);
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}
	}

	void Write(Utf8JsonWriter w)
	{
		switch (type)
		{
			case Type.STRING: w.WriteStringValue(str); break;
			case Type.NUMBER:
				if (double.IsNaN(number) || double.IsInfinity(number)) w.WriteNullValue();
				else w.WriteNumberValue(number);
				break;
			case Type.BOOL: w.WriteBooleanValue(b); break;
			case Type.ARRAY:
				w.WriteStartArray();
				foreach (JSONObject item in list) Write(w, item);
				w.WriteEndArray();
				break;
			case Type.OBJECT:
				w.WriteStartObject();
				for (int i = 0; i < list.Count; i++)
				{
					w.WritePropertyName(keys[i]);
					Write(w, list[i]);
				}
				w.WriteEndObject();
				break;
			default: w.WriteNullValue(); break;
		}
	}

	static void Write(Utf8JsonWriter w, JSONObject o)
	{
		if (o == null) w.WriteNullValue();
		else o.Write(w);
	}
}
