// Stand-in for the Unity engine: UnityEngine.Physics2D. There is no physics engine: a ray query tests the
// enabled BoxCollider2Ds of active objects, each a box in its object's local plane, nearest first.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only enabled BoxCollider2Ds are tested here, so circle, polygon and other 2D collider shapes
    /// that Unity's ray query would hit give no result in this stub.
    /// </summary>
    public static class Physics2D
    {
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                Transform t = box.transform;
                Vector3 normal = t.rotation * Vector3.back;
                float along = Vector3.Dot(ray.direction, normal);
                if (Mathf.Abs(along) < 1E-06f)
                {
                    continue;
                }
                float enter = Vector3.Dot(t.position - ray.origin, normal) / along;
                if (enter < 0f || enter > distance)
                {
                    continue;
                }
                Vector3 point = ray.GetPoint(enter);
                Vector2 local = t.InverseTransformPoint(point);
                Vector2 min = box.offset - box.size * 0.5f;
                Vector2 max = box.offset + box.size * 0.5f;
                if (local.x < min.x || local.y < min.y || local.x > max.x || local.y > max.y)
                {
                    continue;
                }
                hits.Add(new RaycastHit2D { collider = box, point = point, normal = -ray.direction, distance = enter });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
