// Stand-in for the Unity engine: UnityEngine.Shader. There are no shader programs: a shader is its name.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> Shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            if (!Shaders.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader { name = name };
                Shaders[name] = shader;
            }
            return shader;
        }

        private static readonly HashSet<string> GlobalKeywords = new HashSet<string>();

        public static void EnableKeyword(string keyword) => GlobalKeywords.Add(keyword);
    }
}
