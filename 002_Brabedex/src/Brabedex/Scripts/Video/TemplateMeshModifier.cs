/*
 * Reshapes a UI Graphic's quad onto the four template corners by editing its vertices when the
 * graphic rebuilds its mesh. Setting Coords marks the vertices dirty so Unity calls ModifyMesh
 * again. With null coordinates, the mesh stays as built.
 */
using System.Collections.Generic;
using Assets.Telriren.UnityUtils.UI;
using Externals.Brabedex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.Video
{
	public class TemplateMeshModifier : RectTransformBehaviour, IMeshModifier
	{
		/// <summary>
		/// Buffer reused across rebuilds; GetUIVertexStream refills it each time.
		/// </summary>
		private readonly List<UIVertex> _vertices = new List<UIVertex>();
		private readonly Vector3[] _corners = new Vector3[4];

		private ITemplateCoords _coords;
		private Graphic _image;

		protected override void Awake()
		{
			base.Awake();
			
			Initialize();
		}

		protected override void DoInitialize()
		{
			base.DoInitialize();

			_image = GetComponent<Graphic>();
		}

		public ITemplateCoords Coords
		{
			get { return _coords; }
			set
			{
				Initialize();
				
				_coords = value;
				_image.SetVerticesDirty();
			}
		}

		/// <summary>
		/// Left empty; only the VertexHelper overload edits geometry.
		/// </summary>
		public void ModifyMesh(Mesh mesh)
		{
			
		}

		public void ModifyMesh(VertexHelper vertexHelper)
		{
			if (Coords != null)
			{
				vertexHelper.GetUIVertexStream(_vertices);

				// The indices follow the six-vertex stream of one quad: 0 and 5 bottom-left, 1
				// top-left, 2 and 3 top-right, 4 bottom-right. Corners shared by both triangles
				// move together, and only these six entries change.
				MoveVertex(1, Coords.LeftTopVector);
				MoveVertices(2, 3, Coords.RightTopVector);
				MoveVertices(0, 5, Coords.LeftBottomVector);
				MoveVertex(4, Coords.RightBottomVector);

				vertexHelper.Clear();
				vertexHelper.AddUIVertexTriangleStream(_vertices);
			}
		}

		private void MoveVertices(int indexA, int indexB, Vector3 position)
		{
			MoveVertex(indexA, position);
			MoveVertex(indexB, position);
		}

		private void MoveVertex(int index, Vector3 position)
		{
			var vertex = _vertices[index];
			position = GetLocalPosition(position);

			vertex.position = position;
			_vertices[index] = vertex;
		}

		private Vector3 GetLocalPosition(Vector3 position)
		{
			// Template y counts down from the top; with rect height 200, y 50 becomes local y 150,
			// and x is unchanged.
			position.y = RectTransform.rect.size.y - position.y;
			return position;
		}
	}
}
