// Stand-in for the Unity engine: UnityEngine.RaycastHit2D, a hit that Physics2D reports.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }

        public Vector2 point { get; set; }

        public Vector2 normal { get; set; }

        public float distance { get; set; }

        public Transform transform => collider != null ? collider.transform : null;
    }
}
