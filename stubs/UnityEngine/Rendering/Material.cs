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
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> pair in source._properties)
            {
                _properties[pair.Key] = pair.Value;
            }
            _keywords.UnionWith(source._keywords);
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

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

        public string[] shaderKeywords
        {
            get
            {
                string[] keywords = new string[_keywords.Count];
                _keywords.CopyTo(keywords);
                return keywords;
            }
            set
            {
                _keywords.Clear();
                _keywords.UnionWith(value);
            }
        }

        private T Get<T>(string name)
        {
            return _properties.TryGetValue(name, out object value) && value is T t ? t : default;
        }

        private static string Name(int nameID) => Shader.IdToName(nameID) ?? "#" + nameID;

        public bool HasProperty(string name) => _properties.ContainsKey(name);

        public bool HasProperty(int nameID) => HasProperty(Name(nameID));

        public void SetFloat(string name, float value) => _properties[name] = value;

        public void SetFloat(int nameID, float value) => SetFloat(Name(nameID), value);

        public float GetFloat(string name) => Get<float>(name);

        public float GetFloat(int nameID) => GetFloat(Name(nameID));

        public void SetInt(string name, int value) => _properties[name] = (float)value;

        public void SetInt(int nameID, int value) => SetInt(Name(nameID), value);

        public int GetInt(string name) => (int)Get<float>(name);

        public int GetInt(int nameID) => GetInt(Name(nameID));

        public void SetColor(string name, Color value) => _properties[name] = value;

        public void SetColor(int nameID, Color value) => SetColor(Name(nameID), value);

        public Color GetColor(string name) => Get<Color>(name);

        public Color GetColor(int nameID) => GetColor(Name(nameID));

        public void SetVector(string name, Vector4 value) => _properties[name] = value;

        public void SetVector(int nameID, Vector4 value) => SetVector(Name(nameID), value);

        public Vector4 GetVector(string name) => Get<Vector4>(name);

        public Vector4 GetVector(int nameID) => GetVector(Name(nameID));

        public void SetTexture(string name, Texture value) => _properties[name] = value;

        public void SetTexture(int nameID, Texture value) => SetTexture(Name(nameID), value);

        public Texture GetTexture(string name) => Get<Texture>(name);

        public Texture GetTexture(int nameID) => GetTexture(Name(nameID));

        public void SetFloatArray(string name, float[] values) => _properties[name] = (float[])values.Clone();

        public void SetFloatArray(string name, System.Collections.Generic.List<float> values) => _properties[name] = values.ToArray();

        public float[] GetFloatArray(string name) => Get<float[]>(name);

        public void SetMatrix(string name, Matrix4x4 value) => _properties[name] = value;

        public Matrix4x4 GetMatrix(string name) => Get<Matrix4x4>(name);

        public void EnableKeyword(string keyword) => _keywords.Add(keyword);

        public void DisableKeyword(string keyword) => _keywords.Remove(keyword);

        public bool IsKeywordEnabled(string keyword) => _keywords.Contains(keyword);

        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (KeyValuePair<string, object> pair in mat._properties)
            {
                _properties[pair.Key] = pair.Value;
            }
        }
    }
}
