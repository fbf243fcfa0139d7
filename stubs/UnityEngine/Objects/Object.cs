// Stand-in for the Unity engine: UnityEngine.Object, the base of everything the engine owns.
// After Destroy (processed at the end of EngineLoop.Step) or DestroyImmediate an Object equals null and
// converts to false, as in Unity. Instantiate clones a GameObject hierarchy with its components; see
// ObjectCloner for which fields are copied.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each Object takes the next instance id as its hash and counts as null once WasDestroyed is
    /// set. Instantiate passes to ObjectCloner and Destroy to EngineLoop.
    /// </summary>
    public class Object
    {
        private static int _nextInstanceId = 1;

        private int _instanceId;
        private string _name = string.Empty;
        internal bool WasDestroyed;

        public Object()
        {
            _instanceId = _nextInstanceId++;
        }

        public virtual string name
        {
            get => _name;
            set => _name = value ?? string.Empty;
        }

        public override int GetHashCode() => _instanceId;

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, otherObject);
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        private static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.WasDestroyed;

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = !IsAlive(lhs);
            bool rhsNull = !IsAlive(rhs);
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (lhsNull || rhsNull)
            {
                return false;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);

        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public static Object Instantiate(Object original) => ObjectCloner.Clone(original, null, false, null);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return ObjectCloner.Clone(original, parent, instantiateInWorldSpace, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCloner.Clone(original, null, false, Tuple.Create(position, rotation));
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return ObjectCloner.Clone(original, parent, false, Tuple.Create(position, rotation));
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        /// <summary>
        /// The flag is ignored here, so assets are destroyed as well, unlike Unity, which refuses
        /// to destroy an asset without it and logs an error.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            obj.DestroyNow();
        }

        /// <summary>
        /// Here a component or child object marks its root, unlike Unity, which warns that
        /// DontDestroyOnLoad only works for root GameObjects and leaves a non-root object alone.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.DontDestroyOnLoadFlag = true;
            }
        }

        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy._instanceId = _nextInstanceId++;
            return copy;
        }

        // Runs the object's own teardown and marks it destroyed.
        internal virtual void DestroyNow()
        {
            WasDestroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);

        public static Object FindObjectOfType(Type type, bool includeInactive) => FindObjects(type, includeInactive).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjects(typeof(T), false).Cast<T>().ToArray();

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindObjects(typeof(T), includeInactive).Cast<T>().ToArray();

        private static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in GameObject.AllGameObjects.ToArray())
            {
                if (!IsAlive(go) || !includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component component in go.ComponentList.ToArray())
                {
                    if (type.IsInstanceOfType(component) && IsAlive(component))
                    {
                        yield return component;
                    }
                }
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(ScriptableObject)))
            {
                foreach (ScriptableObject asset in ScriptableObject.AllInstances.ToArray())
                {
                    if (type.IsInstanceOfType(asset) && IsAlive(asset))
                    {
                        yield return asset;
                    }
                }
            }
        }
    }
}
