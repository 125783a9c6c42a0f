// Stands in for SimpleJSON, the JSON library the game reads levels and writes hint data with.
// Parsing and writing are done by System.Text.Json.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return new JSONNode(JsonNode.Parse(text));
        }
    }

    public class JSONNode
    {
        internal readonly JsonNode node;

        public JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public JSONNode this[string key]
        {
            get { return new JSONNode(node[key]); }
        }

        // A string gives its unescaped text, anything else its JSON text (a number 6 gives "6").
        public string Value
        {
            get
            {
                if (node is JsonValue value && value.TryGetValue(out string text))
                    return text;
                return node == null ? "" : node.ToJsonString();
            }
        }

        public override string ToString()
        {
            return node == null ? "null" : node.ToJsonString();
        }

        public static implicit operator JSONNode(string text)
        {
            return new JSONNode(JsonValue.Create(text));
        }
    }

    public class JSONArray : JSONNode
    {
        public JSONArray() : base(new JsonArray())
        {
        }

        public void Add(JSONNode item)
        {
            ((JsonArray)node).Add(item.node);
        }

        // An array keeps no keys: the key is dropped.
        public void Add(string key, JSONNode item)
        {
            Add(item);
        }
    }

    public class JSONClass : JSONNode
    {
        public JSONClass() : base(new JsonObject())
        {
        }

        public void Add(string key, JSONNode item)
        {
            ((JsonObject)node).Add(key, item.node);
        }
    }
}
