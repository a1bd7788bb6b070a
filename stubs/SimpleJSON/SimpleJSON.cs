// Stand-in for the SimpleJSON library (not its code): just what the game's scripts call, parsing handed to
// System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON {

	public static class JSON {
		public static JSONNode Parse(string aJSON) {
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(aJSON, options)) {
				return JSONNode.From(doc.RootElement);
			}
		}
	}

	/// <summary>
	/// A JSON value: an object, an array or a leaf. A key or index that is not there gives null (so does a JSON null).
	/// </summary>
	public class JSONNode {
		readonly JsonValueKind kind;
		readonly string value;
		readonly List<JSONNode> items;
		readonly List<KeyValuePair<string, JSONNode>> fields;

		JSONNode(JsonValueKind kind, string value, List<JSONNode> items, List<KeyValuePair<string, JSONNode>> fields) {
			this.kind = kind;
			this.value = value;
			this.items = items;
			this.fields = fields;
		}

		internal static JSONNode From(JsonElement e) {
			switch (e.ValueKind) {
				case JsonValueKind.Object:
					List<KeyValuePair<string, JSONNode>> fields = new List<KeyValuePair<string, JSONNode>>();
					foreach (JsonProperty p in e.EnumerateObject()) fields.Add(new KeyValuePair<string, JSONNode>(p.Name, From(p.Value)));
					return new JSONNode(JsonValueKind.Object, "", null, fields);
				case JsonValueKind.Array:
					List<JSONNode> items = new List<JSONNode>();
					foreach (JsonElement i in e.EnumerateArray()) items.Add(From(i));
					return new JSONNode(JsonValueKind.Array, "", items, null);
				case JsonValueKind.String:
					return new JSONNode(JsonValueKind.String, e.GetString(), null, null);
				case JsonValueKind.Null:
				case JsonValueKind.Undefined:
					return null;
				default:
					// numbers keep their text; true/false
					return new JSONNode(e.ValueKind, e.GetRawText(), null, null);
			}
		}

		/// <summary>
		/// An array's element, or an object's value, at that position; null past the end or on a leaf.
		/// </summary>
		public JSONNode this[int aIndex] {
			get {
				if (items != null) return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : null;
				if (fields != null) return aIndex >= 0 && aIndex < fields.Count ? fields[aIndex].Value : null;
				return null;
			}
		}

		/// <summary>
		/// An object's value for that key; null when the key is not there or this is not an object.
		/// </summary>
		public JSONNode this[string aKey] {
			get {
				if (fields == null) return null;
				foreach (KeyValuePair<string, JSONNode> f in fields) {
					if (f.Key == aKey) return f.Value;
				}
				return null;
			}
		}

		public int Count {
			get { return items != null ? items.Count : fields != null ? fields.Count : 0; }
		}

		/// <summary>
		/// A leaf's text ("" for arrays and objects).
		/// </summary>
		public string Value { get { return value; } }

		public int AsInt { get { return (int)AsDouble; } }

		public float AsFloat { get { return (float)AsDouble; } }

		/// <summary>
		/// true/false, else true for any non-empty text, as SimpleJSON does.
		/// </summary>
		public bool AsBool {
			get {
				bool b;
				if (bool.TryParse(value, out b)) return b;
				return !string.IsNullOrEmpty(value);
			}
		}

		double AsDouble {
			get {
				double d;
				return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
			}
		}

		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		/// <summary>
		/// A leaf's value unquoted; JSON text for arrays and objects.
		/// </summary>
		public override string ToString() {
			if (kind == JsonValueKind.Object || kind == JsonValueKind.Array) return ToJson().ToJsonString();
			return value;
		}

		JsonNode ToJson() {
			if (fields != null) {
				JsonObject o = new JsonObject();
				foreach (KeyValuePair<string, JSONNode> f in fields) o[f.Key] = f.Value == null ? null : f.Value.ToJson();
				return o;
			}
			if (items != null) {
				JsonArray a = new JsonArray();
				foreach (JSONNode i in items) a.Add(i == null ? null : i.ToJson());
				return a;
			}
			if (kind == JsonValueKind.String) return JsonValue.Create(value);
			return JsonNode.Parse(value);
		}
	}
}
