// Stand-in for the Unity engine: UnityEngine.UIVertex, a vertex of a UI mesh.
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector2 uv2;
        public Vector2 uv3;
    }
}
