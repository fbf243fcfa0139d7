// Stand-in for the Unity engine: UnityEngine.Resources. There are no assets here: every load finds nothing.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => null;

        public static Object Load(string path, Type systemTypeInstance) => null;

        public static T Load<T>(string path) where T : Object => null;

        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(null);

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(null);

        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(null);
    }
}
