// Stands in for MiniJSON2's Json: parses JSON text like MiniJSON.Json.Deserialize.
namespace MiniJSON2
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return MiniJSON.Json.Deserialize(json);
        }
    }
}
