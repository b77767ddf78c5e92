// A small replacement for the rest of SimpleJSON: it hands the parsing to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        JsonElement element;

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode { element = JsonSerializer.Deserialize<JsonElement>(aJSON) };
        }

        public JSONNode this[string aKey] => new JSONNode { element = element.GetProperty(aKey) };

        public JSONNode this[int aIndex] => new JSONNode { element = element[aIndex] };

        /// <summary>
        /// A string's text, else the value's JSON text.
        /// </summary>
        public string Value => element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
    }
}
