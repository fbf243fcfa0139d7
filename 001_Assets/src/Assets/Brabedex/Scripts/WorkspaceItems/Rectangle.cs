/*
 * Instantiate builds a rectangle from its prefab, under a parent when one is given, and hands it
 * its workspace. Awake sets up its collaborators: the image it raycasts on, the content changer,
 * the scroller, its starting color and the mask component. Each style property writes to the item
 * image or to a field, passes the value on to the shadow view when one exists, refreshes the mask
 * where shape or color matter, and then dispatches its property change. The shadow view is made on
 * the first enable, and its settings live in fields so that they are kept while there is no view.
 * Serializing produces a RectangleData.
 */
using System;
using Brabedex.Scripts.UI.ContextMenu;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Effects.Masking;
using Brabedex.Scripts.Effects.Shadow;
using Brabedex.Scripts.Media.SVG;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    /// <summary>
    /// A rectangle of the workspace, and a group when it has children: its fill, corners, stroke
    /// and shadow, whether it masks its children, and how its content moves in the preview
    /// (dragged, scrolled or paged) along each axis.
    /// </summary>
    [ResourcesPath("Prefabs/WorkspaceItems/Rectangle")]
    public class Rectangle : StyleableItem, IMaskItem, IImageItem, IMaskContainer, IStroke
    {
        /// <summary>
        /// A type of the mask without open type parameters, which Awake adds to the object through
        /// ForceComponent.
        /// </summary>
        public class RectangleMask : ItemMask<Rectangle>
        {
        }

        /// <summary>
        /// One array, returned by Editors and shared by every rectangle.
        /// </summary>
        private static readonly EditorType[] EditorTypes = { EditorType.Item, EditorType.Rectangle };

        /// <summary>
        /// Taken from ContentImage in Awake. The getter returns this field, not the image's color,
        /// since setting Color goes through ContentChanger.
        /// </summary>
        private SerializableColor _color;
        private bool _maskChildren;
        private MovementType _horizontal;
        private MovementType _vertical;
        private bool _isShadowEnabled;
        /// <summary>
        /// The shadow's settings, held here so that they exist before any shadow view does and are
        /// kept while it is off.
        /// </summary>
        private Vector2 _shadowPosition = RectangleShadow.ShadowOffset;
        private float _shadowBlur = RectangleShadow.InitialBlur;
        private SerializableColor _shadowColor = UnityEngine.Color.black;
        private RectangleShadow _shadow;
        private RectangleMask _mask;
        /// <summary>
        /// Null while the default content is shown; see Content.
        /// </summary>
        private RectTransform _currentContent;

        public static Rectangle Instantiate(WorkspaceBase workspace, Transform parent = null)
        {
            // With a parent, the prefab is instantiated under it; otherwise the call without a
            // parent is used.
            var rectangle = parent != null
                ? ResourcesSingleton<Rectangle>.Instantiate(parent)
                : ResourcesSingleton<Rectangle>.Instantiate();
            rectangle.Workspace = workspace;
            return rectangle;
        }

        public override ItemType ItemType => ItemType.Rectangle;

        public override EditorType[] Editors => EditorTypes;

        public override Type ContextMenuType => typeof(RectangleContextMenu);

        public SVGContentChanger ContentChanger { get; private set; }

        public ItemScroller Scroller { get; private set; }

        /// <summary>
        /// Whether its content moves along an axis, so that scroll bindings can be set on it
        /// </summary>
        public bool IsBindable => Horizontal != MovementType.Static || Vertical != MovementType.Static;

        /// <summary>
        /// Whether it is as large as its media (one without media is)
        /// </summary>
        public bool IsNativeSize => Media == null || SizeAbs.FuzzyEquals(Media.Size);

        /// <summary>
        /// Axis.X gives Horizontal; any other axis gives Vertical.
        /// </summary>
        public MovementType GetMovementType(Axis axis)
        {
            return axis == Axis.X ? Horizontal : Vertical;
        }

        /// <summary>
        /// Falls back to the default content until SetContent gives another one, and again once it
        /// is given null.
        /// </summary>
        public override RectTransform Content => _currentContent ?? base.Content;

        public RectTransform DefaultContent => base.Content;

        public void SetContent(RectTransform content)
        {
            // Passing null brings back DefaultContent as Content.
            _currentContent = content;
        }

        /// <summary>
        /// Puts the content back where dragging it in the preview took it from
        /// </summary>
        public void ResetContent()
        {
            // Acts on the current content, so it is that content's local position that is reset,
            // not necessarily the default one's.
            Content.localPosition = Vector3.zero;
        }

        protected override void Awake()
        {
            // Runs first, so that ContentImage and the other members the base sets up are ready
            // for the lines below.
            base.Awake();
            RaycastContent = ContentImage;
            ContentChanger = new SVGContentChanger(this);
            Scroller = new ItemScroller(this);
            // The first color is whatever the prefab's image shows, so the getter is right before
            // any set.
            _color = ContentImage.color;
            _mask = gameObject.ForceComponent<RectangleMask>();
        }

        [ItemProperty(resize: true, bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public override float Radius
        {
            get { return ItemImage.Radius; }
            set
            {
                ItemImage.Radius = value;
                if (_shadow != null)
                    _shadow.Radius = value;
                // The mask is refreshed because IsNonRectMask depends on the radius: going from 0
                // to 4 turns it from a rect mask into one that is not.
                _mask.RefreshMask();
                DispatchPropertyChange(ItemProperty.Radius);
            }
        }

        [ItemProperty(false, null, true, bindingType: BindingType.Discrete)]
        public override bool IsStrokeEnabled
        {
            get { return ItemImage.IsStrokeEnabled; }
            set
            {
                ItemImage.IsStrokeEnabled = value;
                DispatchPropertyChange(ItemProperty.IsStrokeEnabled);
            }
        }

        [ItemProperty(resize: true, bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public override float StrokeWidth
        {
            get { return ItemImage.StrokeWidth; }
            set
            {
                ItemImage.StrokeWidth = value;
                DispatchPropertyChange(ItemProperty.StrokeWidth);
            }
        }

        [ItemProperty(resize: true, bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public override SerializableColor StrokeColor
        {
            get { return ItemImage.StrokeColor; }
            set
            {
                ItemImage.StrokeColor = value;
                DispatchPropertyChange(ItemProperty.StrokeColor);
            }
        }

        [ItemProperty(true, bindingType: BindingType.Interpolated)]
        public override float Opacity
        {
            get { return base.Opacity; }
            set
            {
                base.Opacity = value;
                // The image takes the fraction of MaxOpacity, so an opacity of half MaxOpacity
                // gives the image 0.5.
                ItemImage.Opacity = value / MaxOpacity;
            }
        }

        [ItemProperty(false, null, true, bindingType: BindingType.Discrete)]
        public bool IsShadowEnabled
        {
            get { return _isShadowEnabled; }
            set
            {
                // An unchanged value does nothing: no shadow is made and no event is raised.
                if (_isShadowEnabled != value)
                {
                    _isShadowEnabled = value;
                    // The view is made only on the first enable, and it takes the current shadow
                    // color and anchor from this item.
                    if (value && _shadow == null)
                    {
                        _shadow = RectangleShadow.AddShadow(this);
                        _shadow.Color = ShadowColor;
                        _shadow.Anchor = Anchor;
                    }
                    // Disabling only deactivates the view, so a later enable reuses it with the
                    // values it was last given.
                    if (_shadow != null)
                        _shadow.gameObject.SetActive(value);
                    DispatchPropertyChange(ItemProperty.IsShadowEnabled);
                }
            }
        }

        /// <summary>
        /// The shadow's view, made when the shadow is first enabled
        /// </summary>
        public RectangleShadow GetShadow()
        {
            return _shadow;
        }

        [ItemProperty(bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public float ShadowX
        {
            get { return _shadowPosition.x; }
            set
            {
                _shadowPosition.x = value;
                // Without a view only the field changes, and the change is still dispatched.
                // Unlike IsShadowEnabled, setting an equal value dispatches too.
                if (_shadow != null)
                    _shadow.X = value;
                DispatchPropertyChange(ItemProperty.ShadowX);
            }
        }

        [ItemProperty(bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public float ShadowY
        {
            get { return _shadowPosition.y; }
            set
            {
                _shadowPosition.y = value;
                if (_shadow != null)
                    _shadow.Y = value;
                DispatchPropertyChange(ItemProperty.ShadowY);
            }
        }

        [ItemProperty(bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public float ShadowBlur
        {
            get { return _shadowBlur; }
            set
            {
                _shadowBlur = value;
                if (_shadow != null)
                    _shadow.Blur = value;
                DispatchPropertyChange(ItemProperty.ShadowBlur);
            }
        }

        [ItemProperty(bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public SerializableColor ShadowColor
        {
            get { return _shadowColor; }
            set
            {
                _shadowColor = value;
                if (_shadow != null)
                    _shadow.Color = value;
                DispatchPropertyChange(ItemProperty.ShadowColor);
            }
        }

        [ItemProperty(resize: true, bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public override SerializableColor Color
        {
            get { return _color; }
            set
            {
                _color = value;
                // The content changer applies the color to the content shown, and the mask then
                // picks up the new color.
                ContentChanger.Color = value;
                _mask.RefreshColor();
                DispatchPropertyChange(ItemProperty.Color);
            }
        }

        [ItemProperty(false, bindingType: BindingType.NoBinding)]
        public bool MaskChildren
        {
            get { return _maskChildren; }
            set
            {
                // Only a real change refreshes the mask and dispatches the change.
                if (_maskChildren != value)
                {
                    _maskChildren = value;
                    _mask.RefreshMask();
                    DispatchPropertyChange(ItemProperty.MaskChildren);
                }
            }
        }

        /// <summary>
        /// The mask and OnSetMaterial look at this property, so it follows MaskChildren exactly.
        /// </summary>
        public bool IsMaskEnabled => MaskChildren;

        /// <summary>
        /// True for any radius above zero: 0 gives false, while 0.5 gives true.
        /// </summary>
        public bool IsNonRectMask => Radius > 0;

        [ItemProperty(false, null, true, bindingType: BindingType.NoBinding)]
        public MovementType Horizontal
        {
            get { return _horizontal; }
            set
            {
                if (_horizontal != value)
                {
                    _horizontal = value;
                    DispatchPropertyChange(ItemProperty.Horizontal);
                }
            }
        }

        [ItemProperty(false, null, true, bindingType: BindingType.NoBinding)]
        public MovementType Vertical
        {
            get { return _vertical; }
            set
            {
                if (_vertical != value)
                {
                    _vertical = value;
                    DispatchPropertyChange(ItemProperty.Vertical);
                }
            }
        }

        /// <summary>
        /// The bounds that the children scroll in, held by the container that moves them
        /// </summary>
        public Rect? ScrollBounds
        {
            // The item's container must implement IScrollContainer; otherwise the cast throws an
            // InvalidCastException.
            get { return ((IScrollContainer)Container).ScrollBounds; }
            set { ((IScrollContainer)Container).ScrollBounds = value; }
        }

        /// <summary>
        /// The bounds that the content is dragged in, held by the container that moves it
        /// </summary>
        public Rect DragBounds
        {
            get { return ((IScrollContainer)Container).DragBounds; }
            set { ((IScrollContainer)Container).DragBounds = value; }
        }

        protected override void SetAnchor(SerializableVector2 value)
        {
            base.SetAnchor(value);
            // The shadow takes the same anchor so that it stays lined up with the rectangle.
            if (_shadow != null)
                _shadow.Anchor = value;
        }

        public override void OnResize()
        {
            base.OnResize();
            // The shadow view is resized with the rectangle, once the base has handled the resize.
            if (_shadow != null)
                _shadow.OnResize();
        }

        public override void OnSetMaterial()
        {
            // The material reaches the mask only while this rectangle masks its children.
            if (IsMaskEnabled)
                _mask.OnSetMaterial();
        }

        protected override ISerializedItemData DoSerialize(ISerializationConfig config = null)
        {
            // The config is passed on as given, null included.
            return new RectangleData(this, config);
        }
    }
}
