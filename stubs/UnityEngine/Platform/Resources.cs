// Stand-in for the Unity engine: UnityEngine.Resources. There are no assets here: every load finds nothing.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => null;

        public static Object Load(string path, Type systemTypeInstance) => null;

        public static T Load<T>(string path) where T : Object => null;

        public static Object[] LoadAll(string path) => new Object[0];

        public static Object[] LoadAll(string path, Type systemTypeInstance) => new Object[0];

        public static T[] LoadAll<T>(string path) where T : Object => new T[0];

        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(null);

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(null);

        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(null);

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindObjectsOfType<T>(true);

        public static Object[] FindObjectsOfTypeAll(Type type) => Object.FindObjectsOfType(type, true);

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }
    }
}
