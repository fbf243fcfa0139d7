/*
 * Extension helpers for a Transform: per-axis setters for position, scale and rotation, conversion
 * of points between two transforms' local spaces, hierarchy queries by ancestry or by name, bulk
 * destruction of children, and a readable path. The per-axis setters take nullable components,
 * where null keeps the current value. They write the whole vector back because Vector3 is a
 * struct: the property returns a copy, and changing that copy would not affect the transform.
 */
using System.Text;
using UnityEngine;

namespace Assets.Telriren.UnityTools.UnityExtensions
{
    public static class TransformExtensions
    {
        public static void SetLocalPosition(this Transform transform, float? x = null, float? y = null, float? z = null)
        {
            var position = transform.localPosition;
            // Example: with localPosition (1,2,3), SetLocalPosition(y: 5) writes (1,5,3).
            transform.localPosition = new Vector3(x ?? position.x, y ?? position.y, z ?? position.z);
        }

        public static void SetPosition(this Transform transform, float? x = null, float? y = null, float? z = null)
        {
            var position = transform.position;
            transform.position = new Vector3(x ?? position.x, y ?? position.y, z ?? position.z);
        }

        public static void SetLocalPositionXY(this Transform transform, Vector2 position)
        {
            // Z is read back from the current local position, so only X and Y change.
            transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
        }

        public static void SetPositionXY(this Transform transform, Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        public static void AddLocalPosition(this Transform transform, Vector3 offset)
        {
            transform.localPosition += offset;
        }

        public static void AddLocalPosition(this Transform transform, float? x = null, float? y = null, float? z = null)
        {
            // Here a null component means a zero offset, not "keep": AddLocalPosition(x: 2) moves
            // by (2,0,0).
            transform.localPosition += new Vector3(x ?? 0, y ?? 0, z ?? 0);
        }

        public static void SetLocalScale(this Transform transform, float? x = null, float? y = null, float? z = null)
        {
            var scale = transform.localScale;
            transform.localScale = new Vector3(x ?? scale.x, y ?? scale.y, z ?? scale.z);
        }

        public static void SetEulerAngles(this Transform transform, float? x = null, float? y = null, float? z = null)
        {
            var angles = transform.eulerAngles;
            // Unity reads Euler angles back as values in 0..360, so an axis left unchanged may be
            // written back as an equivalent angle, for example 270 in place of -90.
            transform.eulerAngles = new Vector3(x ?? angles.x, y ?? angles.y, z ?? angles.z);
        }

        public static void SetLocalEulerAngles(this Transform transform, float? x = null, float? y = null, float? z = null)
        {
            var angles = transform.localEulerAngles;
            transform.localEulerAngles = new Vector3(x ?? angles.x, y ?? angles.y, z ?? angles.z);
        }

        // A point given in the local space of one transform, in the local space of another.
        public static Vector3 TransformPoint(this Transform from, Transform to, Vector3 position)
        {
            // The point goes through world space: from's TransformPoint converts local to world,
            // then to's InverseTransformPoint converts world to local.
            return to.InverseTransformPoint(from.TransformPoint(position));
        }

        // The origin of the transform in the local space of the target.
        public static Vector3 TransformZeroPoint(this Transform transform, Transform target)
        {
            return target.InverseTransformPoint(transform.position);
        }

        public static RectTransform ToRectTransform(this Transform transform)
        {
            // Throws InvalidCastException when the object carries a plain Transform rather than a
            // RectTransform.
            return (RectTransform)transform;
        }

        public static bool IsOffspringOf(this Transform transform, Transform ancestor)
        {
            // Starts at the parent, so a transform is not an offspring of itself. A null ancestor
            // never matches, because the loop stops before parent becomes null.
            for (var parent = transform.parent; parent != null; parent = parent.parent)
            {
                if (parent == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        // The first descendant with the name, depth first.
        public static Transform FindDeepChild(this Transform transform, string name, bool includeInactive = false)
        {
            foreach (Transform child in transform)
            {
                // An inactive child is skipped together with its whole subtree unless
                // includeInactive is set. activeSelf reads the child's own flag, not whether its
                // parents are active.
                if (!includeInactive && !child.gameObject.activeSelf)
                {
                    continue;
                }
                if (child.name == name)
                {
                    return child;
                }
                // Searches this child's subtree before looking at later siblings, so a match deep
                // under an earlier child wins over a direct child that comes later.
                var result = child.FindDeepChild(name, includeInactive);
                if (result != null)
                {
                    return result;
                }
            }
            // Null when no descendant has the name.
            return null;
        }

        public static void DestroyAllChildren(this Transform transform)
        {
            // Object.Destroy is deferred, so the children still count in childCount until the
            // frame ends. Code that reads the children right after this call still sees them.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(transform.GetChild(i).gameObject);
            }
        }

        public static string GetFullPath(this Transform transform)
        {
            var path = new StringBuilder(transform.name);
            for (var parent = transform.parent; parent != null; parent = parent.parent)
            {
                // Each ancestor is put in front: for Root > Panel > Button the result is
                // "Root/Panel/Button".
                path.Insert(0, parent.name + "/");
            }
            return path.ToString();
        }
    }
}
