// Stand-in for the Unity engine: UnityEngine.Resources. A project's Resources folders are not here: a host
// registers each asset under its path with Resources.Add (the host's call, not Unity's API), and Load finds
// what was registered (on a prefab, its component when a component type is asked for), else null.
// A GameObject registered becomes a prefab: it leaves the scenes and wakes no script; Instantiate makes
// live copies of it. A host builds a prefab inactive (SetActive(false) before its components), as
// Unity never wakes an asset; Add makes it active again, as the prefab is saved.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        public static void Add(string path, Object asset)
        {
            (asset as GameObject ?? (asset as Component)?.gameObject)?.MakeAsset();
            Assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (path == null || !Assets.TryGetValue(path, out Object asset))
            {
                return null;
            }
            if (asset is T found)
            {
                return found;
            }
            GameObject prefab = asset as GameObject ?? (asset as Component)?.gameObject;
            return typeof(T) == typeof(GameObject) ? prefab as T : prefab?.GetComponent(typeof(T)) as T;
        }
    }
}
