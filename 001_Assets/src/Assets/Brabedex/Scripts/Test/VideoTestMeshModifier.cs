/*
 * Mesh modifier for a RawImage that shifts two corners of its quad left and rebuilds the mesh. It
 * then computes a projective mapping from the unit square to the quad's corners in viewport space.
 * The mapping and its inverse go to the material as the _Homography and _InvHomography float
 * arrays. The Mesh overload does nothing, and all the work runs in the VertexHelper overload.
 */
using System.Collections.Generic;
using Externals.Mokus.UnityUtils.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Test
{
    public class VideoTestMeshModifier
      : MonoBehaviour, IMeshModifier
    {
        readonly List<UIVertex> _vertices = new List<UIVertex>();

        /// <summary>
        /// Row-major 3x3: multiplying the rows by (u, v, 1) gives x, y and w, and x/w, y/w is the
        /// mapped point.
        /// </summary>
        float[] homography_;
        float[] invHomography_;

        // position of each vertex
        Vector2 v00;
        Vector2 v01;
        Vector2 v10;
        Vector2 v11;

        Material _material;

        void Awake()
        {
            _material = GetComponent<RawImage>().material;
        }

        public void ModifyMesh(Mesh mesh)
        {
        }

        public void ModifyMesh(VertexHelper vertexHelper)
        {
            vertexHelper.GetUIVertexStream(_vertices);

            // In the six-vertex stream of a quad built as triangles 0-1-2 and 2-3-0, indices 0 and
            // 5 hold the same corner and so do indices 2 and 3. Each pair moves together so the
            // two triangles stay joined.
            MoveVertex(0);
            MoveVertex(5);
            MoveVertex(2);
            MoveVertex(3);

            vertexHelper.Clear();
            vertexHelper.AddUIVertexTriangleStream(_vertices);

            // Calc screen postions of each vertex of the image

            v00 = GetScreenPosition(_vertices[0].position);
            v01 = GetScreenPosition(_vertices[1].position);
            v10 = GetScreenPosition(_vertices[4].position);
            v11 = GetScreenPosition(_vertices[2].position);

            // Calc homography matrix

            UpdateHomographyMatrix();

            // Pass matrix to shader

            if (_material != null)
            {
                _material.SetFloatArray("_Homography", homography_);
                _material.SetFloatArray("_InvHomography", invHomography_);
            }
        }

        Vector2 GetScreenPosition(Vector3 position)
        {
            Vector3 p = transform.TransformPoint(position);
            // Viewport coordinates run from 0 to 1 across the camera view, and the Vector2 return
            // drops z.
            return CameraUtil.Main.WorldToViewportPoint(p);
        }

        void MoveVertex(int index)
        {
            UIVertex vertex = _vertices[index];
            // Shifts the vertex by 100 units to the left in the graphic's local space.
            vertex.position += new Vector3(-100, 0, 0);
            _vertices[index] = vertex;
        }

        float[] CalcHomographyMatrix()
        {
            Vector2 p1 = v00;
            Vector2 p2 = v01;
            Vector2 p3 = v10;
            Vector2 p4 = v11;

            float x1 = p1.x;
            float y1 = p1.y;
            float x2 = p2.x;
            float y2 = p2.y;
            float x3 = p3.x;
            float y3 = p3.y;
            float x4 = p4.x;
            float y4 = p4.y;

            // dx3 and dy3 are zero when the corners form a parallelogram, which makes g and h zero
            // and the mapping affine.
            float dx1 = x3 - x4;
            float dx2 = x2 - x4;
            float dx3 = x1 - x2 - x3 + x4;
            float dy1 = y3 - y4;
            float dy2 = y2 - y4;
            float dy3 = y1 - y2 - y3 + y4;

            float a = x1;
            float d = y1;

            // If the corners are collinear, the denominators are zero and the float division gives
            // infinities or NaN.
            float g = (dx3 * dy1 - dx1 * dy3) / (dx2 * dy1 - dx1 * dy2);
            float h = (dx3 * dy2 - dx2 * dy3) / (dx1 * dy2 - dx2 * dy1);

            float d1 = x3 - x1 + h * x3;
            float e1 = x2 - x1 + g * x2;

            float d2 = y3 - y1 + h * y3;
            float e2 = y2 - y1 + g * y2;

            float i1 = 1;

            // Check with (u,v)=(1,0): x = (d1 + a) / (h + 1) = (x3 + h*x3) / (1 + h) = x3, so
            // (1,0) maps to v10. In the same way (0,1) maps to v01 and (0,0) maps to v00.
            return new float[] {
                d1, e1, a,
                d2, e2, d,
                h, g, i1
            };
        }

        float[] CalcInverseMatrix(float[] mat)
        {
            float a = mat[0];
            float b = mat[1];
            float c = mat[2];
            float d = mat[3];
            float e = mat[4];
            float f = mat[5];
            float g = mat[6];
            float h = mat[7];
            // The last element is taken as 1 rather than read, which matches what
            // CalcHomographyMatrix produces.
            float i = 1;

            // The inverse is the cofactor matrix divided by the determinant, and a zero
            // determinant gives infinities or NaN.
            float det = a * e * i + b * f * g + c * d * h - c * e * g - b * d * i - a * f * h;

            float x1 = (e * i - f * h) / det;
            float x2 = (-b * i + c * h) / det;
            float x3 = (b * f - c * e) / det;
            float x4 = (-d * i + f * g) / det;
            float x5 = (a * i - c * g) / det;
            float x6 = (-a * f + c * d) / det;
            float x7 = (d * h - e * g) / det;
            float x8 = (-a * h + b * g) / det;
            float x9 = (a * e - b * d) / det;

            return new float[] {
                x1, x2, x3,
                x4, x5, x6,
                x7, x8, x9
            };
        }

        void UpdateHomographyMatrix()
        {
            homography_ = CalcHomographyMatrix();
            invHomography_ = CalcInverseMatrix(homography_);
        }
    }
}
