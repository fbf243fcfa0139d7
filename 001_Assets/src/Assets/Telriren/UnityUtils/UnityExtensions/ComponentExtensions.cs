using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class ComponentExtensions
    {
        // The component of the descendant with the name (a path with '/' is looked up from the component);
        // a missing descendant is an error.
        public static T GetComponent<T>(this Component component, string childName)
        {
            var child = FindDescendant(component.transform, childName);
            if (child == null)
            {
                throw new System.ArgumentException("No child " + childName + " in " + component.name);
            }
            return child.GetComponent<T>();
        }

        // As GetComponent(childName), but the default value where there is no such descendant.
        public static T TryGetComponent<T>(this Component component, string childName)
        {
            var child = FindDescendant(component.transform, childName);
            return child == null ? default(T) : child.GetComponent<T>();
        }

        // The first component of the type among the descendants with the name.
        public static T GetComponentInChildren<T>(this Component component, string childName, bool includeInactive = false)
        {
            foreach (var child in component.GetComponentsInChildren<T>(includeInactive))
            {
                if (((Component)(object)child).name == childName)
                {
                    return child;
                }
            }
            return default(T);
        }

        // The first component of the type, in sibling order, on the component's own object or on an object
        // beside it or below that object.
        public static T GetComponentInSibling<T>(this Component component, bool includeInactive = true)
        {
            var parent = component.transform.parent;
            if (parent == null)
            {
                return default(T);
            }
            foreach (Transform sibling in parent)
            {
                var result = sibling == component.transform
                    ? sibling.GetComponent<T>()
                    : sibling.GetComponentInChildren<T>(includeInactive);
                if (result != null)
                {
                    return result;
                }
            }
            return default(T);
        }

        public static T GetComponentInSibling<T>(this Component component, string siblingName)
        {
            var parent = component.transform.parent;
            if (parent == null)
            {
                return default(T);
            }
            var sibling = parent.Find(siblingName);
            return sibling == null ? default(T) : sibling.GetComponent<T>();
        }

        public static T GetComponentInParentIncludeInactive<T>(this Component component)
        {
            for (var current = component.transform; current != null; current = current.parent)
            {
                var result = current.GetComponent<T>();
                if (result != null)
                {
                    return result;
                }
            }
            return default(T);
        }

        public static T InstantiateThis<T>(this T prototype, Transform parent) where T : Object
        {
            return Object.Instantiate(prototype, parent);
        }

        // Sends the event to the nearest handler among the parents.
        public static void ExecuteParentHierarchy<T>(this Component component, BaseEventData eventData, ExecuteEvents.EventFunction<T> handler)
            where T : IEventSystemHandler
        {
            var parent = component.transform.parent;
            if (parent != null)
            {
                ExecuteEvents.ExecuteHierarchy(parent.gameObject, eventData, handler);
            }
        }

        // Sends the event to the component's own object.
        public static void Execute<T>(this Component component, BaseEventData eventData, ExecuteEvents.EventFunction<T> handler)
            where T : IEventSystemHandler
        {
            ExecuteEvents.Execute(component.gameObject, eventData, handler);
        }

        // Sends the event to the parent object only.
        public static void ExecuteParent<T>(this Component component, BaseEventData eventData, ExecuteEvents.EventFunction<T> handler)
            where T : IEventSystemHandler
        {
            var parent = component.transform.parent;
            if (parent != null)
            {
                ExecuteEvents.Execute(parent.gameObject, eventData, handler);
            }
        }

        private static Transform FindDescendant(Transform transform, string name)
        {
            if (name.Contains("/"))
            {
                return transform.Find(name);
            }
            foreach (Transform child in transform)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            foreach (Transform child in transform)
            {
                var result = FindDescendant(child, name);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
    }
}
