// Small working replacement for SimpleJSON: JSON.Parse, the string indexer, AsInt, AsBool and ToJSON,
// handing the parsing and writing on to System.Text.Json. A missing key reads as empty, and setting a
// value through a chain of missing keys creates them.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text) => new JSONNode(null, null, JsonNode.Parse(text));
	}

	public class JSONNode
	{
		readonly JSONNode parent;
		readonly string key;
		readonly JsonNode root;

		internal JSONNode(JSONNode parent, string key, JsonNode root)
		{
			this.parent = parent;
			this.key = key;
			this.root = root;
		}

		public JSONNode this[string childKey] => new JSONNode(this, childKey, null);

		JsonNode Value => parent == null ? root : (parent.Value as JsonObject)?[key];

		JsonObject Object()
		{
			if (parent == null) return (JsonObject)root;
			JsonObject holder = parent.Object();
			if (holder[key] is JsonObject found) return found;
			var created = new JsonObject();
			holder[key] = created;
			return created;
		}

		void Set(JsonNode value) => parent.Object()[key] = value;

		public int AsInt
		{
			get => Value is JsonValue value && value.TryGetValue(out int number) ? number : 0;
			set => Set(JsonValue.Create(value));
		}

		public bool AsBool
		{
			get => Value is JsonValue value && value.TryGetValue(out bool flag) && flag;
			set => Set(JsonValue.Create(value));
		}

		// Written on one line, whatever the indent, so that each save reads as one log line.
		public string ToJSON(int indent) => Value?.ToJsonString() ?? "";
	}
}
