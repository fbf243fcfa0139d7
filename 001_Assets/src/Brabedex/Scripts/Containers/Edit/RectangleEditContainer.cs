/*
 * Edit container for rectangle items that adds snapping, drag bounds computed from the rectangle,
 * and media usage bookkeeping. While the rectangle is on an artboard it is registered as a user of
 * its media resource. Adding, removing and swapping media through OnChangeMedia keep that usage
 * list in step. A stroke width change is forwarded to an enclosing rectangle mask when one exists.
 */
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.Snapping;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Brabedex.Scripts.Containers.Edit
{
	public class RectangleEditContainer : ItemEditContainer, IScrollContainer, ISnapContainer, IRectangleContainer
    {
        public Rect? ScrollBounds
        {
            // There are no scroll bounds, and setting either property throws, so both are
            // read-only in practice.
            get => null;
            set => throw new System.Exception("Should not be called");
        }

        public Rect DragBounds
        {
            // Recomputed from the item on every read, with Item cast to Rectangle.
            get => ItemRuntimeDragAndDropper.CalculateRectangleDragBounds((Rectangle) Item).ToRect();
            set => throw new System.Exception("Should not be called");
        }

        public SnapGrid SnapGrid { get; private set; }

        ItemBase ISnapContainer.Item => Item;
        protected override void Awake()
        {
            base.Awake();
        }
        public override void AddToArtboard()
        {
            base.AddToArtboard();
            Item.Media?.Resource.AddUsage(Item);
        }
        public override void RemoveFromArtboard()
        {
            base.RemoveFromArtboard();
            Item.Media?.Resource.RemoveUsage(Item);
        }
        protected override void DoInitialize()
        {
            base.DoInitialize();
            // Built in DoInitialize, which runs from Awake, so the grid exists once the component
            // has woken.
            SnapGrid = new SnapGrid(Item, this);
            SnapGrid.Initialize();
            Item.PropertyChangeEvent += OnItemPropertyChange;
        }

        private void OnItemPropertyChange(ItemBase arg1, ItemPropertyData property)
        {
            // The property name is compared as a string against the enum member's name.
            if (property.Name == ItemProperty.StrokeWidth.ToString())
            {
                // Looked up through the parents on each change; if there is no mask, nothing
                // happens.
                GetComponentInParent<Rectangle.RectangleMask>()?.OnChildStrokeChange();
            }
        }

        public void OnChangeMedia(ItemMedia oldMedia, ItemMedia newMedia)
        {
            if (oldMedia != null)
            {
                oldMedia.Resource.RemoveUsage(Item);
            }
            if (newMedia != null)
            {
                newMedia.Resource.AddUsage(Item);
            }
        }
    }
}
