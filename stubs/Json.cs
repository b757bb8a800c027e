// Stand-in for the Boomlagoon-style JSON library the game uses (JsonObject with long support; not
// available here). Parsing is done by System.Text.Json; ToString writes the JSON text back. A
// missing key reads as NaN (GetNumber), 0 (GetLong), false, null or an empty string.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public enum JSONValueType { String, Number, Object, Array, Boolean, Null }

    public class JSONValue
    {
        public JSONValueType Type { get; private set; }
        public string Str { get; private set; }
        public double Number { get; private set; }
        public JsonObject Obj { get; private set; }
        public JSONArray Array { get; private set; }
        public bool Boolean { get; private set; }
        bool isLong;
        long longValue;

        public long Long { get { return isLong ? longValue : (long)Number; } }

        public JSONValue(string str) { if (str == null) Type = JSONValueType.Null; else { Type = JSONValueType.String; Str = str; } }
        public JSONValue(double number) { Type = JSONValueType.Number; Number = number; }
        public JSONValue(long number) { Type = JSONValueType.Number; Number = number; longValue = number; isLong = true; }
        public JSONValue(bool boolean) { Type = JSONValueType.Boolean; Boolean = boolean; }
        public JSONValue(JsonObject obj) { if (obj == null) Type = JSONValueType.Null; else { Type = JSONValueType.Object; Obj = obj; } }
        public JSONValue(JSONArray array) { if (array == null) Type = JSONValueType.Null; else { Type = JSONValueType.Array; Array = array; } }

        public static implicit operator JSONValue(string str) { return new JSONValue(str); }
        public static implicit operator JSONValue(long number) { return new JSONValue(number); }
        public static implicit operator JSONValue(double number) { return new JSONValue(number); }
        public static implicit operator JSONValue(bool boolean) { return new JSONValue(boolean); }
        public static implicit operator JSONValue(JsonObject obj) { return new JSONValue(obj); }
        public static implicit operator JSONValue(JSONArray array) { return new JSONValue(array); }

        internal static JSONValue From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return new JSONValue(e.GetString());
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? new JSONValue(l) : new JSONValue(e.GetDouble());
                case JsonValueKind.True: return new JSONValue(true);
                case JsonValueKind.False: return new JSONValue(false);
                case JsonValueKind.Object: return new JSONValue(JsonObject.From(e));
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (var item in e.EnumerateArray()) array.Add(From(item));
                    return new JSONValue(array);
                default: return new JSONValue((JsonObject)null);
            }
        }

        internal void Write(StringBuilder sb)
        {
            switch (Type)
            {
                case JSONValueType.String: WriteString(sb, Str); break;
                case JSONValueType.Number:
                    sb.Append(isLong ? longValue.ToString(CultureInfo.InvariantCulture) : Number.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case JSONValueType.Boolean: sb.Append(Boolean ? "true" : "false"); break;
                case JSONValueType.Object: sb.Append(Obj); break;
                case JSONValueType.Array: sb.Append(Array); break;
                default: sb.Append("null"); break;
            }
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\n");
                else if (c == '\r') sb.Append("\\r");
                else if (c == '\t') sb.Append("\\t");
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            sb.Append('"');
        }

        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        readonly List<JSONValue> values = new List<JSONValue>();

        public void Add(JSONValue value) { values.Add(value); }
        public int Length { get { return values.Count; } }
        public JSONValue this[int index] { get { return values[index]; } }
        public IEnumerator<JSONValue> GetEnumerator() { return values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public override string ToString()
        {
            var sb = new StringBuilder("[");
            for (int i = 0; i < values.Count; i++)
            {
                if (i > 0) sb.Append(',');
                values[i].Write(sb);
            }
            return sb.Append(']').ToString();
        }
    }

    public class JsonObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        readonly List<KeyValuePair<string, JSONValue>> pairs = new List<KeyValuePair<string, JSONValue>>();

        /// <summary>The parsed object, or null when the text is not a JSON object.</summary>
        public static JsonObject Parse(string jsonString)
        {
            try
            {
                using (var doc = JsonDocument.Parse(jsonString))
                    return doc.RootElement.ValueKind == JsonValueKind.Object ? From(doc.RootElement) : null;
            }
            catch (Exception e) when (e is JsonException || e is ArgumentNullException)
            {
                return null;
            }
        }

        internal static JsonObject From(JsonElement e)
        {
            var obj = new JsonObject();
            foreach (var p in e.EnumerateObject()) obj.Add(p.Name, JSONValue.From(p.Value));
            return obj;
        }

        /// <summary>Adds the pair; a key already present gets the new value.</summary>
        public void Add(string key, JSONValue value)
        {
            int i = pairs.FindIndex(p => p.Key == key);
            var pair = new KeyValuePair<string, JSONValue>(key, value);
            if (i >= 0) pairs[i] = pair; else pairs.Add(pair);
        }

        public bool ContainsKey(string key) { return Get(key) != null; }

        JSONValue Get(string key) { return pairs.FirstOrDefault(p => p.Key == key).Value; }

        public JSONValue GetValue(string key) { return Get(key); }
        public string GetString(string key) { var v = Get(key); return v != null && v.Type == JSONValueType.String ? v.Str : string.Empty; }
        public double GetNumber(string key) { var v = Get(key); return v != null && v.Type == JSONValueType.Number ? v.Number : double.NaN; }
        public long GetLong(string key) { var v = Get(key); return v != null && v.Type == JSONValueType.Number ? v.Long : 0; }
        public bool GetBoolean(string key) { var v = Get(key); return v != null && v.Type == JSONValueType.Boolean && v.Boolean; }
        public JsonObject GetObject(string key) { return Get(key)?.Obj; }
        public JSONArray GetArray(string key) { return Get(key)?.Array; }

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() { return pairs.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public override string ToString()
        {
            var sb = new StringBuilder("{");
            for (int i = 0; i < pairs.Count; i++)
            {
                if (i > 0) sb.Append(',');
                JSONValue.WriteString(sb, pairs[i].Key);
                sb.Append(':');
                pairs[i].Value.Write(sb);
            }
            return sb.Append('}').ToString();
        }
    }
}
