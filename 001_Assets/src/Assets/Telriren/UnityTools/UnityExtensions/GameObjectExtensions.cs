using UnityEngine;

namespace Assets.Telriren.UnityTools.UnityExtensions
{
    public static class GameObjectExtensions
    {
        public static T ForceComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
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
