/*
 * Shows an icon sprite chosen by item type in a hierarchy row and routes pointer events by click
 * count. Setting ItemType picks the symbol or text sprite, resizes the image to it and sets the
 * layout's minimum width so the row reserves space only while a sprite is shown. Single presses
 * and clicks are passed to ExecuteParent, while a double click on a symbol item asks the enclosing
 * HierarchyViewComponent to edit the item symbol.
 */
using Assets.Telriren.UnityTools;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Hierarchy
{
    public class HierarchyIcon : BehaviourBase, IPointerDownHandler, IPointerClickHandler
    {
        private const int ClickCount = 2;
        [SerializeField]
        private Sprite _symbol;
        [SerializeField]
        private Sprite _text;

        /// <summary>
        /// Nullable so OnPointerClick can handle an icon whose type was never set; comparing null
        /// with ItemType.Symbol is false, so no editing starts.
        /// </summary>
        private ItemType? _itemType;

        private LayoutElement _layout;
        private HierarchyViewComponent _parent;

        public Image Image { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            EnsureInitialized();
        }

        public void EnsureInitialized()
        {
            // Image doubles as the initialized flag, so the ItemType setter can call this too
            // without looking the components up a second time.
            if (Image == null)
            {
                Image = GetComponent<Image>();
                _layout = GetComponent<LayoutElement>();
                _parent = GetComponentInParent<HierarchyViewComponent>();
            }
        }

        public ItemType ItemType
        {
            set
            {
                EnsureInitialized();
                _itemType = value;
                var sprite = GetIcon(_itemType.Value);
                if (Image.sprite != sprite)
                {
                    Image.sprite = sprite;
                    Image.SetNativeSize();
                }

                // Types other than Symbol and Text get no sprite, so the minimum width drops to 0
                // and the icon takes no room in the layout.
                _layout.minWidth = sprite == null ? 0 : Image.preferredWidth;
            }
        }

        private Sprite GetIcon(ItemType type)
        {
            if (type == ItemType.Symbol)
            {
                return _symbol;
            }

            if (type == ItemType.Text)
            {
                return _text;
            }

            return null;
        }
        
        public void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.clickCount < ClickCount)
            {
                this.ExecuteParent<IPointerDownHandler>(eventData, ExecuteEvents.pointerDownHandler);
            }
        }
        
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.clickCount < ClickCount)
            {
                this.ExecuteParent<IPointerClickHandler>(eventData, ExecuteEvents.pointerClickHandler);
            }

            // Counts are checked separately: a count of 1 is forwarded, 2 on a symbol item opens
            // editing, and 3 or more does neither.
            if (eventData.clickCount == ClickCount && _itemType == ItemType.Symbol)
            {
                _parent.EditItemSymbol();
            }
        }
    }
}
