// Stand-in for the Unity engine: UnityEngine.Collider2D and BoxCollider2D. There is no physics engine:
// they keep their shape.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }
}
