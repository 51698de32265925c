// Stand-in for SimpleJSON's JSONLazyCreator: the node a missing key or index gives (equals null, reads as 0 / "" / false).
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONLazyCreator : JSONNode
    {
        public override JSONNodeType Tag { get { return JSONNodeType.None; } }
        internal override void Write(Utf8JsonWriter w) { w.WriteNullValue(); }
    }
}
