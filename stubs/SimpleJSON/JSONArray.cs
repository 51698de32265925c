// Stand-in for SimpleJSON's JSONArray: an ordered list of nodes.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
        public override IEnumerable<JSONNode> Children { get { return items.ToArray(); } }

        public void Add(JSONNode item) { items.Add(item ?? new JSONNull()); }

        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStartArray();
            foreach (var i in items) i.Write(w);
            w.WriteEndArray();
        }
    }
}
