// Stand-in for SimpleJSON's JSONData: a string, number or boolean value, kept as its text.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        readonly JSONNodeType tag;
        readonly string text;

        public JSONData(JSONNodeType tag, string text) { this.tag = tag; this.text = text; }
        public JSONData(bool b) : this(JSONNodeType.Boolean, b ? "true" : "false") { }

        public override JSONNodeType Tag { get { return tag; } }
        public override string Value { get { return text; } }

        internal override void Write(Utf8JsonWriter w)
        {
            if (tag == JSONNodeType.String) w.WriteStringValue(text);
            else if (tag == JSONNodeType.Boolean) w.WriteBooleanValue(AsBool);
            else w.WriteRawValue(text);
        }
    }
}
