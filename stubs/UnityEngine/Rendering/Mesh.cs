// Stand-in for the Unity engine: UnityEngine.Mesh. There is no geometry pipeline: scripts only pass meshes
// along (IMeshModifier.ModifyMesh).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
    }
}
