// Stand-in for Unity's engine (UnityEngine.TextAsset), not the engine rebuilt: the contents of a text file.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(byte[] data) => bytes = data;

        public byte[] bytes { get; }

        /// <summary>The bytes read as UTF-8 (a byte order mark is skipped).</summary>
        public string text => new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd();
    }
}
