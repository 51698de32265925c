// Stand-in for SimpleJSON's JSONNull: the JSON null value.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNull : JSONNode
    {
        public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
        internal override void Write(Utf8JsonWriter w) { w.WriteNullValue(); }
    }
}
