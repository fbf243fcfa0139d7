/*
 * Warps a UI Graphic through a projective transform. Four template corners are given in pixels
 * measured down from the top of this rect. They become world points, then camera viewport points,
 * and are solved into a 3x3 matrix and its inverse. Both go to a material made from the
 * Brabedex/Homography shader, which IsEnabled swaps in for the graphic's original material.
 * DoInitialize must run before IsEnabled, Inverse or SetCoords are used. Refresh works only while
 * enabled, so coordinates set while disabled are applied on the next enable.
 */
using Assets.Telriren.UnityUtils.UI;
using Externals.Brabedex.Common;
using Externals.Mokus.UnityUtils.Utils;
using NatCorder;
using Mokus.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.Video
{
	public class Homography : RectTransformBehaviour
	{
		/// <summary>
		/// Row-major 3x3 matrix from CalcHomographyMatrix that takes the unit square (u to the
		/// right, v up) onto the viewport quad; _invHomography holds its inverse.
		/// </summary>
		private float[] _homography;
		private float[] _invHomography;

		public Material HomographyMaterial { get; private set; }

		private Graphic _image;

		private Vector3[] _coords;
		private Material _defaultMaterial;
		public Camera Camera;

		private bool _isEnabled;

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				if (_isEnabled != value)
				{
					_isEnabled = value;
					_image.material = value ? HomographyMaterial : _defaultMaterial;
					
					// Without stored coordinates there is nothing to solve, so enabling only swaps
					// the material.
					if (value && _templateCoords != null)
					{
						Refresh();
					}
				}
			}
		}

		private ITemplateCoords _templateCoords;
		private Vector2 _size;

		public bool Inverse
		{
			set { HomographyMaterial.SetInt("Inverse", value.To01()); }
		}

		protected override void DoInitialize()
		{
			base.DoInitialize();

			_image = GetComponent<Graphic>();
			_defaultMaterial = _image.material;

			HomographyMaterial = new Material(Shader.Find("Brabedex/Homography"));
		}

		public void SetCoords(ITemplateCoords coords)
		{
			_templateCoords = coords;
			// CornerRadius is copied before Refresh because UpdateHomographyMaterial reads the
			// field; coords must not be null here.
			CornerRadius = coords.CornerRadius;
			Refresh();
		}

		public void Refresh()
		{
			// While disabled, the coordinates and radius stay stored until IsEnabled turns true;
			// while enabled, _templateCoords must already be set.
			if (IsEnabled == false)
			{
				return;
			}

			var coords = new[]
			{
				GetWorldPosition(_templateCoords.LeftBottomVector),
				GetWorldPosition(_templateCoords.LeftTopVector),
				GetWorldPosition(_templateCoords.RightTopVector),
				GetWorldPosition(_templateCoords.RightBottomVector),
			};

			// Measured in template units, with width along the top edge and height along the right
			// edge. For example, LeftTop (10,20), RightTop (110,20) and RightBottom (110,70) give
			// (100,50).
			_size = new Vector2((_templateCoords.RightTopVector - _templateCoords.LeftTopVector).magnitude,
				(_templateCoords.RightBottomVector - _templateCoords.RightTopVector).magnitude);


			SetWorldCoords(coords);
		}

		private Vector3 GetWorldPosition(Vector3 position)
		{
			// Template y counts down from the top, so subtracting it from the rect height makes it
			// count up; height 300 and y 40 give 140, before the local point becomes world space.
			position.y = RectTransform.rect.size.y - position.y;
			return transform.TransformPoint(position);
		}

		public float CornerRadius;

		private void SetWorldCoords(Vector3[] coords)
		{
			_coords = coords;

			UpdateHomographyMatrix();
		}

		private Vector2 GetScreenCoords(Vector2 value)
		{
			// Falls back to CameraUtil.Main when no camera is assigned. The world point arrives as
			// a Vector2, so its z is dropped before projection.
			return (Camera == null ? CameraUtil.Main : Camera).WorldToViewportPoint(value);
		}


		private float[] CalcHomographyMatrix()
		{
			Vector2 screenA = GetScreenCoords(_coords[0]);
			Vector2 screenB = GetScreenCoords(_coords[1]);
			// screenC is the right-bottom corner and screenD the right-top one, so that in the
			// matrix below (1,0) lands on C and (1,1) on D.
			Vector2 screenC = GetScreenCoords(_coords[3]);
			Vector2 screenD = GetScreenCoords(_coords[2]);

			float a1 = screenA.x;
			float b1 = screenA.y;
			
			float a2 = screenB.x;
			float b2 = screenB.y;
			
			float a3 = screenC.x;
			float b3 = screenC.y;
			
			float a4 = screenD.x;
			float b4 = screenD.y;

			// ４つの頂点の座標を使って射影変換行列計算
			var a = a3 - a4;
			var b = a2 - a4;
			var c = a1 - a2 - a3 + a4;
			var d = b3 - b4;
			var e = b2 - b4;
			var f = b1 - b2 - b3 + b4;
			var g = a1;
			var h = b1;
			// i and j are the perspective terms. Tracing (0,0) gives (g,h), which is A; (1,0)
			// gives (aa31+g)/(j+1) = a3, which is C; (0,1) gives (aa32+g)/(i+1) = a2, which is B.
			// If b*d-a*e is zero, float division gives infinity or NaN rather than throwing.
			var i = (c * d - a * f) / (b * d - a * e);
			var j = (c * e - b * f) / (a * e - b * d);
			var aa31 = a3 - a1 + a3 * j;
			var aa32 = a2 - a1 + a2 * i;
			var aa33 = b3 - b1 + b3 * j;
			var aa34 = b2 - b1 + b2 * i;
			return new[] {aa31, aa32, g, aa33, aa34, h, j, i, 1};
		}

		// HmをHの逆行列に変換
		private float[] CalcInverseMatrix(float[] mat)
		{
			float a11 = mat[0], a12 = mat[1], a13 = mat[2];
			float a21 = mat[3], a22 = mat[4], a23 = mat[5];
			float a31 = mat[6], a32 = mat[7], a33 = 1f;
			// The inverse is the adjugate divided by the determinant; mat[8] is read as 1,
			// matching CalcHomographyMatrix's last element.
			float di = 1.0f / (a11 * a22 * a33 + a12 * a23 * a31 + a13 * a21 * a32 - a13 * a22 * a31 - a12 * a21 * a33 - a11 * a23 * a32);
			float b11 = (a22 * a33 - a23 * a32) * di;
			float b12 = (-a12 * a33 + a13 * a32) * di;
			float b13 = (a12 * a23 - a13 * a22) * di;
			float b21 = (-a21 * a33 + a23 * a31) * di;
			float b22 = (a11 * a33 - a13 * a31) * di;
			float b23 = (-a11 * a23 + a13 * a21) * di;
			float b31 = (a21 * a32 - a22 * a31) * di;
			float b32 = (-a11 * a32 + a12 * a31) * di;
			float b33 = (a11 * a22 - a12 * a21) * di;
			return new[] {b11, b12, b13, b21, b22, b23, b31, b32, b33};
		}

		private void UpdateHomographyMatrix()
		{
			_homography = CalcHomographyMatrix();
			// The inverse comes from the fresh forward matrix, so both always describe the same
			// quad.
			_invHomography = CalcInverseMatrix(_homography);

			UpdateHomographyMaterial();
		}

		private void UpdateHomographyMaterial()
		{
			HomographyMaterial.SetFloatArray("_Homography", _homography);
			HomographyMaterial.SetFloatArray("_InvHomography", _invHomography);
			HomographyMaterial.SetVector("_TextureSize", _size);
			HomographyMaterial.SetFloat("_CornerRadius", CornerRadius);
		}
	}
}
