// Stand-in for Unity's TextAsset, and blank Sprite and AudioClip placeholders (no art or sound ships).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public byte[] bytes { get { return _bytes; } }
        public string text { get { return Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); } }
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }
}
