// Stand-in for Boomlagoon.JSON (JSONObject, JSONValue), handing on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

        public JSONObject() { }

        internal JSONObject(JsonElement element)
        {
            foreach (JsonProperty p in element.EnumerateObject()) values[p.Name] = new JSONValue(p.Value.Clone());
        }

        /// <summary>Null (and a log line) for empty or invalid text.</summary>
        public static JSONObject Parse(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                Debug.LogError("JSONObject.Parse: empty text");
                return null;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.ValueKind == JsonValueKind.Object) return new JSONObject(doc.RootElement);
                }
            }
            catch (JsonException) { }
            Debug.LogError("JSONObject.Parse: not a JSON object: " + json);
            return null;
        }

        /// <summary>Null for a missing key.</summary>
        public JSONValue this[string key] { get { return values.TryGetValue(key, out JSONValue v) ? v : null; } }

        public override string ToString()
        {
            return "{" + string.Join(",", values.Select(kv => JsonSerializer.Serialize(kv.Key) + ":" + kv.Value)) + "}";
        }
    }

    public class JSONValue
    {
        readonly JsonElement element;

        internal JSONValue(JsonElement element) { this.element = element; }

        /// <summary>The text of a string, and also of a number or boolean (the game int.Parse's them).</summary>
        public string Str
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    // In this stub, numbers and booleans give their raw text here, so 12 gives
                    // "12"; in Boomlagoon, Str is set only for string values and is null for other
                    // kinds.
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False: return element.GetRawText();
                    default: return null;
                }
            }
        }

        public override string ToString() { return element.GetRawText(); }
    }
}
