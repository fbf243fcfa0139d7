// Stand-in for the Unity engine: UnityEngine.Material. It keeps its properties; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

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

        public void SetFloat(string name, float value) => _properties[name] = value;

        public void SetInt(string name, int value) => _properties[name] = (float)value;

        public void SetColor(string name, Color value) => _properties[name] = value;

        public Color GetColor(string name) => Get<Color>(name);

        public void SetVector(string name, Vector4 value) => _properties[name] = value;

        public void SetTexture(string name, Texture value) => _properties[name] = value;

        public Texture GetTexture(string name) => Get<Texture>(name);

        public void SetFloatArray(string name, float[] values) => _properties[name] = (float[])values.Clone();
    }
}
