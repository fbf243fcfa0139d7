/*
 * The focus view of an item in an artboard: it also carries the item's drag and drop. A press on it
 * goes on to the workspace, which selects the focused item, as a press on an artboard's name does;
 * a click goes on to the item's container (a double click enters a symbol or edits a text).
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Focus
{
    [ResourcesPath("Prefabs/UI/ItemFocusView")]
    public class ItemFocusView : FocusView, IPointerDownHandler, IPointerClickHandler
    {
        public static ItemFocusView Instantiate(Workspace workspace, ItemEditContainer container)
        {
            return ResourcesSingleton<ItemFocusView>.Instantiate(workspace.FocusViews).Initialize(workspace, container);
        }

        public ItemEditContainer ItemContainer { get; private set; }
        public ItemDragAndDropper DragAndDropper { get; private set; }

        private ItemFocusView Initialize(Workspace workspace, ItemEditContainer container)
        {
            ItemContainer = container;
            DragAndDropper = GetComponent<ItemDragAndDropper>();
            base.Initialize(workspace, container.Item);
            return this;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            this.ExecuteParentHierarchy(eventData, ExecuteEvents.pointerDownHandler);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ExecuteEvents.Execute(ItemContainer.gameObject, eventData, ExecuteEvents.pointerClickHandler);
        }
    }
}
