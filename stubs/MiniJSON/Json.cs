// Replacement for MiniJSON's Json.Deserialize, handing on to System.Text.Json: objects become
// Dictionary<string, object>, arrays List<object>, strings string, numbers long or double,
// true/false bool, null null; text that is not JSON gives null. See README.md.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) return convert(doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		private static object convert(JsonElement e)
		{
			switch (e.ValueKind) {
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
			}
			return null;
		}
	}
}
