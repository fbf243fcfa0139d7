/*
 * Gives a MonoBehaviour type a lazily resolved Instance. The first access takes an existing object
 * of type T in the scene, or else creates a GameObject named after T that survives scene loads.
 * EnsureInitialized reads Instance only to trigger that lookup early.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.Architecture
{
    public class SelfCreatingSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                // Unity's == treats a destroyed object as null, so after the instance is destroyed
                // the next access finds or creates another one.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        var gameObject = new GameObject(typeof(T).Name);
                        // Only a GameObject created here is kept across scene loads; an instance
                        // found in the scene keeps its normal lifetime.
                        DontDestroyOnLoad(gameObject);
                        _instance = gameObject.AddComponent<T>();
                    }
                }

                return _instance;
            }
        }

        public static void EnsureInitialized()
        {
            _ = Instance;
        }
    }
}
