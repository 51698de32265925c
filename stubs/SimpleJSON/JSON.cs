// Stand-in for SimpleJSON's JSON entry point: JSON.Parse(text).
namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string json) { return JSONNode.Parse(json); }
    }
}
