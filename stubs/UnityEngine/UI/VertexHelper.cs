// Stand-in for the Unity engine: UnityEngine.UI.VertexHelper, the vertices and triangles of a UI mesh.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> _vertices = new List<UIVertex>();
        private readonly List<int> _indices = new List<int>();

        public void Clear()
        {
            _vertices.Clear();
            _indices.Clear();
        }

        // One vertex a triangle corner: three a triangle.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int index in _indices)
            {
                stream.Add(_vertices[index]);
            }
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            for (int i = 0; i + 2 < verts.Count; i += 3)
            {
                int start = _vertices.Count;
                _vertices.Add(verts[i]);
                _vertices.Add(verts[i + 1]);
                _vertices.Add(verts[i + 2]);
                _indices.Add(start);
                _indices.Add(start + 1);
                _indices.Add(start + 2);
            }
        }
    }
}
