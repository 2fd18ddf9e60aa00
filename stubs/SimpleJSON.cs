// Stand-in for the SimpleJSON library (NuGet doesn't serve it): the members that src/ calls, with
// the parsing handed to System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;

		JSONNode(JsonElement element) => this.element = element;

		public static JSONNode Parse(string json) => new JSONNode(JsonDocument.Parse(json).RootElement);

		public int Count => element.ValueKind switch
		{
			JsonValueKind.Object => element.EnumerateObject().Count(),
			JsonValueKind.Array => element.GetArrayLength(),
			_ => 0,
		};

		// null for a missing key.
		public JSONNode this[string key] => element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement child) ? new JSONNode(child) : null;

		public string Value => element.ValueKind switch
		{
			JsonValueKind.String => element.GetString(),
			JsonValueKind.Object or JsonValueKind.Array or JsonValueKind.Null or JsonValueKind.Undefined => "",
			_ => element.GetRawText(),
		};
	}
}
