using UnityEngine;
using UnityEngine.UI;
using VertexHelper = UnityEngine.UI.VertexHelper;

namespace Assets.Brabedex.Scripts.Materials
{
    /// <inheritdoc />
    /// <summary>
    /// Mesh modifier that leaves the mesh unchanged.
    /// </summary>
    public class TestMeshEffect : MonoBehaviour, IMeshModifier
    {
        /// <inheritdoc />
        public void ModifyMesh(Mesh mesh) { }

        /// <inheritdoc />
        public void ModifyMesh(VertexHelper verts) { }
    }
}
