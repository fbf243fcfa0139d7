/*
 * Runs the current EventSystem's raycasts at the mouse position and offers views of the hits: the
 * top object, whether a given object or its descendants was hit, or the first hit with a component
 * of a type on it or a parent. Each query without a list argument builds a fresh one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Telriren.UnityUtils.UI
{
    // Raycasts of the UI under the mouse pointer, top-most first.
    public static class UIUtil
    {
        public static void RaycastMousePointer(List<RaycastResult> results)
        {
            // Needs EventSystem.current to be set; the mouse's z is dropped.
            var eventData = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            EventSystem.current.RaycastAll(eventData, results);
        }

        public static GameObject RaycastMousePointer()
        {
            List<RaycastResult> results = RaycastMousePointerAll();
            return results.Count > 0 ? results[0].gameObject : null;
        }

        public static bool RaycastMousePointer(GameObject target)
        {
            foreach (RaycastResult result in RaycastMousePointerAll())
            {
                // Climbs from each hit to the root, so a hit on any child of the target counts.
                for (Transform hit = result.gameObject.transform; hit != null; hit = hit.parent)
                {
                    if (hit.gameObject == target)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static T RaycastFirst<T>() where T : Component
        {
            foreach (RaycastResult result in RaycastMousePointerAll())
            {
                // Checks the hit object itself, then its parents.
                var component = result.gameObject.GetComponentInParent<T>();
                if (component != null)
                {
                    return component;
                }
            }

            return null;
        }

        public static bool IsMouseOver<T>() where T : Component
        {
            return RaycastFirst<T>() != null;
        }

        private static List<RaycastResult> RaycastMousePointerAll()
        {
            var results = new List<RaycastResult>();
            RaycastMousePointer(results);
            return results;
        }
    }
}
