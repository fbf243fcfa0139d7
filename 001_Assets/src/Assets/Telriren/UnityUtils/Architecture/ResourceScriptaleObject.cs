/*
 * Gives a ScriptableObject type a lazily loaded Instance, read from the Resources path in T's
 * ResourcesPathAttribute. A loaded asset is kept for later calls only when the attribute's Cache
 * is set; otherwise every access calls Resources.Load again.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.Architecture
{
    public class ResourceScriptaleObject<T> : ScriptableObject where T : ScriptableObject
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                // T must carry ResourcesPathAttribute: without it Of returns null, and reading
                // path.Path throws NullReferenceException.
                ResourcesPathAttribute path = ResourcesPathAttribute.Of(typeof(T));
                T instance = Resources.Load<T>(path.Path);
                if (instance == null)
                {
                    // Nothing at the path (the asset is missing): a blank placeholder stands in.
                    instance = CreateInstance<T>();
                    // The placeholder is cached whether or not Cache is set, so the missing asset
                    // is looked up only once.
                    _instance = instance;
                }
                else if (path.Cache)
                {
                    _instance = instance;
                }

                return instance;
            }
        }
    }
}
