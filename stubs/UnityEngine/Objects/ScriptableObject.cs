// Stand-in for the Unity engine: UnityEngine.ScriptableObject, a data object outside the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only CreateInstance sends Awake and OnEnable in this stub; calling a constructor directly
    /// adds the instance to AllInstances without them.
    /// </summary>
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> AllInstances = new List<ScriptableObject>();

        public ScriptableObject()
        {
            AllInstances.Add(this);
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.Initialize();
            return instance;
        }

        // Awake, then OnEnable, as Unity calls them when an instance is created or loaded.
        internal void Initialize()
        {
            CallScript("Awake");
            CallScript("OnEnable");
        }

        private void CallScript(string methodName)
        {
            System.Reflection.MethodInfo method = null;
            for (Type t = GetType(); t != null && t != typeof(ScriptableObject) && method == null; t = t.BaseType)
            {
                method = t.GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(this, null);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, this);
            }
        }

        internal override void DestroyNow()
        {
            if (WasDestroyed)
            {
                return;
            }
            CallScript("OnDisable");
            CallScript("OnDestroy");
            AllInstances.Remove(this);
            base.DestroyNow();
        }
    }
}
