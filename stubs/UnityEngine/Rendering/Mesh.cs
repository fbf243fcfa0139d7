// Stand-in for the Unity engine: UnityEngine.Mesh. It keeps its vertex data; nothing is uploaded or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private List<Vector3> _vertices = new List<Vector3>();
        private List<Color32> _colors = new List<Color32>();
        private List<Vector2> _uv = new List<Vector2>();
        private List<Vector3> _normals = new List<Vector3>();
        private List<Vector4> _tangents = new List<Vector4>();
        private List<int> _triangles = new List<int>();

        public int vertexCount => _vertices.Count;

        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            get => _vertices.ToArray();
            set => _vertices = new List<Vector3>(value);
        }

        public Color32[] colors32
        {
            get => _colors.ToArray();
            set => _colors = new List<Color32>(value);
        }

        public Color[] colors
        {
            get => _colors.ConvertAll(c => (Color)c).ToArray();
            set => _colors = new List<Color>(value).ConvertAll(c => (Color32)c);
        }

        public Vector2[] uv
        {
            get => _uv.ToArray();
            set => _uv = new List<Vector2>(value);
        }

        public Vector3[] normals
        {
            get => _normals.ToArray();
            set => _normals = new List<Vector3>(value);
        }

        public Vector4[] tangents
        {
            get => _tangents.ToArray();
            set => _tangents = new List<Vector4>(value);
        }

        public int[] triangles
        {
            get => _triangles.ToArray();
            set => _triangles = new List<int>(value);
        }

        public void Clear()
        {
            _vertices.Clear();
            _colors.Clear();
            _uv.Clear();
            _normals.Clear();
            _tangents.Clear();
            _triangles.Clear();
        }

        public void SetVertices(List<Vector3> inVertices) => _vertices = new List<Vector3>(inVertices);

        public void GetVertices(List<Vector3> result)
        {
            result.Clear();
            result.AddRange(_vertices);
        }

        public void SetColors(List<Color32> inColors) => _colors = new List<Color32>(inColors);

        public void GetColors(List<Color32> result)
        {
            result.Clear();
            result.AddRange(_colors);
        }

        public void SetUVs(int channel, List<Vector2> uvs)
        {
            if (channel == 0)
            {
                _uv = new List<Vector2>(uvs);
            }
        }

        public void SetNormals(List<Vector3> inNormals) => _normals = new List<Vector3>(inNormals);

        public void SetTangents(List<Vector4> inTangents) => _tangents = new List<Vector4>(inTangents);

        public void SetTriangles(List<int> inTriangles, int submesh) => _triangles = new List<int>(inTriangles);

        public void SetTriangles(int[] inTriangles, int submesh) => _triangles = new List<int>(inTriangles);

        public void GetTriangles(List<int> result, int submesh)
        {
            result.Clear();
            result.AddRange(_triangles);
        }

        public void RecalculateBounds()
        {
            if (_vertices.Count == 0)
            {
                bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(_vertices[0], Vector3.zero);
            foreach (Vector3 v in _vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        public void MarkDynamic()
        {
        }
    }
}
