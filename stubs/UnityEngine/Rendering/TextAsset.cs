// Stand-in for the Unity engine: UnityEngine.TextAsset, a text or binary file asset.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset()
            : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            _bytes = System.Text.Encoding.UTF8.GetBytes(text);
        }

        public string text => System.Text.Encoding.UTF8.GetString(_bytes);

        public byte[] bytes => _bytes;
    }
}
