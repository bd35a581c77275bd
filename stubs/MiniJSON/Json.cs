// Working replacement for MiniJSON.Json, written for this project: Deserialize hands on to System.Text.Json (JsonDocument).
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, double, long, bool or null.</summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            // Malformed text, including an empty string, makes JsonDocument.Parse throw a
            // JsonException here, where MiniJSON returns null instead of throwing.
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return ToObject(doc.RootElement);
            }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        dict[p.Name] = ToObject(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    // An exponent without a dot, as in 1e5, gives a double here, while MiniJSON
                    // looks only for a dot and tries to read such a number as a long.
                    if (e.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
