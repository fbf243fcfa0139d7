// Stand-in for the Unity engine: UnityEngine.UI.IMeshModifier, a component that changes a Graphic's mesh.
namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(Mesh mesh);

        void ModifyMesh(VertexHelper verts);
    }
}
