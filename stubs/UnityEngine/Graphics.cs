// Stand-in for Unity's engine (textures, sprites, shaders, materials), not the renderer rebuilt: plain data holders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public sealed class Shader : Object
    {
        Shader() { }

        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>A shared asset: a colour set on it is seen by everything that uses it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader) => name = shader?.name;

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
    }
}
