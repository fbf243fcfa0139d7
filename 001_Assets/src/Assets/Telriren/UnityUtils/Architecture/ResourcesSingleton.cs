/*
 * Exposes the component of type T on a Resources prefab as a shared Instance, with the path and
 * caching set by T's ResourcesPathAttribute. The Instantiate overloads clone Instance. When the
 * asset is missing, a new UI GameObject stands in for it and is cloned instead.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.Architecture
{
    public class ResourcesSingleton<T> : MonoBehaviour where T : Component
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

                ResourcesPathAttribute path = ResourcesPathAttribute.Of(typeof(T));
                T instance = Resources.Load<T>(path.Path);
                if (instance == null)
                {
                    // Nothing at the path (the asset is missing): a blank placeholder stands in, a UI object as every prefab here.
                    instance = new GameObject(typeof(T).Name, typeof(RectTransform)).AddComponent<T>();
                    // The placeholder is cached even when Cache is off, so only one placeholder is
                    // created.
                    _instance = instance;
                }
                else if (path.Cache)
                {
                    _instance = instance;
                }

                return instance;
            }
        }

        public static T Instantiate()
        {
            // The clone has no parent and keeps the prefab's transform values.
            return Object.Instantiate(Instance);
        }

        public static T Instantiate(Transform parent)
        {
            // worldPositionStays is false, so the clone keeps the prefab's local position,
            // rotation and scale under the new parent instead of keeping its world placement.
            return Object.Instantiate(Instance, parent, false);
        }
    }
}
