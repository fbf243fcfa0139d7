/*
 * Checks the homography that a HomographyObject computes from four template corners. The
 * constructor builds an orthographic camera of size 500 and a 400 by 300 image carrying a RawImage
 * and a HomographyObject, points the homography at the camera, and then sets the corners. The
 * tests read the private 3x3 matrices by reflection and apply them as projective maps. They check
 * that the unit square's corners land on the corners' viewport positions and that the inverse maps
 * points back.
 */
using System.Reflection;
using Brabedex.Scripts.Video;
using Externals.Brabedex.Common;
using Externals.Brabedex.Common.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Video
{
    [Collection("Engine")]
    public class HomographyTests
    {
        private static readonly Vector2 LeftTop = new Vector2(10, 20);
        private static readonly Vector2 RightTop = new Vector2(300, 40);
        private static readonly Vector2 LeftBottom = new Vector2(20, 250);
        private static readonly Vector2 RightBottom = new Vector2(330, 280);

        private readonly Camera _camera;
        private readonly Homography _homography;

        public HomographyTests()
        {
            _camera = new GameObject("Camera").AddComponent<Camera>();
            _camera.orthographic = true;
            _camera.orthographicSize = 500;
            var image = new GameObject("Prototype", typeof(RectTransform), typeof(RawImage), typeof(HomographyObject));
            ((RectTransform)image.transform).sizeDelta = new Vector2(400, 300);
            var prototype = image.GetComponent<HomographyObject>();
            _homography = prototype.Homography;
            _homography.Camera = _camera;

            prototype.SetCoords(new TemplateCoordsData
            {
                LeftTopVector = LeftTop, RightTopVector = RightTop, LeftBottomVector = LeftBottom, RightBottomVector = RightBottom
            });
        }

        /// <summary>
        /// Reads a private float[] field by name; Apply treats it as a row-major 3x3 matrix of nine
        /// elements.
        /// </summary>
        private float[] Matrix(string name)
        {
            return (float[])typeof(Homography).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_homography);
        }

        /// <summary>
        /// The third row gives w, and x and y are divided by it; with the identity, where m[0],
        /// m[4] and m[8] are 1 and the rest are 0, w is 1 and the point comes back unchanged.
        /// </summary>
        private static Vector2 Apply(float[] m, Vector2 p)
        {
            var w = m[6] * p.x + m[7] * p.y + m[8];
            return new Vector2((m[0] * p.x + m[1] * p.y + m[2]) / w, (m[3] * p.x + m[4] * p.y + m[5]) / w);
        }

        private Vector2 Viewport(Vector2 templatePoint)
        {
            // Template y grows downward within a 300-high template, so it is flipped with 300 - y
            // before the camera turns the point into viewport coordinates.
            return _camera.WorldToViewportPoint(new Vector3(templatePoint.x, 300 - templatePoint.y));
        }

        private static void Near(Vector2 expected, Vector2 actual)
        {
            // The tolerance is 1e-4 in the units of the points compared: viewport units for the
            // corner test, unit-square units for the inverse test.
            Assert.True((expected - actual).magnitude < 1e-4f, $"expected {expected}, was {actual}");
        }

        [Fact]
        public void MatrixMapsTheUnitSquareOntoTheTemplateCorners()
        {
            var matrix = Matrix("_homography");

            // Setting the corners enables the homography and puts its material on the image's
            // Graphic.
            Assert.True(_homography.IsEnabled);
            Assert.Same(_homography.HomographyMaterial, _homography.GetComponent<Graphic>().material);
            // The unit square's origin goes to the left-bottom corner and (0, 1) to the left-top,
            // so the square's y grows upward like the viewport's.
            Near(Viewport(LeftBottom), Apply(matrix, new Vector2(0, 0)));
            Near(Viewport(LeftTop), Apply(matrix, new Vector2(0, 1)));
            Near(Viewport(RightBottom), Apply(matrix, new Vector2(1, 0)));
            Near(Viewport(RightTop), Apply(matrix, new Vector2(1, 1)));
        }

        [Fact]
        public void InverseMatrixUndoesIt()
        {
            var matrix = Matrix("_homography");
            var inverse = Matrix("_invHomography");

            // Besides two corners, the inner point (0.3, 0.8) checks the inverse away from the
            // corners.
            foreach (var point in new[] { new Vector2(0, 0), new Vector2(1, 1), new Vector2(0.3f, 0.8f) })
            {
                Near(point, Apply(inverse, Apply(matrix, point)));
            }
        }
    }
}
