// Stand-in for the Unity engine: the engine's calls into scripts (Awake, OnEnable, OnDisable, OnDestroy,
// Start, Update, engine messages). Unity finds these methods by name, whatever their access, so does this.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Method lookups by type, name and parameter count are cached, misses included. Refresh runs
    /// Awake once the object is first active in the hierarchy, then matches OnEnable and OnDisable
    /// to activity and the enabled flag. Teardown runs OnDisable before OnDestroy and drops a
    /// MonoBehaviour from EngineLoop. An exception thrown by a script is logged against its
    /// component, and the caller carries on.
    /// </summary>
    internal static class Lifecycle
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> Methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();

        // The method of that name with that many parameters (none by default), on the type or its base classes.
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount = 0)
        {
            Tuple<Type, string, int> key = Tuple.Create(type, name, parameterCount);
            if (Methods.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(InstanceMembers))
                {
                    if (method.Name == name && method.GetParameters().Length == parameterCount && !method.IsGenericMethodDefinition)
                    {
                        found = method;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            Methods[key] = found;
            return found;
        }

        internal static bool HasMethod(Component component, string name) => FindMethod(component.GetType(), name) != null;

        internal static object Call(Component component, string name, params object[] arguments)
        {
            MethodInfo method = FindMethod(component.GetType(), name, arguments.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(component, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, component);
                return null;
            }
        }

        // An engine message: a method of that name taking no parameter or one that accepts the value.
        internal static bool CallMessage(Component component, string name, object value)
        {
            for (Type t = component.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(InstanceMembers))
                {
                    if (method.Name != name || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    object[] arguments;
                    if (parameters.Length == 0)
                    {
                        arguments = null;
                    }
                    else if (parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value)))
                    {
                        arguments = new[] { value };
                    }
                    else
                    {
                        continue;
                    }
                    try
                    {
                        method.Invoke(component, arguments);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e, component);
                    }
                    return true;
                }
            }
            return false;
        }

        // A component was just attached by AddComponent.
        internal static void Added(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                EngineLoop.Register(behaviour);
            }
            Refresh(component);
        }

        // While a scene's objects are made (SceneManager), no script wakes; the scene wakes them after.
        internal static bool Deferred;

        // Brings the component's Awake / OnEnable / OnDisable state in line with its GameObject and enabled flag.
        internal static void Refresh(Component component)
        {
            if (Deferred || component.WasDestroyed || component.OwnerObject == null)
            {
                return;
            }
            bool active = component.OwnerObject.activeInHierarchy;
            if (active && !component.Awoken)
            {
                component.Awoken = true;
                Call(component, "Awake");
                if (component.WasDestroyed)
                {
                    return;
                }
                active = component.OwnerObject.activeInHierarchy;
            }
            bool shouldBeEnabled = active && component.Awoken && component.IsEnabledForLifecycle;
            if (shouldBeEnabled && !component.LiveEnabled)
            {
                component.LiveEnabled = true;
                Call(component, "OnEnable");
            }
            else if (!shouldBeEnabled && component.LiveEnabled)
            {
                component.LiveEnabled = false;
                Call(component, "OnDisable");
            }
            if (!active && component is MonoBehaviour behaviour)
            {
                EngineLoop.StopCoroutines(behaviour);
            }
        }

        internal static void RefreshHierarchy(GameObject root)
        {
            foreach (Component component in root.ComponentList.ToArray())
            {
                Refresh(component);
            }
            foreach (Transform child in root.transform.ChildList.ToArray())
            {
                RefreshHierarchy(child.gameObject);
            }
        }

        internal static void Disable(Component component)
        {
            if (component.LiveEnabled)
            {
                component.LiveEnabled = false;
                Call(component, "OnDisable");
            }
        }

        internal static void Teardown(Component component)
        {
            Disable(component);
            if (component.Awoken)
            {
                component.Awoken = false;
                Call(component, "OnDestroy");
            }
            if (component is MonoBehaviour behaviour)
            {
                EngineLoop.Unregister(behaviour);
            }
        }

        internal static void RunStart(MonoBehaviour behaviour)
        {
            object result = Call(behaviour, "Start");
            if (result is IEnumerator routine && !behaviour.WasDestroyed)
            {
                behaviour.StartCoroutine(routine);
            }
        }
    }
}
