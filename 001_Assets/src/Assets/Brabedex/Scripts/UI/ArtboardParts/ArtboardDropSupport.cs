/*
 * Lets an artboard accept dropped symbol items. A drop converts the item's world position into the
 * artboard's local space, rounds it, resets the item's scale to one, and places the item by
 * running a DropItemCommand through the workspace. A symbol whose data is a parent of the symbol
 * currently being edited is refused: a dialog is shown and the item is destroyed.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.Commands;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Containers;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using Item = Assets.Brabedex.Scripts.WorkspaceItems.Item;

namespace Assets.Brabedex.Scripts.UI.ArtboardParts
{
    public class ArtboardDropSupport : RectTransformBehaviour, IDropSupport<SymbolItem>
    {
        private ArtboardEditContainer _artboard;

        protected override void Awake()
        {
            base.Awake();
            _artboard = GetComponent<ArtboardEditContainer>();
        }

        /// <summary>
        /// Every symbol item is accepted here; the check against nesting a symbol inside itself
        /// happens later in Drop.
        /// </summary>
        public bool CanReceiveDrop(SymbolItem data, PointerEventData eventData)
        {
            return true;
        }

        public void Drop(SymbolItem data, PointerEventData eventData)
        {
            Drop(data);
        }

        /// <summary>
        /// Takes any Item, so the pointer overload and other callers share one path, but only
        /// SymbolItem instances go through the parent check.
        /// </summary>
        public void Drop(Item item)
        {
            if (item is SymbolItem && IsParentOfCurrent((SymbolItem)item))
            {
                _artboard.Workspace.Dialogs.ShowCantPlaceSymbolInItself();
                item.Destroy();
                return;
            }

            // The position is made local to the artboard and then rounded before the command is
            // built, so the command receives the rounded local point.
            Vector2 position = _artboard.transform.InverseTransformPoint(item.WorldPosition);
            position = position.Round();
            item.LocalScale = Vector2.one;

            var command = new DropItemCommand(_artboard.Artboard, position, item);
            _artboard.Workspace.ExecuteCommand(command, false);
        }

        private bool IsParentOfCurrent(SymbolItem data)
        {
            return _artboard.Workspace.Symbols.Relations.IsParentOf(data.SymbolData, _artboard.Workspace.Current.Data);
        }

        public void DropCanceled(SymbolItem data, PointerEventData eventData)
        {
        }
    }
}
