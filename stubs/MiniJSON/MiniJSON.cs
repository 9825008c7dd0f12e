// Stands in for MiniJSON's Json: JSON text to and from dictionaries, lists, strings, numbers, bools and null (via System.Text.Json).
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var doc = JsonDocument.Parse(json))
                {
                    return ToObject(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            // An object that is not a string, number, bool, list or dictionary is written by its
            // public properties, where MiniJSON writes its ToString text as a string.
            return JsonSerializer.Serialize(obj);
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
