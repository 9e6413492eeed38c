// Stand-in for UnityEngine.TextAsset: text or raw bytes of a file asset.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { bytes = Encoding.UTF8.GetBytes(text); }

        internal TextAsset(byte[] data) { bytes = data; }

        public byte[] bytes { get; }

        public string text
        {
            get
            {
                using StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true);
                return reader.ReadToEnd();
            }
        }
    }
}
