/*
 * Draws an item's rectangle through a UI Image whose mesh is shaped by a rounded-rectangle mesh
 * effect, and picks the Image's material every frame. All instances share one stroke-free
 * material, created on first initialization. An instance switches to its own cloned material only
 * while its effective stroke width is positive. The stroke and opacity setters only store values,
 * and LateUpdate applies them through RefreshStroke, so a change shows up on the next frame. Size
 * and corner radius live on the mesh effect, and OnResize copies the RectTransform size into it.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Materials;
using Assets.Brabedex.Scripts.UI.Utility;
using Assets.Brabedex.Scripts.Utils;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    /// <summary>
    /// Item display content in workspace
    /// </summary>
    [RequireComponent(typeof(RoundedRectangleMeshEffect))]
    [RequireComponent(typeof(Image))]
    public class ItemImage : RectTransformScale
    {
        /// <summary>
        /// Scales AntiAliasDistance; at 1 the distance is exactly one over PixelSize.
        /// </summary>
        private const float AntiAliasingMult = 1;

        /// <summary>
        /// Material property for stroke color
        /// </summary>
        private const string StrokeColorProperty = "_StrokeColor";

        /// <summary>
        /// Material property for stroke width
        /// </summary>
        private const string StrokeWidthProperty = "_StrokeWidth";

        /// <summary>
        /// Shared Material used for no-stroke items
        /// </summary>
        private static Material SharedMaterial;


        /// <summary>
        /// Only used to scale the stroke color's alpha in RefreshStroke.
        /// </summary>
        private float _opacity;

        private Color _strokeColor;

        /// <summary>
        /// Stroke width
        /// </summary>
        private float _strokeWidth;

        /// <summary>
        /// Gets or set whether stroke is enabled.
        /// When stroke is disabled stroke width == 0 no matter is it changing
        /// </summary>
        private bool _isStrokeEnabled;

        /// <summary>
        /// Cloned lazily from SharedMaterial the first time a positive stroke width is applied,
        /// then kept and reused even after the stroke turns off.
        /// </summary>
        private Material _strokeMaterial;
        /// <summary>
        /// Remembers the assigned material so that repeated assignments of the same one skip
        /// touching the Image and notifying the item.
        /// </summary>
        private Material _currentMaterial;

        #region Variables

        public Image Image { get; private set; }

        protected ItemBase Item { get; private set; }
        protected RoundedRectangleMeshEffect MeshEffect { get; private set; }

        #endregion

        #region Unity events

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        /// <summary>
        /// Initialization
        /// </summary>
        protected override void DoInitialize()
        {
            // create shared material
            if (SharedMaterial == null)
            {
                // The static material is shared by every instance; its stroke width is forced to 0
                // so that it draws no outline.
                SharedMaterial = new Material(ResourcesSingleton<BrabedexConfig>.Instance.RectanglesShader);
                SharedMaterial.SetFloat(StrokeWidthProperty, 0);
            }

            Image = GetComponent<Image>();

            // Item may be null; the members that use it go through null-conditional access.
            Item = this.GetComponentInParentIncludeInactive<ItemBase>();

            MeshEffect = gameObject.ForceComponent<RoundedRectangleMeshEffect>();
            // Image and MeshEffect must be set before these steps, because the CurrentMaterial
            // setter writes Image.material and OnResize writes MeshEffect.Size.
            StrokeWidth = InitialPropertyValues.StrokeWidth;
            StrokeColor = InitialPropertyValues.StrokeColor;
            Opacity = 1f;

            CurrentMaterial = SharedMaterial;

            OnResize();
        }

        public Vector2 Size
        {
            get { return MeshEffect.Size; }
        }

        /// <summary>
        /// False when no parent ItemBase was found.
        /// </summary>
        protected virtual bool IsAntiAliased => Item?.IsAntiAliased ?? false;

        public virtual float AntiAliasDistance
        {
            get
            {
                if (!IsAntiAliased)
                {
                    return 0;
                }

                // Example: with PixelSize 0.5 the distance is 1 / 0.5 * 1 = 2.
                return 1f / PixelSize * AntiAliasingMult;
            }
        }

        private Material CurrentMaterial
        {
            set
            {
                // Skipping identical values keeps the per-frame RefreshStroke call from
                // reassigning the material and calling Item.OnSetMaterial every frame.
                if (_currentMaterial == value)
                {
                    return; 
                }

                _currentMaterial = value;
                Image.material = value;
                Item?.OnSetMaterial();
            }
        }

        public float Radius
        {
            get { return MeshEffect.CornerRadius; }
            set
            {
                MeshEffect.CornerRadius = value;
                // Marks the Image mesh for a rebuild so that the mesh effect regenerates the
                // corners with the new radius.
                Image.SetVerticesDirty();
            }
        }

        public float Opacity
        {
            get { return _opacity; }
            set
            {
                _opacity = value;
            }
        }

        /// <summary>
        /// Gets or sets stroke color
        /// </summary>
        public Color32 StrokeColor
        {
            get { return _strokeColor; }
            set
            {
                _strokeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets stroke width
        /// </summary>
        public float StrokeWidth
        {
            get { return _strokeWidth; }
            set
            {
                _strokeWidth = value;
            }
        }

        /// <summary>
        /// Gets or set whether stroke is enabled.
        /// When stroke is disabled stroke width == 0 no matter is it changing
        /// </summary>
        public bool IsStrokeEnabled
        {
            get { return _isStrokeEnabled; }
            set { _isStrokeEnabled = value; }
        }

        /// <summary>
        /// Update material properties of the item
        /// </summary>
        public void LateUpdate()
        {
            RefreshStroke();
        }

        /// <summary>
        /// Update stroke properties of the item
        /// </summary>
        private void RefreshStroke()
        {
            // A disabled stroke counts as width 0 whatever StrokeWidth holds, and a negative width
            // also takes the stroke-free branch.
            var strokeWidth = IsStrokeEnabled ? StrokeWidth : 0;
            if (strokeWidth > 0)
            {
                if (_strokeMaterial == null)
                {
                    // The clone starts from the shared material's shader and settings, so it is
                    // the only material whose stroke values change per item.
                    _strokeMaterial = new Material(SharedMaterial);
                }

                _strokeMaterial.SetFloat(StrokeWidthProperty, strokeWidth);
                // The stroke alpha is multiplied by Opacity; for example, alpha 0.8 at opacity 0.5
                // gives 0.4.
                _strokeMaterial.SetColor(StrokeColorProperty, _strokeColor.Change(alpha: _strokeColor.a * Opacity));
                CurrentMaterial = _strokeMaterial;
            }
            else
            {
                CurrentMaterial = SharedMaterial;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDestroy()
        {
            if (_strokeMaterial != null)
            {
                // Materials made with new are not freed along with the GameObject, so the per-item
                // clone is destroyed here, while the shared material stays for the other
                // instances.
                Destroy(_strokeMaterial);
                _strokeMaterial = null;
            }

            base.OnDestroy();
        }

        public virtual void OnResize()
        {
            // The size is measured independently of anchors and pivot, and the mesh is marked
            // dirty so that the effect rebuilds it at that size.
            MeshEffect.Size = RectTransform.GetSize(CoordinateSystem.IgnoreAnchorsAndPivot);
            Image.SetVerticesDirty();
        }


        #endregion
    }
}
