// Stand-in for the Unity engine: UnityEngine.RaycastHit2D. There is no 2D physics here: nothing is hit.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }

        public Vector2 normal { get; set; }

        public float distance { get; set; }

        public float fraction { get; set; }

        public Transform transform { get; set; }
    }
}
