using System.Collections.Generic;
using Assets.Brabedex.Scripts.WorkspaceItems;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Materials
{
    /// <inheritdoc />
    /// <summary>
    /// Generates mesh for rounded rectangle.
    /// </summary>
    [UsedImplicitly]
    public class RoundedRectangleMeshEffect : BaseMeshEffect
    {
        /// <summary>
        /// UI vertex stream buffer
        /// </summary>
        private readonly List<UIVertex> _vertices = new List<UIVertex>();
        
        /// <summary>
        /// Cached scale parameter.
        /// </summary>
        private Vector3 _scale;

        /// <summary>
        /// The size.
        /// </summary>
        public Vector2 Size = new Vector2(100f, 100f);

        /// <summary>
        /// Radius of corners. Defines percentages. One is maximum radius in which rounding is still visible.
        /// </summary>
        public float CornerRadius;

        /// <summary>
        /// Item image
        /// </summary>
        private ItemImage _itemImage;

        /// <summary>
        /// Antialiasing distance
        /// </summary>
        private float _antialiasingDistance;

        /// <inheritdoc />
        protected override void Awake()
        {
            base.Awake();
            _itemImage = GetComponent<ItemImage>();
        }

        private void Update()
        {
            if (_scale != transform.lossyScale || _antialiasingDistance != _itemImage.AntiAliasDistance)
            {
                graphic.SetVerticesDirty();
            }
        }

        /// <inheritdoc />
        public override void ModifyMesh(VertexHelper vertexHelper)
        {
            if (!IsActive())
            {
                return;
            }

            _antialiasingDistance = _itemImage.AntiAliasDistance;

            _vertices.Clear();
            vertexHelper.GetUIVertexStream(_vertices);

            for (int i = 0; i < _vertices.Count; i++)
            {
                UIVertex vertex = _vertices[i];
                vertex.uv2 = Size;
                vertex.uv3 = new Vector2(_antialiasingDistance, CornerRadius);
                _vertices[i] = vertex;
            }

            vertexHelper.Clear();
            vertexHelper.AddUIVertexTriangleStream(_vertices);

            // Caching the scale values.
            _scale = transform.lossyScale;
        }
    }
}
