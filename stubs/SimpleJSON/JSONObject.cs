// Stand-in for SimpleJSON's JSONObject: string keys to nodes, in insertion order.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONObject : JSONNode
    {
        readonly OrderedDictionary<string, JSONNode> items = new OrderedDictionary<string, JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
        public override IEnumerable<string> Keys { get { return new List<string>(items.Keys); } }
        public override IEnumerable<JSONNode> Children { get { return new List<JSONNode>(items.Values); } }

        public override JSONNode this[string key]
        {
            get { JSONNode n; return items.TryGetValue(key, out n) ? n : new JSONLazyCreator(); }
            set { items[key] = value ?? new JSONNull(); }
        }

        public override bool HasKey(string key) { return items.ContainsKey(key); }

        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStartObject();
            foreach (var p in items) { w.WritePropertyName(p.Key); p.Value.Write(w); }
            w.WriteEndObject();
        }
    }
}
