// Stand-in for Unity's engine (UnityEngine.Resources), not the asset pipeline rebuilt: reads files shipped in a Resources folder next to the running assembly.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The path is relative to the Resources folder and has no extension; text files load as TextAsset, anything missing as null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var file = File.Exists(full) ? full
                : Directory.EnumerateFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault(f => !f.EndsWith(".meta"));
            return file is null ? null : (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }

        /// <summary>Nothing is cached by this stand-in, so there is nothing to unload.</summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
