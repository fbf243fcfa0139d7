// Stand-in for the Unity engine: UnityEngine.Material. It keeps its properties; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        private readonly HashSet<string> _keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> pair in source._properties)
            {
                _properties[pair.Key] = pair.Value;
            }
            _keywords.UnionWith(source._keywords);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        private T Get<T>(string name)
        {
            return _properties.TryGetValue(name, out object value) && value is T t ? t : default;
        }

        private static string Name(int nameID) => Shader.IdToName(nameID) ?? "#" + nameID;

        public bool HasProperty(string name) => _properties.ContainsKey(name);

        public void SetFloat(string name, float value) => _properties[name] = value;

        public void SetFloat(int nameID, float value) => SetFloat(Name(nameID), value);

        public void SetInt(string name, int value) => _properties[name] = (float)value;

        public void SetColor(string name, Color value) => _properties[name] = value;

        public void SetColor(int nameID, Color value) => SetColor(Name(nameID), value);

        public Color GetColor(string name) => Get<Color>(name);

        public void SetVector(string name, Vector4 value) => _properties[name] = value;

        public void SetTexture(string name, Texture value) => _properties[name] = value;

        public void SetTexture(int nameID, Texture value) => SetTexture(Name(nameID), value);

        public Texture GetTexture(string name) => Get<Texture>(name);

        public void SetFloatArray(string name, float[] values) => _properties[name] = (float[])values.Clone();

        public void SetFloatArray(string name, System.Collections.Generic.List<float> values) => _properties[name] = values.ToArray();

        public void EnableKeyword(string keyword) => _keywords.Add(keyword);
    }
}
