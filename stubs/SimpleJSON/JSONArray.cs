// Stand-in for SimpleJSON's JSONArray: an ordered list of nodes.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
        public override int Count { get { return items.Count; } }
        public override IEnumerable<JSONNode> Children { get { return items.ToArray(); } }

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : new JSONLazyCreator(); }
            set
            {
                if (index >= 0 && index < items.Count) items[index] = value ?? new JSONNull();
                else Add(value);
            }
        }

        public override void Add(JSONNode item) { items.Add(item ?? new JSONNull()); }

        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStartArray();
            foreach (var i in items) i.Write(w);
            w.WriteEndArray();
        }
    }
}
