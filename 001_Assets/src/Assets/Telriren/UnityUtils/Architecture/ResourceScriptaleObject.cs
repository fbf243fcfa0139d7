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

                ResourcesPathAttribute path = ResourcesPathAttribute.Of(typeof(T));
                T instance = Resources.Load<T>(path.Path);
                if (path.Cache)
                {
                    _instance = instance;
                }

                return instance;
            }
        }
    }
}
