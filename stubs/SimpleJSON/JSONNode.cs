// Stand-in for SimpleJSON's JSONNode: a JSON value; parsing and writing are handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode : IEnumerable
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public abstract JSONNodeType Tag { get; }

        /// <summary>Missing keys give a node that equals null and reads as 0 / "" / false.</summary>
        public virtual JSONNode this[string key] { get { return new JSONLazyCreator(); } set { } }
        public virtual IEnumerable<string> Keys { get { return Enumerable.Empty<string>(); } }
        public virtual IEnumerable<JSONNode> Children { get { return Enumerable.Empty<JSONNode>(); } }
        public virtual string Value { get { return ""; } }
        public virtual bool HasKey(string key) { return false; }

        public bool IsNull { get { return Tag == JSONNodeType.NullValue || Tag == JSONNodeType.None; } }

        public virtual double AsDouble
        {
            get { double v; return double.TryParse(Value, NumberStyles.Float, Inv, out v) ? v : 0.0; }
        }
        public virtual float AsFloat { get { return (float)AsDouble; } }
        public virtual long AsLong
        {
            get { long v; return long.TryParse(Value, NumberStyles.Integer, Inv, out v) ? v : (long)AsDouble; }
        }
        public virtual int AsInt { get { return (int)AsLong; } }
        public virtual bool AsBool
        {
            // Text that is neither a boolean nor a number, such as "yes", reads false here:
            // bool.TryParse fails and AsDouble gives 0. SimpleJSON instead reads any non-empty
            // text that is not a boolean as true.
            get { bool v; return bool.TryParse(Value, out v) ? v : AsDouble != 0.0; }
        }
        public JSONArray AsArray { get { return this as JSONArray; } }

        public IEnumerator<JSONNode> GetEnumerator() { return Children.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal abstract void Write(Utf8JsonWriter w);

        public override string ToString()
        {
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) Write(w);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static JSONNode Parse(string json)
        {
            // Text that is not strict JSON, apart from trailing commas and comments, makes
            // System.Text.Json throw a JsonException here. SimpleJSON's own parser also accepts
            // looser text, such as unquoted keys.
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JSONObject();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = From(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JSONArray();
                    foreach (var i in e.EnumerateArray()) a.Add(From(i));
                    return a;
                case JsonValueKind.String: return new JSONData(JSONNodeType.String, e.GetString());
                case JsonValueKind.Number: return new JSONData(JSONNodeType.Number, e.GetRawText());
                case JsonValueKind.True: return new JSONData(true);
                case JsonValueKind.False: return new JSONData(false);
                default: return new JSONNull();
            }
        }

        public static implicit operator JSONNode(string s) { return s == null ? (JSONNode)new JSONNull() : new JSONData(JSONNodeType.String, s); }
        public static implicit operator JSONNode(bool b) { return new JSONData(b); }
        public static implicit operator JSONNode(int n) { return new JSONData(JSONNodeType.Number, n.ToString(Inv)); }
        public static implicit operator JSONNode(long n) { return new JSONData(JSONNodeType.Number, n.ToString(Inv)); }
        public static implicit operator JSONNode(float n) { return new JSONData(JSONNodeType.Number, n.ToString("R", Inv)); }
        public static implicit operator JSONNode(double n) { return new JSONData(JSONNodeType.Number, n.ToString("R", Inv)); }
        public static implicit operator string(JSONNode n) { return n == null ? null : n.Value; }

        /// <summary>A node equals null when it is a C# null, a JSON null or a missing key.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = ReferenceEquals(a, null) || a.IsNull;
            bool bNull = ReferenceEquals(b, null) || (b is JSONNode n && n.IsNull);
            return aNull && bNull;
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
