/*
 * A top-level workspace item that keeps a name index of all its descendants and stores its own
 * position. Size is delegated to its RectTransform, and stroke, radius and similar styling to an
 * ItemImage on its content. Adding or removing offspring keeps Names in step and raises
 * BoundsChangedEvent, while property setters dispatch change notifications and refresh the
 * container's mask where the shape changes. Instances come from the ResourcesSingleton factories,
 * and Awake creates ItemImage, ContentChanger and Transitions, which later accessors rely on.
 * Destruction also frees the preview sprite and its texture.
 */
using System;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.CopyPaste.Items;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.View;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Scripts.WorkspaceItems.Comparers;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Effects.Masking;
using Brabedex.Scripts.Media.SVG;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.UI.ArtboardParts;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;
using UnityEngine.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.UI
{
    [ResourcesPath("Prefabs/UI/Artboard/Artboard")]
    public class Artboard : ItemBase, IMaskItem, IImageItem, IMaskContainer, IStroke
    {
        /// <summary>
        /// Assigns Workspace right after cloning; the parameterless overload leaves it unset for
        /// the caller.
        /// </summary>
        public static Artboard Instantiate(WorkspaceBase workspace, RectTransform parent)
        {
            var artboard = ResourcesSingleton<Artboard>.Instantiate(parent);
            artboard.Workspace = workspace;
            return artboard;
        }

        public static Artboard Instantiate()
        {
            var artboard = ResourcesSingleton<Artboard>.Instantiate();
            return artboard;
        }

        public ArtboardTransitionsList Transitions { get; private set; }

        public event Action<Artboard> BoundsChangedEvent;
        public event Action<ItemBase, ItemPropertyData> ItemPropertyChangeEvent;

        public ItemImage ItemImage { get; private set; }

        public virtual bool IsMaskEnabled => false;
        /// <summary>
        /// Any positive corner radius makes the mask non-rectangular.
        /// </summary>
        public bool IsNonRectMask => Radius > 0;
        public readonly NamedItems Names = new NamedItems();
        public Graphic MaskImage => Image;

        /// <summary>
        /// The artboard counts as alive only while attached under a parent.
        /// </summary>
        public override bool IsAlive => Parent != null;

        /// <summary>
        /// Protected so instances are created through the static factories or subclasses.
        /// </summary>
        protected Artboard()
        {
        }

        public override bool CanHaveChildren => true;

        /// <summary>
        /// Resolves to the name widget of the artboard's editor container, or null when there is
        /// none.
        /// </summary>
        public override ISelectable Selectable => ArtboardEditorExtensions.Container(this)?.ArtboardName;

        public override Artboard ParentArtboard => this;

        public override ItemType ItemType => ItemType.Artboard;

        public override EditorType[] Editors => EditorTypes;

        public override bool IsScrollEnabled => false;
        public override bool IsDragEnabled => false;
        public override Type ContextMenuType => null;

        public override Symbol ParentSymbol => Root?.ParentSymbol;
        /// <summary>
        /// The parent must be an ArtboardsRoot or null; any other parent type makes this cast
        /// throw.
        /// </summary>
        public override ArtboardsRoot Root => (ArtboardsRoot)Parent;

        /// <summary>
        /// Content set through SetContent overrides the prefab content, while DefaultContent always
        /// returns the prefab one.
        /// </summary>
        public override RectTransform Content => _currentContent ?? base.Content;

        public RectTransform DefaultContent => base.Content;

        public override float TransitionThumbOffset =>
            ResourceScriptaleObject<ActionsParts.Transitions.Views.TransitionsConfig>.Instance
                .ArtboardStartEndOffset;

        /// <summary>
        /// A single-element array holding the default EditorType value.
        /// </summary>
        private static readonly EditorType[] EditorTypes = new EditorType[1];
        private RectTransform _currentContent;
        private Sprite _previewSprite;
        private Vector2 _position;
        private bool _maskChildren;
        private bool _isHome;

        /// <summary>
        /// Replacing the sprite destroys the previous sprite and its texture, so the artboard owns
        /// whatever is assigned; assigning the same sprite again does nothing.
        /// </summary>
        public Sprite PreviewSprite
        {
            get { return _previewSprite; }
            set
            {
                if (_previewSprite != value)
                {
                    DestroyPreview();
                    _previewSprite = value;
                }
            }
        }

        public void SetContent(RectTransform content)
        {
            // Passing null falls back to DefaultContent.
            _currentContent = content;
        }

        public SVGContentChanger ContentChanger { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // Runs before any SetContent call, so ItemImage is always taken from the default
            // content.
            ItemImage = Content.GetComponent<ItemImage>();
            RaycastContent = ContentImage;
            ContentChanger = new SVGContentChanger(this);
            Transitions = new ArtboardTransitionsList(this);
        }
        
        public override bool CanHide => false;


        /// <summary>
        /// The position lives in _position rather than the RectTransform, and every assignment
        /// dispatches a change, even when the value is unchanged.
        /// </summary>
        [ItemProperty]
        public override float X
        {
            get { return _position.x; }
            set
            {
                _position.x = value;
                DispatchPropertyChange(ItemProperty.X);
            }
        }

        [ItemProperty]
        public override float Y
        {
            get { return _position.y; }
            set
            {
                _position.y = value;
                DispatchPropertyChange(ItemProperty.Y);
            }
        }

        /// <summary>
        /// Setting this goes through X and Y, so it raises two property changes.
        /// </summary>
        public Vector2 ArtboardPosition
        {
            get => _position;
            set
            {
                X = value.x;
                Y = value.y;
            }
        }

        /// <summary>
        /// The position is the top-left corner and the rect extends downward; position (10, 50)
        /// with size 100×30 gives Rect(10, 20, 100, 30).
        /// </summary>
        public Rect ArtboardRect => new Rect(_position.x, _position.y - Height, Width, Height);

        [ItemProperty(false, typeof(PositionComparer), true)]
        public override float Width
        {
            get { return RectTransform.GetSignedSize().x; }
            // Equal values are skipped, so no resize or change event fires.
            set
            {
                if (RectTransform.rect.size.x != value)
                {
                    RectTransform.SetSignedSize(value);
                    OnResize();
                    DispatchPropertyChange(ItemProperty.Width);
                }
            }
        }

        [ItemProperty(false, typeof(PositionComparer), true)]
        public override float Height
        {
            get { return RectTransform.GetSignedSize().y; }
            set
            {
                if (RectTransform.rect.size.y != value)
                {
                    RectTransform.SetSignedSize(null, value);
                    OnResize();
                    DispatchPropertyChange(ItemProperty.Height);
                }
            }
        }

        /// <summary>
        /// Stroke settings forward to ItemImage without dispatching a property change, unlike
        /// Radius below.
        /// </summary>
        [ItemProperty(resize: true, bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public override float StrokeWidth
        {
            get { return ItemImage.StrokeWidth; }
            set { ItemImage.StrokeWidth = value; }
        }

        [ItemProperty(resize: true, bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public override float Radius
        {
            get { return ItemImage.Radius; }
            // The mask is refreshed because IsNonRectMask depends on the radius.
            set
            {
                ItemImage.Radius = value;
                RefreshMask();
                DispatchPropertyChange(ItemProperty.Radius);
            }
        }

        [ItemProperty(false, null, true, bindingType: BindingType.Discrete)]
        public override bool IsStrokeEnabled
        {
            get { return ItemImage.IsStrokeEnabled; }
            set { ItemImage.IsStrokeEnabled = value; }
        }

        [ItemProperty(resize: true, bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public override SerializableColor StrokeColor
        {
            get { return ItemImage.StrokeColor; }
            set { ItemImage.StrokeColor = value; }
        }

        [ItemProperty(resize: true, bindingType: BindingType.Interpolated, isShapeStyle: true)]
        public override SerializableColor Color
        {
            get { return ContentImage.color; }
            // Color goes to the content image and the SVG content changer before the mask is
            // refreshed.
            set
            {
                ContentImage.color = value;
                ContentChanger.Color = value;
                RefreshMask();
            }
        }

        [ItemProperty(false, bindingType: BindingType.NoBinding)]
        public bool MaskChildren
        {
            get { return _maskChildren; }
            // The mask refresh and change event happen only when the flag actually changes.
            set
            {
                if (_maskChildren != value)
                {
                    _maskChildren = value;
                    RefreshMask();
                    DispatchPropertyChange(ItemProperty.MaskChildren);
                }
            }
        }

        [ItemProperty(false, bindingType: BindingType.NoBinding)]
        public bool IsHome
        {
            get { return _isHome; }
            set
            {
                if (_isHome != value)
                {
                    _isHome = value; 
                    DispatchPropertyChange(ItemProperty.IsHome);
                }
            }
        }


        public ItemBase GetByName(string itemName)
        {
            return (ItemBase)Names.GetItem(itemName);
        }

        /// <summary>
        /// Enumerating the artboard yields the artboard itself as well as its items, hence the
        /// includeSelf filter. Dictionary.Add throws if two items share an ItemName.
        /// </summary>
        public Dictionary<string, ItemBase> GetAllItems(bool includeSelf)
        {
            var  items = new Dictionary<string, ItemBase>();
            foreach (ItemBase item in this)
            {
                if (includeSelf || item != this)
                    items.Add(item.ItemName, item);
            }
            return items;
        }

        /// <summary>
        /// The bounds are expressed in the artboard's own RectTransform space.
        /// </summary>
        public Rect GetChildrenBounds()
        {
            return GetChildrenBoundsIn(RectTransform);
        }


        /// <summary>
        /// Children are destroyed first, then the name index entries, then the transitions.
        /// </summary>
        public virtual void Clear()
        {
            DestroyChildren();
            Names.RemoveAndDestoryAll();
            ClearTransitions();
        }

        public override void Resize(Vector2 newSize)
        {
            base.Resize(newSize);
            OnResize();
            DispatchBoundsChanged();
        }


        public override void OnResize()
        {
            ItemImage?.OnResize();
        }


        /// <summary>
        /// An artboard maps to this one. Other items are looked up by name and returned only when
        /// ItemUtil confirms that both are corresponding items; otherwise the result is null.
        /// </summary>
        public ItemBase GetCorrespondingItem(ItemBase item)
        {
            if (item is Artboard)
                return this;
            var newItem = (ItemBase)Names.GetItem(item.ItemName);
            return ItemUtil.IsCorrespondingItems(item, newItem) ? newItem : null;
        }


        /// <summary>
        /// keepPosition is not forwarded. The local position is captured before reparenting and
        /// restored after, so the item keeps the same local coordinates inside this artboard.
        /// </summary>
        public override void AddChildAt(ItemBase item, int index, bool keepPosition = false)
        {
            var itemPos = item.LocalPosition;
            base.AddChildAt(item, index);
            item.LocalPosition = itemPos;
        }

        /// <summary>
        /// Registers every item the enumerator yields for the added subtree, notifies the container
        /// if it is an IArtboardItemContainer, then raises BoundsChangedEvent.
        /// </summary>
        protected override void OnAddOffspring(ItemBase item)
        {
            foreach (ItemBase offspring in item)
            {
                ProcessAddedOffspring(offspring);
            }

            GetComponent<IArtboardItemContainer>()?.OnAddOffspring(item);
            DispatchBoundsChanged();
        }

        /// <summary>
        /// Virtual hook so subclasses can change how added items are indexed.
        /// </summary>
        protected virtual void ProcessAddedOffspring(ItemBase offspring)
        {
            Names.AddItem(offspring);
        }

        /// <summary>
        /// Mirrors OnAddOffspring, dropping each enumerated item from the index before notifying
        /// the container and raising bounds changed.
        /// </summary>
        protected override void OnRemoveOffspring(ItemBase item)
        {
            foreach (ItemBase offspring in item)
            {
                ProcessRemovedOffspring(offspring);
            }

            GetComponent<IArtboardItemContainer>()?.OnRemoveOffspring(item);
            DispatchBoundsChanged();
        }

        /// <summary>
        /// Unregistering is skipped when no workspace is passed.
        /// </summary>
        public override void Remove(WorkspaceBase workspace)
        {
            base.Remove(workspace);
            workspace?.UnregisterArtboard(this);
        }

        /// <summary>
        /// Lets items inside the artboard report their property changes through this artboard's
        /// event.
        /// </summary>
        public void DispatchPropertyChange(ItemBase item, ItemPropertyData data)
        {
            ItemPropertyChangeEvent.Dispatch(item, data);
        }

        protected virtual void ProcessRemovedOffspring(ItemBase offspring)
        {
            Names.RemoveItem(offspring);
        }


        /// <summary>
        /// Width and Height are both reported, even if only one changed.
        /// </summary>
        public override void DispatchDimensionChange()
        {
            DispatchPropertyChange(ItemProperty.Width);
            DispatchPropertyChange(ItemProperty.Height);
        }

        protected override ISerializedItemData DoSerialize(ISerializationConfig config = null)
        {
            return new ArtboardData(this, config);
        }
        
        /// <summary>
        /// Does nothing unless the container implements IArtboardItemContainer.
        /// </summary>
        protected virtual void RefreshMask()
        {
            (Container as IArtboardItemContainer)?.RefreshMask();
        }
        
        /// <summary>
        /// No-op here; subclasses supply animated values.
        /// </summary>
        public virtual void SetAnimationValue(ItemBase item, string propertyName, object value)
        {
        }

        public virtual object GetAnimationValue(ItemBase item, string propertyName)
        {
            return null;
        }


        public void DispatchBoundsChanged()
        {
            BoundsChangedEvent.Dispatch(this);
        }

        /// <summary>
        /// Reparents with worldPositionStays false, so local values are kept under the symbol's
        /// object, then hides the transitions.
        /// </summary>
        public void HideWithTransitions()
        {
            if (ParentSymbol.GameObject != null)
            {
                RectTransform.SetParent(ParentSymbol.GameObject.transform, false);
                Transitions.HideTransitions();
            }
        }

        public virtual void OnItemAction(ActionId actionId)
        {
        }

        /// <summary>
        /// Base destruction runs first, then the preview and the transitions are released.
        /// </summary>
        protected override void DoDestroy()
        {
            base.DoDestroy();
            DestroyPreview();
            Transitions.Destroy();
        }

        private void DestroyPreview()
        {
            // The texture is destroyed along with the sprite because the preview sprite's texture
            // is owned by the artboard too.
            if (_previewSprite != null)
            {
                Destroy(_previewSprite.texture);
                Destroy(_previewSprite);
            }
        }
    }
}
