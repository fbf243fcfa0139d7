/*
 * Abstract workspace item whose anchor, width, height and rotation live on its RectTransform, with
 * each setter reporting the change through DispatchPropertyChange. Anchor and Rotation only
 * dispatch when the value actually differs, while Width and Height always resize and dispatch.
 * Per-axis ItemBindings sit in a two-slot array and are created on first request, and
 * ApplyBindings feeds them scroll offsets. Awake must run first: it calls base.Awake, looks up the
 * ItemImage on Content, then applies the default anchor while keeping the item in place.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Brabedex.Scripts.WorkspaceItems.Comparers;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using UnityEngine;
using UnityEngine.UI;
using AnchorComparer = Assets.Brabedex.Scripts.WorkspaceItems.Comparers.AnchorComparer;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public abstract class Item : ItemBase
    {
        public ItemImage ItemImage { get; private set; }

        [ItemProperty(true, typeof(AnchorComparer), true, true, PropertyTweenerType.Default, true, BindingType.Interpolated)]
        public SerializableVector2 Anchor
        {
            get { return RectTransform.pivot; }
            set
            {
                // An equal pivot dispatches nothing, so listeners only hear about real anchor
                // changes.
                if (RectTransform.pivot != value)
                {
                    SetAnchor(value);
                    DispatchPropertyChange(ItemProperty.Anchor);
                }
            }
        }

        /// <summary>
        /// Subclasses can override this to react to a pivot change; the comparison and dispatch
        /// stay in the Anchor setter.
        /// </summary>
        protected virtual void SetAnchor(SerializableVector2 value)
        {
            RectTransform.pivot = value;
        }

        public void SetAnchorKeepPosition(Vector2 value)
        {
            // The Anchor setter dispatches its own change inside this scope, and the position
            // change is dispatched only after the scope has been disposed.
            using (new KeepGlobalCornerPosition(RectTransform))
            {
                Anchor = value;
            }
            DispatchPositionChange();
        }

        public virtual Graphic MaskImage => ContentImage;

        [ItemProperty(true, typeof(PositionComparer), true, true, PropertyTweenerType.Default, true, BindingType.Interpolated)]
        public override float Width
        {
            get { return RectTransform.GetSignedSize().x; }
            set
            {
                // Unlike Anchor, this runs OnResize and dispatches even when the new width equals
                // the current one.
                RectTransform.SetSignedSize(width: value);
                OnResize();
                DispatchPropertyChange(ItemProperty.Width);
            }
        }

        [ItemProperty(true, typeof(PositionComparer), true, true, PropertyTweenerType.Default, true, BindingType.Interpolated)]
        public override float Height
        {
            get { return RectTransform.GetSignedSize().y; }
            set
            {
                RectTransform.SetSignedSize(height: value);
                OnResize();
                DispatchPropertyChange(ItemProperty.Height);
            }
        }

        /// <summary>
        /// Holds the local z angle last set or read back; the getter returns this cache rather than
        /// reading the transform.
        /// </summary>
        private float _rotation;

        [ItemProperty(true, typeof(RotationComparer), true, true, PropertyTweenerType.Default, true, BindingType.Interpolated)]
        public float Rotation
        {
            get { return _rotation; }
            set
            {
                // Exact float comparison, so 90 and 90.0001 count as different and dispatch.
                if (value != _rotation)
                {
                    _rotation = value;
                    RectTransform.SetLocalEulerAngles(z: value);
                    DispatchPropertyChange(ItemProperty.Rotation);
                }
            }
        }

        public void SetGlobalRotation(float value)
        {
            RectTransform.SetEulerAngles(z: value);
            // Reads back the local angle that results from the world angle, for example a world
            // angle of 90 under a parent at 30 caches 60; Unity reports it in 0 to 360, so a world
            // angle of 10 under 30 caches 340.
            _rotation = RectTransform.localEulerAngles.z;
            DispatchRotationChange();
        }

        /// <summary>
        /// Indexed by the Axis value cast to int, so only values 0 and 1 fit and any other throws.
        /// </summary>
        private readonly ItemBindings[] _bindings = new ItemBindings[2];

        public void SetBindings(ItemBindings bindings, Axis axis)
        {
            // Storing null is allowed; GetBindings will then replace it with a fresh ItemBindings.
            _bindings[(int)axis] = bindings;
        }

        public ItemBindings GetBindings(Axis axis)
        {
            var bindings = _bindings[(int)axis];

            if (bindings == null)
            {
                bindings = new ItemBindings(this);
                _bindings[(int)axis] = bindings;
            }

            return bindings;
        }

        public void ApplyBindings(Vector2 offset, bool horizontal, bool vertical)
        {
            ApplyBindings(offset, Axis.X, horizontal);
            ApplyBindings(offset, Axis.Y, vertical);
        }

        private void ApplyBindings(Vector2 offset, Axis axis, bool shouldApply)
        {
            if (shouldApply)
            {
                // The int cast truncates toward zero: 12.7 becomes 12 and -3.9 becomes -3.
                var value = (int)offset.Get(axis);
                GetBindings(axis).ApplyScrollPositon(value);
            }
        }

        public Vector2 WorldPosition
        {
            get { return RectTransform.position; }
            set { RectTransform.SetPositionXY(value); }
        }

        protected override void Awake()
        {
            base.Awake();

            // With no Content, ItemImage stays null, and OnResize then skips forwarding the
            // resize.
            ItemImage = Content != null
                ? Content.GetComponent<ItemImage>()
                : null;

            SetAnchorKeepPosition(DefaultAnchor);
        }

        public virtual ItemTransform GetItemTransform()
        {
            return new ItemTransform(this);
        }

        public virtual void OnDrop() { }

        public override void OnResize()
        {
            base.OnResize();
            if (ItemImage != null)
            {
                ItemImage.OnResize();
            }
        }

        public virtual void OnDrag()
        {
        }

        /// <summary>
        /// Copied once when the type is initialised.
        /// </summary>
        private static readonly Vector2 DefaultAnchor = WorkspaceConstants.DefaultAnchor;

        private Vector3 AnchorGlobalPosition => GetAnchorGlobalPosition(Anchor);
    }
}
