/*
 * Defines the abstract base for workspace items, each of which lives in two parallel trees: an
 * ItemNode hierarchy that holds the logical parent/child order, and the Unity RectTransform
 * hierarchy, where children sit under ChildrenContainer. Structural calls such as AddChildAt and
 * RemoveChild update the node tree first, then the transforms, then the optional ItemsProcessor.
 * Change notifications climb the parent chain to the root. Named properties are resolved through
 * per-type ItemPropertyData tables, and each change is raised both on the item and on its parent
 * artboard. Awake or SetNode must have assigned Node before most members are used. Teardown is
 * split into an immediate detach and a destroy that is queued on the main thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Names;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems.Comparers;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using RectTransformExtensions = Assets.Telriren.UnityUtils.UnityExtensions.RectTransformExtensions;
using Assets.Telriren.UnityUtils.Threading;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.UI.ContextMenu;
using Brabedex.Scripts.Utils;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Extensions;
using Brabedex.Scripts.UI.ArtboardParts;
using Brabedex.Scripts.WorkspaceParts;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Symbol = Assets.Externals.Telriren.UnityUtils.Symbols.Symbol;
using Brabedex.Scripts.Containers;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    /// <summary>
    /// Base for every item placed on an artboard; subclasses supply ItemType, Editors, Color and
    /// DoSerialize, and may override geometry, containment and notification hooks.
    /// </summary>
    public abstract class ItemBase : RectTransformBehaviour, ISerializable, IEnumerable<ItemBase>, INamedItem, IDestroy, IId
    {
        /// <summary>
        /// ItemName trims this character from both ends of any name it is given.
        /// </summary>
        private const char ZeroChar = '\0';

        /// <summary>
        /// Opacity uses a 0..MaxOpacity scale and is divided by this value to get CanvasGroup
        /// alpha; for example, 50 gives an alpha of 0.5.
        /// </summary>
        protected static readonly float MaxOpacity = 100;

        public bool Debug;

        /// <summary>
        /// Every instance gets a fresh id at construction; the public setter lets it be replaced
        /// afterwards.
        /// </summary>
        public string Id { get; set; } = IdUtil.NewId();

        /// <summary>
        /// Created in the constructor with this item as its owner, so it exists before Awake runs
        /// and before any node is attached.
        /// </summary>
        public readonly ItemActionsList Actions;

        private string _itemName;

        private bool _isLocked;
        private bool _isHidden;
        private bool _isDestroyed;
        private Vector2 _childrenOffset;
        /// <summary>
        /// Added lazily by the Opacity setter the first time opacity moves away from its initial
        /// value; until then the item has no CanvasGroup.
        /// </summary>
        private CanvasGroup _canvasGroup;

        /// <summary>
        /// Looked up by runtime type on every access, so each subclass sees its own table;
        /// SetPropertyValue, GetPropertyValue and DispatchPropertyChange all go through it.
        /// </summary>
        public Dictionary<string, ItemPropertyData> Properties => ItemProperties.GetProperties(GetType());
        private bool _interactable = true;
        private bool _isMediaEnabled = true;

        protected ItemBase()
        {
            Actions = new ItemActionsList(this);
        }

        /// <summary>
        /// Determines whether this instance can be a parent for the item specified
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual bool CanBeParent(ItemBase item) => this != item && !item.Node.IsParentOf(Node) && !(item is Artboard);

        #region ISerializable

        [ItemProperty(false, null, false, true)]
        public string SketchId { get; set; }

        #endregion

        public abstract EditorType[] Editors { get; }

        /// <summary>
        /// Raised only by DispatchPropertyChange, and only for property names found in Properties.
        /// </summary>
        public event Action<ItemBase, ItemPropertyData> PropertyChangeEvent;
        /// <summary>
        /// Raised by OnPropertiesRestored; the two events below are raised by OnChildrenRestored
        /// and OnActionsRestored in the same way.
        /// </summary>
        public event Action<ItemBase> PropertiesRestoredEvent;
        public event Action<ItemBase> ChildrenRestoredEvent;
        public event Action<ItemBase> ActionsRestoredEvent;
        public event Action<ItemBase> NameChangeEvent;
        /// <summary>
        /// Raised only when IsLocked actually changes value; locking does not go through
        /// PropertyChangeEvent.
        /// </summary>
        public event Action<ItemBase> IsLockedChangeEvent;

        /// <summary>
        /// Assigned by SetNode; Awake creates a default node only when none was set beforehand.
        /// </summary>
        public ItemNode Node { get; private set; }
        public ItemMedia Media { get; private set; }
        /// <summary>
        /// Resolved once in Awake through GetContent, so it is null when the prefab has no
        /// "Content" child and the method is not overridden.
        /// </summary>
        public virtual RectTransform Content { get; private set; }
        public Image ContentImage { get; private set; }
        public Image Image { get; private set; }

        public Graphic RaycastContent { get; protected set; }
        /// <summary>
        /// The transform that children are parented under and whose space the artboard/local
        /// conversions use; it defaults to Children and may be null.
        /// </summary>
        public virtual RectTransform ChildrenContainer => Children;
        /// <summary>
        /// Found in Awake by a deep search for a child named "Children"; when absent, the
        /// children-container refresh and scale methods do nothing.
        /// </summary>
        public RectTransform Children { get; private set; }
        public virtual bool IsChildrenInteractable => true;
        public virtual bool IsPersistent => true;
        public virtual bool IsScrollEnabled => true;
        public virtual bool IsDragEnabled => true;

        [ItemProperty(false, null)]
        public bool IsProportionsLocked { get; set; }

        /// <summary>
        /// Uses the world rotation, so an unrotated item inside a rotated parent also counts as
        /// anti-aliased whenever its world z angle is not fuzzy-equal to 0.
        /// </summary>
        public virtual bool IsAntiAliased => !RectTransform.rotation.eulerAngles.z.FuzzyEquals(0f);

        public virtual Type ContextMenuType => typeof(WorkspaceItemContextMenu);

        /// <summary>
        /// Set from outside through SetContainer; SetMedia notifies it when it is an
        /// IRectangleContainer.
        /// </summary>
        public IItemContainer Container { get; private set; }

        public void SetContainer(IItemContainer container)
        {
            Container = container;
        }

        public WorkspaceBase Workspace { get; protected set; }
        /// <summary>
        /// Inherited up the parent chain; when no ancestor overrides it the result is null, and the
        /// add/remove calls then skip processing through their null-conditional calls.
        /// </summary>
        public virtual IItemsProcessor ItemProcessor => Parent?.ItemProcessor;

        protected virtual Graphic GraphicContent => ContentImage;

        public virtual float TransitionThumbOffset
        {
            // Read from a shared config asset on every access, so all items use the same offset
            // unless a subclass overrides it.
            get { return ResourceScriptaleObject<TransitionsConfig>.Instance.ItemStartEndOffset; }
        }

        public virtual bool CanHide => true;
        public virtual bool CanHaveChildren => false;

        [ItemProperty(false, null, true, true, bindingType: BindingType.Discrete)]
        public virtual bool Interactable
        {
            get { return _interactable; }
            set
            {
                // Comparing before assigning keeps redundant sets from raising a property change.
                if (_interactable != value)
                {
                    _interactable = value;
                    DispatchPropertyChange(ItemProperty.Interactable);
                }
            }
        }

        [ItemProperty(true, bindingType: BindingType.Interpolated)]
        public virtual float Opacity
        {
            get { return _opacity; }
            set
            {
                // The fuzzy comparison means tiny float differences neither write alpha nor create
                // a CanvasGroup; because _opacity starts at MaxOpacity, setting 100 on a fresh
                // item is a no-op.
                if (!_opacity.FuzzyEquals(value))
                {
                    _opacity = value;
                    if (_canvasGroup == null)
                        _canvasGroup = gameObject.ForceComponent<CanvasGroup>();
                    _canvasGroup.alpha = _opacity / MaxOpacity;
                }
            }
        }

        [ItemProperty(false, null, true, true)]
        public virtual bool IsHidden
        {
            get { return _isHidden; }
            set
            {
                if (_isHidden != value)
                {
                    _isHidden = value;
                    // Goes through the IsVisible override, so hiding always makes the item
                    // invisible and unhiding requests visibility again.
                    IsVisible = !value;
                    DispatchPropertyChange(ItemProperty.IsHidden);
                }
            }
        }

        /// <summary>
        /// Any request to become visible is ANDed with !IsHidden; for example,
        /// UpdateChildVisualLocation sets IsVisible = true on a hidden child, and the child stays
        /// invisible.
        /// </summary>
        public override bool IsVisible
        {
            get { return base.IsVisible; }
            set { base.IsVisible = value && !IsHidden; }
        }

        [ItemProperty(false, null, true, true)]
        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                if (_isLocked != value)
                {
                    _isLocked = value;
                    IsLockedChangeEvent.Dispatch(this);
                }
            }
        }

        /// <summary>
        /// The LocalPosition setter already raises DispatchChange plus X and Y when the position
        /// really moves; this setter then raises X once more, even if the value was unchanged.
        /// </summary>
        [ItemProperty(true, typeof(PositionComparer), bindingType: BindingType.Interpolated)]
        public virtual float X
        {
            get { return LocalPosition.x; }
            set
            {
                LocalPosition = LocalPosition.Set(x: value);
                DispatchPropertyChange(ItemProperty.X);
            }
        }

        [ItemProperty(true, typeof(PositionComparer), bindingType: BindingType.Interpolated)]
        public virtual float Y
        {
            get { return LocalPosition.y; }
            set
            {
                LocalPosition = LocalPosition.Set(y: value);
                DispatchPropertyChange(ItemProperty.Y);
            }
        }

        /// <summary>
        /// Setting this runs both axis setters in turn, so RefreshChildrenContainer runs twice and
        /// two property changes are raised.
        /// </summary>
        public Vector2 ChildrenOffset
        {
            get { return new Vector2(ChildrenOffsetX, ChildrenOffsetY); }
            set
            {
                ChildrenOffsetX = value.x;
                ChildrenOffsetY = value.y;
            }
        }

        /// <summary>
        /// Offset of the children container from DefaultChildrenOffset in unflipped terms; each set
        /// repositions the container immediately through RefreshChildrenContainer.
        /// </summary>
        [ItemProperty(true, isEditable: false)]
        public virtual float ChildrenOffsetX
        {
            get { return _childrenOffset.x; }
            set
            {
                _childrenOffset.x = value;
                RefreshChildrenContainer();
                DispatchPropertyChange(ItemProperty.ChildrenOffsetX);
            }
        }

        [ItemProperty(true, isEditable: false)]
        public virtual float ChildrenOffsetY
        {
            get { return _childrenOffset.y; }
            set
            {
                _childrenOffset.y = value;
                RefreshChildrenContainer();
                DispatchPropertyChange(ItemProperty.ChildrenOffsetY);
            }
        }

        /// <summary>
        /// Shared scratch accumulator for WorldBounds and GetSelfBoundsIn; each call clears it, so
        /// callers only get a usable result as the returned Rect value.
        /// </summary>
        public readonly BoundsRect _bounds = new BoundsRect();

        /// <summary>
        /// Clear is required first because _bounds keeps the corners of whichever bounds query ran
        /// last.
        /// </summary>
        public Rect WorldBounds
        {
            get
            {
                _bounds.Clear();
                _bounds.AddWorldCorners(RectTransform);
                return _bounds.ToRect();
            }
        }

        /// <summary>
        /// Both properties dereference the target inside GetBoundsIn, so they need a parent
        /// artboard or parent, respectively.
        /// </summary>
        public Rect ArtboardBounds => GetBoundsIn(ParentArtboard);
        public Rect BoundsInParent => GetBoundsIn(Parent);

        public Rect GetBoundsIn(ItemBase item)
        {
            return GetSelfBoundsIn(item.RectTransform);
        }

        /// <summary>
        /// Takes the four corners of this RectTransform expressed in target's space, so the result
        /// encloses the rotated or scaled rect as seen from target.
        /// </summary>
        private Rect GetSelfBoundsIn(Transform target)
        {
            _bounds.Clear();
            _bounds.AddTransformedCorners(RectTransform, target);
            return _bounds.ToRect();
        }

        /// <summary>
        /// Includes this item and all descendants, measured in the parent artboard's space.
        /// </summary>
        public Rect GetArtboardBoundsWithChildren()
        {
            return GetChildrenBoundsIn(ParentArtboard.RectTransform, true);
        }

        /// <summary>
        /// Excludes this item itself and measures descendants in this item's own transform space.
        /// </summary>
        public Rect GetChildrenBounds()
        {
            return GetChildrenBoundsIn(transform, false);
        }

        public Rect GetChildrenBoundsIn(Transform target, bool addSelf = true)
        {
            // Needs its own accumulator because GetSelfBoundsIn clears _bounds on each call, which
            // would wipe the running total.
            var bounds = new BoundsRect();
            AddBounds(target, bounds, addSelf);
            return bounds.ToRect();
        }

        /// <summary>
        /// Recurses: each child adds itself and, through its own AddChildrenBounds, its
        /// descendants; subclasses can override this to limit which children count.
        /// </summary>
        protected virtual void AddChildrenBounds(Transform target, BoundsRect bounds)
        {
            foreach (var node in Node.Children)
            {
                node.Item.AddBounds(target, bounds, true);
            }
        }

        private void AddBounds(Transform target, BoundsRect bounds, bool addSelf)
        {
            if (addSelf)
            {
                var selfBounds = GetSelfBoundsIn(target);
                bounds.Add(selfBounds);
            }
            AddChildrenBounds(target, bounds);
        }

        /// <summary>
        /// Converts a normalized anchor on this rect into the given item's local space by going
        /// through world space.
        /// </summary>
        public Vector3 GetAnchorPositionIn(Vector2 anchor, ItemBase parent)
        {
            var globalPosition = GetAnchorGlobalPosition(anchor);
            return parent.RectTransform.InverseTransformPoint(globalPosition);
        }

        /// <summary>
        /// Same as GetAnchorPositionIn but in the immediate transform parent's space; it requires
        /// the transform to have a parent.
        /// </summary>
        protected Vector3 GetAnchorLocalPositon(Vector2 anchor)
        {
            return RectTransform.parent.InverseTransformPoint(GetAnchorGlobalPosition(anchor));
        }

        /// <summary>
        /// Converts from artboard space into ChildrenContainer space, which is the space child
        /// positions live in; LocalPositionToArtboard below is the inverse.
        /// </summary>
        public Vector2 ArtboardPositionToLocal(Vector2 position)
        {
            return Assets.Telriren.UnityTools.UnityExtensions.TransformExtensions.TransformPoint(ParentArtboard.RectTransform, ChildrenContainer, position);
        }

        public Vector2 LocalPositionToArtboard(Vector2 localPosition)
        {
            return Assets.Telriren.UnityTools.UnityExtensions.TransformExtensions.TransformPoint(ChildrenContainer, ParentArtboard.RectTransform, localPosition);
        }

        protected Vector3 GetAnchorGlobalPosition(Vector2 anchor)
        {
            // The anchor scales the rect size and is measured from the local origin (the pivot);
            // for example, anchor (0.5, 0.5) on a 100x40 rect gives (50, 20), which is the centre
            // only when the pivot is at the bottom-left.
            var localPosition = anchor.Multiply(RectTransform.rect.size);
            return RectTransform.TransformPoint(localPosition);
        }

        /// <summary>
        /// Determines whether this item is nested somewhere inside the specified item
        /// </summary>
        public bool IsNestedIn(ItemBase other)
        {
            // Quick rejection: a descendant must be deeper; for example, depth 2 against depth 3
            // returns false at once. When either depth is null the comparison is false and the
            // walk below decides instead. other must not be null.
            if (NestingDepth <= other.NestingDepth)
                return false;

            // Walks upward until it reaches other or runs out of parents; reaching null means
            // other is not an ancestor.
            var current = Parent;
            while (current != null && current != other)
                current = current.Parent;
            return current == other;
        }

        /// <summary>
        /// The base version only delegates up the parent chain and is null for a parentless item;
        /// something in the chain has to override it to produce an artboard.
        /// </summary>
        public virtual Artboard ParentArtboard => Parent != null ? Parent.ParentArtboard : null;
        public virtual Symbol ParentSymbol => ParentArtboard?.ParentSymbol;

        /// <summary>
        /// Null propagates: with no parent it is null, and null + 1 stays null, so depths are
        /// numbers only below an ancestor that overrides this; an override returning 0 gives its
        /// child 1 and its grandchild 2.
        /// </summary>
        public virtual int? NestingDepth => Parent != null ? Parent.NestingDepth + 1 : null;

        public bool HasChildren => !Node.Children.IsEmpty();
        public bool HasParent => Parent != null;

        public virtual ArtboardsRoot Root => ParentArtboard?.Root;


        /// <summary>
        /// Returns the item's center position in it's artboard
        /// </summary>
        public Vector2 CenterPositionInArtboard
        {
            get
            {
                // Uses the world centre of the rect, so the result does not depend on pivot
                // placement; it requires a parent artboard.
                return ParentArtboard.RectTransform.InverseTransformPoint(RectTransform.GetWorldCenter());
            }
        }

        public Vector2 PositionInArtboard
        {
            // Position of this item's local origin (its pivot) in the artboard's space.
            get { return (Vector2) GetPositionIn(ParentArtboard); }

            set
            {
                var artboard = ParentArtboard;
                var artboardTransform = artboard.transform;
                // The Vector2 is widened with z = 0 and converted to world space; assigning
                // transform.position bypasses the LocalPosition setter, so the notifications below
                // are raised by hand.
                var newPosition = artboardTransform.TransformPoint(value);
                transform.position = newPosition;
                DispatchChange();
                DispatchPropertyChange(ItemProperty.X);
                DispatchPropertyChange(ItemProperty.Y);
            }
        }

        public Vector3 GetPositionIn(ItemBase item)
        {
            return transform.TransformZeroPoint(item.transform);
        }

        public Vector2 LocalPosition
        {
            get
            {
                if (this == null || gameObject == null || this.RectTransform == null)
                {
                    print("huj");
                }

                return RectTransform.localPosition;
            }
            set
            {
                // Only x and y are compared, and the assignment widens value with z = 0, so
                // setting a position also resets local z to 0.
                if ((Vector2)RectTransform.localPosition != value)
                {
                    RectTransform.localPosition = value;
                    DispatchChange();
                    DispatchPositionChange();
                }
            }
        }

        public Vector2 LocalScale
        {
            get { return RectTransform.localScale; }
            // Only the x and y of the given scale are applied, through ChangeXY on the current
            // local scale.
            set { RectTransform.localScale = RectTransform.localScale.ChangeXY(value); }
        }

        /// <summary>
        /// Virtual so subclasses can raise extra or different property changes whenever position
        /// changes.
        /// </summary>
        public virtual void DispatchPositionChange()
        {
            DispatchPropertyChange(ItemProperty.X);
            DispatchPropertyChange(ItemProperty.Y);
        }

        public Vector2 LocalCenter
        {
            // CenterOffset is (width/2, -height/2); for example, for a 100x40 item it is (50,
            // -20), so LocalCenter is the true centre when the pivot sits at the top-left corner.
            get { return LocalPosition + CenterOffset; }
            set { LocalPosition = value - CenterOffset; }
        }

        public Vector2 CenterOffset
        {
            get { return Vector2.Scale(SizeAbs, new Vector2(1, -1)) / 2; }
        }

        /// <summary>
        /// Returns the size of the item's rect transform
        /// </summary>
        public Vector2 SizeAbs
        {
            get { return RectTransform.GetSize(CoordinateSystem.IgnoreAnchorsAndPivot); }
        }

        /// <summary>
        /// Returns the signed size of the item's rect with taking in account the localscale signs
        /// </summary>
        public Vector2 SignedSize
        {
            get
            {
                return RectTransform.GetSignedSize();
            }
        }

        /// <summary>
        /// Depends on having a parent artboard, so detached items report not alive unless a
        /// subclass overrides this.
        /// </summary>
        public virtual bool IsAlive => ParentArtboard != null && ParentArtboard.IsAlive;

        #region int

        /// <summary>
        /// Starts fully opaque, which is why no CanvasGroup is needed until Opacity changes.
        /// </summary>
        private float _opacity = MaxOpacity;

        #endregion

        #region float

        /// <summary>
        /// In the base class these are plain stored values with no effect on the RectTransform;
        /// resizing goes through Resize, and subclasses override these to give them meaning.
        /// </summary>
        public virtual float StrokeWidth { get; set; }

        public virtual float Radius { get; set; }

        public virtual float Width { get; set; }
        public virtual float Height { get; set; }

        #endregion

        public virtual ISelectable Selectable
        {
            get
            {
                // An ISelectable component on the same GameObject takes precedence; otherwise an
                // ISelectableProvider is asked, and the result is null when neither exists.
                if (GetComponent<ISelectable>() != null)
                {
                    return GetComponent<ISelectable>();
                }
                return GetComponent<ISelectableProvider>()?.Selectable;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // These lookups run once, so the children and content objects must already exist in
            // the hierarchy when Awake runs.
            Children = transform.FindDeepChild("Children") as RectTransform;
            Content = GetContent();
            ContentImage = Content?.GetComponent<Image>();
            Image = GetComponent<Image>();

            // Keeps any node assigned before Awake; otherwise a fresh root node is created and the
            // item starts without a parent.
            if (Node == null)
                SetNode(new ItemNode());
        }

        protected virtual RectTransform GetContent()
        {
            return transform.Find("Content") as RectTransform;
        }

        /// <summary>
        /// Initialized the Node and sets it
        /// </summary>
        public void SetNode(ItemNode itemNode)
        {
            // The node is initialized before it is stored, and Node must be set before ItemName is
            // assigned because the ItemName setter reads Node.TreeNode. Each call resets the name
            // to DefaultItemName.
            itemNode.Initialize(this);
            Node = itemNode;
            ItemName = DefaultItemName;
            Node.TreeNode.Item.Tag = this;
        }

        public ISerializedItemData Serialize(ISerializationConfig config = null)
        {
            // The config hook runs after the subclass has built the data, so it can inspect or
            // adjust the finished result; a null config skips the hook.
            ISerializedItemData data = DoSerialize(config);
            if (config != null)
                config.OnSerialize(this, data);
            return data;
        }

        protected abstract ISerializedItemData DoSerialize(ISerializationConfig config = null);
        /// <summary>
        /// Defaults to the ItemType enum name, which SetNode assigns as the initial name.
        /// </summary>
        protected virtual string DefaultItemName => ItemType.ToString();
        public abstract SerializableColor Color { get; set; }

        /// <summary>
        /// Returns index of this item
        /// </summary>
        public int Index => Parent.IndexOf(this);

        /// <summary>
        /// Returns next sibling of this item. If this item is last child returns null
        /// </summary>
        public ItemBase NextSibling => Index == Parent.ChildrenCount - 1 ? null : Parent.GetChild(Index + 1);

        /// <summary>
        /// Returns previous sibling of this item. If this item is first child returns null
        /// </summary>
        public ItemBase PreviousSibling => Index == 0 ? null : Parent.GetChild(Index - 1);

        /// <summary>
        /// Item name
        /// </summary>
        public string ItemName
        {
            get { return _itemName; }
            set
            {
                // Null characters are stripped from both ends, so "Box\0\0" becomes "Box"; a null
                // value throws here. Only a real change updates the tree item, the GameObject name
                // and NameChangeEvent.
                value = value.Trim(ZeroChar);
                if (_itemName != value)
                {
                    _itemName = value;
                    if (Node.TreeNode.Item != null)
                        Node.TreeNode.Item.Name = value;
                    gameObject.name = value;
                    NameChangeEvent.Dispatch(this);
                }
            }
        }

        public abstract ItemType ItemType { get; }

        /// <summary>
        /// Returns this item's parent
        /// </summary>
        public ItemBase Parent
        {
            get
            {
                // Returns null both for a root item and for an item whose Node has not been set
                // yet.
                if (Node == null || Node.Parent == null)
                    return null;

                return Node.Parent.Item;
            }
        }


        /// <summary>
        /// Returns the count of items children
        /// </summary>
        public int ChildrenCount => Node.Children.Count;

        [ItemProperty(false, null)]
        public string MediaFile
        {
            // Null when there is no media attached.
            get { return Media?.Resource.ResourceFileName; }
            set
            {
                if (value != MediaFile)
                {
                    // SetMedia applies the new media unconditionally, and RefreshMedia then
                    // removes it again if media is disabled, so the final state always follows
                    // IsMediaEnabled.
                    SetMedia(value);
                    RefreshMedia();
                }
            }
        }

        [ItemProperty(false)]
        public bool IsMediaEnabled
        {
            get { return _isMediaEnabled; }
            set
            {
                // Toggling only applies or removes the existing media; it does not create or
                // dispose it.
                if (_isMediaEnabled != value)
                {
                    _isMediaEnabled = value;
                    RefreshMedia();
                }
            }
        }


        public virtual SerializableColor StrokeColor { get; set; }
        public virtual bool IsStrokeEnabled { get; set; }

        public string GetDisplayName(string propertyName)
        {
            // Depends only on the property name, not on this item's type.
            return ItemUtil.GetPropertyLabel(propertyName);
        }

        public List<ItemBase> GetChildren()
        {
            // Returns a new list, so callers may add or remove children while iterating over it.
            return Node.Children.Select(n => n.Item).ToList();
        }

        public ItemBase GetChild(int index)
        {
            // Throws for an index outside 0..ChildrenCount-1.
            return Node.Children[index].Item;
        }

        public void SetMedia(string mediaFile)
        {
            // Null clears the media; otherwise Workspace must be set, because the media is created
            // through its MediaManager.
            var media = mediaFile == null ? null : Workspace.MediaManager.CreateItemMedia(this, mediaFile);
            SetMedia(media);
        }

        public void SetMedia(ItemMedia media)
        {
            // The old media is removed and disposed before the new one is applied; the container
            // then receives both the old (already disposed) and the new instance.
            var oldMedia = Media;
            Media?.Remove();
            Media?.Dispose();
            Media = media;
            Media?.Apply();
            (Container as IRectangleContainer)?.OnChangeMedia(oldMedia, Media);
        }

        private void RefreshMedia()
        {
            if (IsMediaEnabled)
                Media?.Apply();
            else
                Media?.Remove();
        }

        public virtual object GetCorrespondingValue(ItemBase item, string property)
        {
            // The base version reads the same property from the other item; subclasses can
            // override it to map the property to a different value.
            return item.GetPropertyValue(property);
        }

        #region properties

        public void SetPropertyValue(string propertyName, object value)
        {
            // Ignored names are dropped silently, while unknown names are logged. The value goes
            // straight to the property accessor, so any change check is left to the setter.
            if (ItemConstants.IgnoredProperties.Contains(propertyName))
            {
                return;
            }
            var data = Properties.TryGetValue(propertyName);
            if (data == null)
            {
                PropertyErrors.LogNoProperty(propertyName, ItemType);
                return;
            }
            data.GetSet.SetValue(this, value);
        }

        public object GetPropertyValue(string propertyName)
        {
            var propData = Properties.TryGetValue(propertyName);
            if (propData != null)
            {
                // A null return can mean either an unknown property, which is also logged, or a
                // property whose value is null.
                return propData.GetSet.GetValue(this);
            }
            UnityEngine.Debug.LogError($"no property {propertyName} in {ItemType} ");
            return null;
        }

        #endregion

        /// <summary>
        /// Returns position of the item in hierarchy or -1 if item is not the item's child
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(ItemBase item)
        {
            // Delegates to the node tree, so the result is the logical order, not the transform
            // sibling order.
            return Node.IndexOf(item.Node);
        }

        public void AddChildAt(ItemBase item, int? index)
        {
            // A null index means append at the end.
            if (index == null)
                AddChild(item);
            else
                AddChildAt(item, index.Value);
        }

        public void AddChildAfter(ItemBase item, ItemBase after)
        {
            // The assert only checks in development builds; a null after inserts at index 0 (the
            // front), and an after at index 2 inserts the item at 3.
            UnityEngine.Debug.Assert(after == null || after.Parent == this);
            var index = after == null ? 0 : after.Index + 1;
            AddChildAt(item, index);
        }

        public void AddChildBefore(ItemBase item, ItemBase before)
        {
            // A null before appends at the end, the mirror image of AddChildAfter.
            var index = before?.Index ?? Node.Children.Count;
            AddChildAt(item, index);
        }

        [Conditional("DEBUG")]
        private void ThrowIfInvalidParent(ItemBase before)
        { 
            if (before != null && !Node.Children.Contains(i => i.Item == before))
                throw new Exception(before.ItemName + " is not a child of " + ItemName);
        }

        /// <summary>
        /// Adds the specified child to this item's children from it's previous parent
        /// </summary>
        /// <param name="item"></param>
        public void AddChild(ItemBase item, bool keepPosition = false)
        {
            // Appends; keepPosition is forwarded so the transform can keep its world placement
            // when reparented.
            AddChildAt(item, Node.Children.Count, keepPosition);
        }

        /// <summary>
        /// Adds the specified child to this item's children at given index from it's previous parent
        /// </summary>
        /// <param name="item"> Item to add </param>
        /// <param name="index"> Index to add at </param>
        public virtual void AddChildAt(ItemBase item, int index, bool keepPosition = false)
        {
            // Order matters: the node tree is updated first so Index and Parent are correct, then
            // the transform is reparented, then the processor and ancestors are told, and finally
            // the change bubbles up.
            Node.AddChildAt(item.Node, index);
            UpdateChildVisualLocation(item, index, keepPosition);
            ItemProcessor?.OnAddItem(item);
            OnAddOffspring(item);
            DispatchChange();
        }

        /// <summary>
        /// Bubbles to the root so an ancestor override can react to any descendant being added;
        /// OnRemoveOffspring below does the same for removals.
        /// </summary>
        protected virtual void OnAddOffspring(ItemBase item)
        {
            Parent?.OnAddOffspring(item);
        }

        protected virtual void OnRemoveOffspring(ItemBase item)
        {
            Parent?.OnRemoveOffspring(item);
        }

        /// <summary>
        /// Changes child name to newName. 
        /// </summary>
        /// <param name="newName">New child name</param>
        /// <exception cref="Exception"></exception>
        /// <exception cref="NamesException.ItemDoesNotExist">Thrown when item does't exist </exception>
        public ItemAndName Rename(string newName)
        {
            // Requires a parent; the parent decides how the rename is resolved.
            return Parent.RenameChild(this, newName);
        }

        protected virtual ItemAndName RenameChild(ItemBase child, string newName)
        {
            // Name uniqueness is handled by the artboard's name registry, so this needs a parent
            // artboard.
            return ParentArtboard.Names.RenameItem(child, newName);
        }

        /// <summary>
        /// Removes and destroys all this instance's children
        /// </summary>
        public void RemoveAllChildren()
        {
            // Iterates over a copy because RemoveChild edits Node.Children. Each child is hidden,
            // detached from the node tree and unparented; nothing here calls Destroy.
            foreach (var node in Node.Children.ToList())
            {
                RemoveChild(node.Item);
            }
        }

        public virtual void RemoveChild(ItemBase child, bool changeParentTransform = true)
        {
            // The child is hidden first. When changeParentTransform is false, its GameObject stays
            // under this transform even though it leaves the node tree. The processor is called
            // before and after the detach.
            child.IsVisible = false;

            ItemProcessor?.BeforeRemoveItem(child, changeParentTransform);
            if (changeParentTransform)
                child.RectTransform.SetParent(null, false);
            Node.RemoveChild(child.Node);
            OnRemoveOffspring(child);

            ItemProcessor?.OnRemoveItem(child, changeParentTransform);
            DispatchChange();
        }

        protected virtual void UpdateChildVisualLocation(ItemBase child, int index, bool keepPosition)
        {
            // Visibility is only requested; a hidden child stays invisible because of the
            // IsVisible override.
            child.IsVisible = true;
            
            // With keepPosition true, Unity keeps the world placement and rewrites the local
            // values; with false, the local position, rotation and scale are kept.
            child.transform.SetParent(ChildrenContainer, keepPosition);
            child.transform.SetSiblingIndex(index);
        }

        protected virtual void OnAction(ItemActionBase itemAction)
        {
            // Bubbles each action to the root; the base class does nothing else with it.
            if (Parent != null)
                Parent.OnAction(itemAction);
        }

        public bool DispatchAction(ActionType type)
        {
            return DispatchAction(new ActionId(type));
        }

        /// <summary>
        /// Handles item actions for both self and container
        /// </summary>
        /// <param name="actionId"></param>
        /// <returns></returns>
        public bool DispatchAction(ActionId actionId)
        {
            // Each valid action is bubbled separately. The artboard is notified even when nothing
            // was valid, and the method returns true only if at least one action matched.
            var valid = Actions.GetValid(actionId);  

            foreach (var itemAction in valid)
            {
                OnAction(itemAction);
            }
            ParentArtboard?.OnItemAction(actionId);
            return !valid.IsEmpty();
        }

        /// <summary>
        /// Resizes this item's rect
        /// </summary>
        /// <param name="newSize">New size</param>
        public virtual void Resize(Vector2 newSize)
        {
            // The size is applied relative to the current anchors. OnResize then re-syncs the
            // children container scale before Width, Height and the structural change are raised.
            RectTransform.SetSizeWithCurrentAnchors(newSize);
            OnResize();
            DispatchChange();
            DispatchPropertyChange(ItemProperty.Width);
            DispatchPropertyChange(ItemProperty.Height);
        }

        /// <summary>
        /// Removes this item from it's parent. Item will appear as a root item
        /// </summary>
        public void TryRemoveFromParent()
        {
            // Safe to call on a root item; RemoveFromParent below requires a parent.
            if (Parent != null) RemoveFromParent();
        }

        public void RemoveFromParent()
        {
            Parent.RemoveChild(this);
        }

        public virtual void Remove(WorkspaceBase workspace)
        {
            // The item is detached and deactivated but not destroyed; the workspace parameter is
            // unused by the base version.
            Parent.RemoveChild(this);
            gameObject.SetActive(false);
        }

        public virtual void Destroy()
        {
            // Repeated calls do nothing. Media is disposed at once, while the real teardown is
            // queued on the main thread and skipped during application quit. The flag is set after
            // queueing, so a second call before DoDestroy runs is ignored.
            if (_isDestroyed)
                return;
            Media?.Dispose();
            if (!Assets.Brabedex.Scripts.UI.Workspace.IsApplicationQuiting)
                MainThread.Execute(DoDestroy);
            _isDestroyed = true;
        }

        protected virtual void DoDestroy()
        {
            // Children are destroyed first. The check that follows uses Unity's overloaded
            // equality, so it is false once the underlying object has already been destroyed.
            DestroyChildren();
            if (this != null)
            {
                Actions.Destroy();
                Node.Destroy();
                GetComponent<IItemContainer>()?.DestroyContainer();
                gameObject.Destroy();
            }
        }

        protected void DestroyChildren()
        {
            // Children are walked last to first, and the node list is emptied right away even
            // though each child's own DoDestroy is queued.
            Node.Children.ReverseEach(n =>
            {
                n.Item.Destroy();
            });
            Node.Children.Clear();
        }

        protected void RemoveAndDestroyChildren(WorkspaceBase workspace)
        {
            // Each child is detached and deactivated in reverse order before its destroy is
            // queued; the list is then cleared.
            Node.Children.ReverseEach(n => n.Item.RemoveAndDestroy(workspace));
            Node.Children.Clear();
        }

        public void RemoveAndDestroy(WorkspaceBase workspace)
        {
            // Requires a parent, since Remove calls Parent.RemoveChild; it detaches and
            // deactivates first, then schedules destruction.
            Remove(workspace);
            Destroy();
        }

        /// <summary>
        /// Recurses through all descendants, so enabling or disabling a group also covers every
        /// nested item.
        /// </summary>
        public virtual void SetEnabled(bool value)
        {
            if (Selectable != null)
            {
                Selectable.IsEnabled = value;
            }
            foreach (var node in Node.Children)
            {
                node.Item.SetEnabled(value);
            }
        }

        /// <summary>
        /// Left empty on purpose, so the base class's reaction to dimension changes does not run
        /// for items.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
        }

        /// <summary>
        /// The top-left corner of the rect in local space; for example, a 100x40 rect with a
        /// centred pivot has rect.x = -50 and rect.y = -20, giving (-50, 20).
        /// </summary>
        private Vector2 DefaultChildrenOffset => new Vector2(RectTransform.rect.x, RectTransform.rect.height + RectTransform.rect.y);

        protected virtual void RefreshChildrenContainer()
        {
            if (ChildrenContainer != null)
            {
                // The container's scale follows the signs of this item's scale, and the offset is
                // flipped the same way. For example, offset (10, -5), scale (-1, 1) and default
                // (-50, 20) give a container position of (-60, 15).
                var signs = ((Vector2)RectTransform.localScale).Signs();
                ChildrenContainer.localScale = ChildrenContainer.localScale.ChangeXY(signs);
                var defaultChildrenOffset = DefaultChildrenOffset;
                Assets.Telriren.UnityTools.UnityExtensions.TransformExtensions.SetLocalPositionXY(ChildrenContainer, ChildrenOffset.Multiply(signs) + defaultChildrenOffset);
            }
        }

        public void CalculateChildrenOffset()
        {
            // Reverses RefreshChildrenContainer without undoing the sign flip, so it is exact only
            // for positive scale. For example, a container at (-40, 15) with default (-50, 20)
            // gives an offset of (10, -5). It requires a children container.
            ChildrenOffset = (Vector2)ChildrenContainer.localPosition - DefaultChildrenOffset;
        }

        public void DispatchRotationChange()
        {
            DispatchPropertyChange(ItemProperty.Rotation);
        }

        public virtual void DispatchDimensionChange()
        {
            // Raises every property that a geometry change can affect, including the children
            // offsets, which depend on the rect.
            DispatchPropertyChange(ItemProperty.Width);
            DispatchPropertyChange(ItemProperty.Height);
            DispatchPositionChange();
            DispatchPropertyChange(ItemProperty.ChildrenOffsetX);
            DispatchPropertyChange(ItemProperty.ChildrenOffsetY);
        }

        protected void DispatchPropertyChange(ItemProperty propertyName)
        {
            // The enum name must match a key in Properties, or nothing is raised.
            DispatchPropertyChange(propertyName.ToString());
        }

        protected void DispatchPropertyChange(string property)
        {
            // Names missing from this type's table are ignored silently. Known names go to the
            // item's own listeners and then to the parent artboard.
            if (Properties.ContainsKey(property))
            {
                PropertyChangeEvent.Dispatch(this, Properties[property]);
                ParentArtboard?.DispatchPropertyChange(this, Properties[property]);
            }
        }

        protected void DispatchChange()
        {
            DispatchChange(this);
        }

        protected virtual void DispatchChange(ItemBase item)
        {
            // Passes the original item up through each ancestor, so an override anywhere above can
            // handle it; in the base class it stops silently at the root.
            Node.Parent?.Item.DispatchChange(item);
        }

        /// <summary>
        /// Empty hook for subclasses to react before a named property is set.
        /// </summary>
        public virtual void BeforePropertyChanged(string propertyName, object newValue)
        {
        }

        public virtual void OnPropertiesRestored()
        {
            PropertiesRestoredEvent.Dispatch(this);
        }

        public virtual void OnChildrenRestored()
        {
            ChildrenRestoredEvent.Dispatch(this);
        }

        /// <summary>
        /// Returns direct parents of this item, or all hierarchy upwards
        /// </summary>
        /// <param name="includeSelf">Specifies whether collection of parents should include this item</param>
        /// <returns>
        /// Collection of parents
        /// </returns>
        public IEnumerable<ItemBase> GetParents(bool includeSelf = false)
        {
            // Lazy: parents are read as the sequence is consumed, so changes to the hierarchy
            // during enumeration affect the result.
            var currentResult = includeSelf ? this : Parent;
            while (currentResult != null)
            {
                yield return currentResult;
                currentResult = currentResult.Parent;
            }
        }

        public RemovedActions GetInvalidTransitionsWithChildren()
        {
            var result = new RemovedActions();
            // Iterates this item's ItemsEnumerator and merges each item's invalid transitions into
            // one result.
            foreach (var child in this)
            {
                result.Add(child.Actions.GetInvalidTransitions());
            }
            return result;
        }

        public virtual IEnumerable<ItemBase> EnumerateChildren()
        {
            // Direct children only, from last to first.
            for (var i = ChildrenCount - 1; i >= 0; i--)
                yield return GetChild(i);
        }

        public IEnumerable<ItemBase> EnumerateNotHidden()
        {
            // The same walker as GetEnumerator, but constructed with its flag set to false.
            return new ItemsEnumerator(this, false)
                .AsEnumerable();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<ItemBase> GetEnumerator()
        {
            return new ItemsEnumerator(this);
        }

        public void ClearTransitions()
        {
            Actions.Clear();
        }

        public virtual void OnActionsRestored()
        {
            ActionsRestoredEvent.Dispatch(this);
        }

        public virtual void OnResize()
        {
            // Re-syncs the children container's scale signs after a size change.
            AdjustChildrenScale();
        }

        protected virtual void AdjustChildrenScale()
        {
            if (ChildrenContainer != null)
            {
                // Uses SignsNoZero here, where RefreshChildrenContainer uses Signs, so the result
                // can differ when a scale axis is zero.
                var signs = ((Vector2)RectTransform.localScale).SignsNoZero();
                ChildrenContainer.localScale = ChildrenContainer.localScale.ChangeXY(signs);
            }
        }

        public virtual void RebindTransitions(Dictionary<Artboard, Artboard> artboardsMapping)
        {
            // Points existing transitions at the artboards they map to in the given dictionary.
            Actions.Rebind(artboardsMapping);
        }

        public virtual bool IsTransitionEnabled(ActionId actionId)
        {
            // The base class allows every transition; subclasses can override this to reject
            // specific actions.
            return true;
        }

        /// <summary>
        /// Called when setting a material to the item
        /// </summary>
        public virtual void OnSetMaterial()
        {
        }
    }
}
