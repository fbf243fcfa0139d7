// Stand-in for the Unity engine: what Object.Instantiate does. A GameObject is cloned with its children
// and components; a component's fields are copied by reflection as Unity's serializer would: for scripts,
// public and [SerializeField] fields (not [NonSerialized], readonly or static, not delegates); for the
// engine's own components, every field below Behaviour/Component except [NonSerialized] ones and
// delegates. References to Objects inside the cloned hierarchy point at their clones; arrays, lists and
// [Serializable] classes are copied deeply. Awake and OnEnable run once the whole clone is built.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Clone first builds the GameObject tree, recording each original-to-clone pair in a
    /// reference-keyed map. It then copies component fields through that map, so references inside
    /// the hierarchy land on the clones. Finally it parents, places and registers the clone before
    /// Lifecycle wakes it. Objects other than GameObjects and components go through CloneAsset.
    /// </summary>
    internal static class ObjectCloner
    {
        private const int MaxDepth = 10;
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> placement)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject originalRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (originalRoot == null)
            {
                return CloneAsset(original);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(originalRoot, map);
            root.name = originalRoot.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    CopyFields(source, (Component)pair.Value, map);
                }
            }
            Transform rootTransform = root.transform;
            if (parent != null)
            {
                rootTransform.AttachSilently(parent);
                root.scene = parent.gameObject.scene;
            }
            if (placement != null)
            {
                rootTransform.position = placement.Item1;
                rootTransform.rotation = placement.Item2;
            }
            else if (worldSpace && parent != null)
            {
                rootTransform.position = originalRoot.transform.position;
                rootTransform.rotation = originalRoot.transform.rotation;
            }
            foreach (object clone in map.Values)
            {
                if (clone is MonoBehaviour behaviour)
                {
                    EngineLoop.Register(behaviour);
                }
            }
            Lifecycle.RefreshHierarchy(root);
            return map.TryGetValue(original, out object result) ? (Object)result : root;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject clone = source.transform is RectTransform
                ? new GameObject(source.name, typeof(RectTransform))
                : new GameObject(source.name);
            clone.SetActiveSilently(source.activeSelf);
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            map[source.transform] = clone.transform;
            source.transform.CopyLocalStateTo(clone.transform);
            foreach (Component component in source.ComponentList)
            {
                if (component is Transform || component.WasDestroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.AddClonedComponent(copy);
                if (component is Behaviour behaviour)
                {
                    ((Behaviour)copy).SetEnabledSilently(behaviour.enabled);
                }
                map[component] = copy;
            }
            foreach (Transform child in source.transform.ChildList)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.AttachSilently(clone.transform);
            }
            return clone;
        }

        private static Object CloneAsset(Object original)
        {
            if (original is Material material)
            {
                return new Material(material) { name = original.name + "(Clone)" };
            }
            // Every field, serialized or not, is copied shallowly here, and only arrays and lists
            // get copies, so nested [Serializable] objects stay shared with the original. Unity
            // instead gives a cloned ScriptableObject its own serialized copy of each.
            Object copy = original.CloneShallow();
            foreach (FieldInfo field in AllFields(original.GetType(), typeof(Object)))
            {
                object value = field.GetValue(original);
                if (value is Array || value is IList)
                {
                    field.SetValue(copy, CopyValue(value, null, 0));
                }
            }
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject asset)
            {
                ScriptableObject.AllInstances.Add(asset);
                asset.Initialize();
            }
            return copy;
        }

        private static IEnumerable<FieldInfo> AllFields(Type type, Type stopAt)
        {
            for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        private static bool IsEngineType(Type type) => type.Assembly == EngineAssembly;

        private static bool IsCopiedField(FieldInfo field, bool engineType)
        {
            if (field.IsNotSerialized || field.IsLiteral || typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                return false;
            }
            if (engineType)
            {
                return true;
            }
            return !field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
        }

        private static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            Type stopAt = source is MonoBehaviour ? typeof(MonoBehaviour) : source is Behaviour ? typeof(Behaviour) : typeof(Component);
            for (Type t = source.GetType(); t != null && t != stopAt; t = t.BaseType)
            {
                bool engineType = IsEngineType(t);
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsCopiedField(field, engineType))
                    {
                        continue;
                    }
                    object value = field.GetValue(source);
                    if (TryCopy(value, field.FieldType, map, 0, out object copy))
                    {
                        field.SetValue(target, copy);
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            return TryCopy(value, value?.GetType() ?? typeof(object), map, depth, out object copy) ? copy : value;
        }

        // False when the value isn't something Unity's serializer would copy: the target keeps its own.
        private static bool TryCopy(object value, Type declaredType, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = value;
            // A null field of a [Serializable] class stays null here, while Unity's serializer
            // gives such a field a new default instance.
            if (value == null)
            {
                return !typeof(Delegate).IsAssignableFrom(declaredType);
            }
            Type type = value.GetType();
            if (value is Object unityObject)
            {
                if (map != null && map.TryGetValue(unityObject, out object mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            // Any custom struct is copied whole here, unserialized fields included, while Unity
            // copies only the serialized fields of [Serializable] structs and leaves other struct
            // fields at the target's own value.
            if (type.IsValueType || value is string)
            {
                return true;
            }
            if (value is Delegate || depth >= MaxDepth)
            {
                return false;
            }
            if (value is Array array)
            {
                Type elementType = type.GetElementType();
                if (typeof(Delegate).IsAssignableFrom(elementType))
                {
                    return false;
                }
                Array arrayCopy = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element = array.GetValue(i);
                    arrayCopy.SetValue(TryCopy(element, elementType, map, depth + 1, out object elementCopy) ? elementCopy : element, i);
                }
                copy = arrayCopy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                if (typeof(Delegate).IsAssignableFrom(elementType))
                {
                    return false;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    list.Add(TryCopy(element, elementType, map, depth + 1, out object elementCopy) ? elementCopy : element);
                }
                copy = list;
                return true;
            }
            if (!type.IsSerializable || type.IsGenericType && !IsEngineType(type))
            {
                return false;
            }
            object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : FormatterServices.GetUninitializedObject(type);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = IsEngineType(t);
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsCopiedField(field, engineType))
                    {
                        continue;
                    }
                    if (TryCopy(field.GetValue(value), field.FieldType, map, depth + 1, out object fieldCopy))
                    {
                        field.SetValue(instance, fieldCopy);
                    }
                }
            }
            copy = instance;
            return true;
        }

        private sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();

            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
