using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Telriren.UnityTools.UnityExtensions
{
    public static class GameObjectExtensions
    {
        public static T ForceComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        public static void DestroyAllChildren(this GameObject gameObject)
        {
            gameObject.transform.DestroyAllChildren();
        }

        public static void DestroyAllChildrenImmediate(this GameObject gameObject)
        {
            var transform = gameObject.transform;
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Object.DestroyImmediate(transform.GetChild(i).gameObject);
            }
        }

        // Whether the selected object of the event system is this object or one of its children.
        public static bool IsChildHasFocus(this GameObject gameObject)
        {
            var eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                return false;
            }
            var selected = eventSystem.currentSelectedGameObject;
            return selected != null && (selected == gameObject || selected.transform.IsChildOf(gameObject.transform));
        }

        public static bool HasComponent<T>(this GameObject gameObject)
        {
            return gameObject.GetComponent<T>() != null;
        }

        // False when a CanvasGroup above the object (up to one that ignores its parents) is not interactable.
        public static bool IsInteractable(this GameObject gameObject)
        {
            for (var transform = gameObject.transform; transform != null; transform = transform.parent)
            {
                foreach (var group in transform.GetComponents<CanvasGroup>())
                {
                    if (!group.interactable)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        // Sets the position again, so that the transform counts as changed and the UI rebuilds what it shows.
        public static void FixGameObjectPosition(this GameObject gameObject)
        {
            var transform = gameObject.transform;
            transform.localPosition = transform.localPosition;
        }
    }
}
