/*
 * The base of the align and distribute panels: repositions the selected items together, each in
 * its artboard's coordinates, as one undoable command, and enables its buttons (the children whose
 * names start with ButtonNamePrefix) when the selection, grouped by artboard, allows it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.DragAndDrop;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Positioning
{
    public abstract class RepositionObjectsView : RectTransformBehaviour
    {
        /// <summary>
        /// Found once in Awake; buttons added later are neither enabled nor disabled.
        /// </summary>
        private List<CanvasGroup> _buttons;

        protected Workspace Workspace { get; private set; }

        protected abstract string ButtonNamePrefix { get; }

        /// <summary>
        /// Subclasses decide from the selection grouped by parent artboard; the groups and the item
        /// list come from the same snapshot.
        /// </summary>
        protected abstract bool IsButtonsEnabled(List<IGrouping<Artboard, ISelectable>> groups, List<ISelectable> items);

        /// <summary>
        /// Subclasses append the new positions to result instead of moving items, so the whole
        /// change runs as one command.
        /// </summary>
        protected abstract void RepositionGroup(List<ItemBase> items, List<ItemPositionHolder> result);

        protected override void Awake()
        {
            base.Awake();
            Workspace = transform.root.GetComponentInChildren<Workspace>();
            // ButtonNamePrefix must already be answerable during Awake; inactive buttons count
            // too.
            _buttons = GetComponentsInChildren<CanvasGroup>(true)
                .Where(g => g.gameObject.name.StartsWith(ButtonNamePrefix)).ToList();
        }

        protected override void Start()
        {
            base.Start();
            // Buttons follow every selection change and are set once now for the current
            // selection.
            Workspace.Selection.SelectionChangeEvent += RefreshButtons;
            RefreshButtons();
        }

        protected void Reposition()
        {
            var result = new List<ItemPositionHolder>();
            RepositionGroup(Workspace.Selection.SelectedItems.Select(s => s.Item).ToList(), result);
            // An empty result runs no command.
            if (result.Count > 0)
            {
                Workspace.ExecuteCommand(new ChangeItemsPropertiesCommand(Workspace, result.ToArray()));
            }
        }

        protected BoundsRect GetItemsBoundsInArtboard(List<ItemBase> items)
        {
            var bounds = new BoundsRect();
            foreach (var item in items)
            {
                // Bounds grow to cover every item's corners in its own parent artboard's space; an
                // empty list leaves them as constructed.
                bounds.AddTransformedCorners(item.RectTransform, item.ParentArtboard.RectTransform);
            }
            return bounds;
        }

        private void RefreshButtons()
        {
            var items = Workspace.Selection.SelectedItems.ToList();
            bool isEnabled = IsButtonsEnabled(GetGroups(items), items);
            foreach (var button in _buttons)
            {
                button.interactable = isEnabled;
                // Disabled buttons also stop catching raycasts, so they ignore clicks; their alpha
                // is then refreshed for the new state.
                button.blocksRaycasts = isEnabled;
                button.RefreshEnabledAlpha();
            }
        }

        private static List<IGrouping<Artboard, ISelectable>> GetGroups(List<ISelectable> items)
        {
            // Items with the same parent artboard land in one group, and groups keep the order in
            // which their artboards first appear.
            return items.GroupBy(s => s.Item.ParentArtboard).ToList();
        }
    }
}
