/*
 * Holds one serialized item with its insert position, and creates, re-inserts, removes and
 * destroys the live item it yields. The first Execute deserializes a new item through Paste. A
 * later Execute, after Undo, re-adds the same PastedItem and restores its serialized properties
 * instead. RestoreItemsDependent is a separate step called after Execute and does work only on the
 * first run. Dispose destroys the pasted item.
 */
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;
using Mokus2D.Util.Resources;

namespace Assets.Brabedex.Scripts.CopyPaste.Commands
{
    public class PasteItemData : DisposableBase
    {
        public readonly ISerializedItemData Item;

        private readonly InsertPosition _insertPosition;
        private readonly DeserializationConfig _config;

        public ItemBase PastedItem { get; private set; }

        public PasteItemData(ISerializedItemData item, InsertPosition insertPosition, DeserializationConfig config)
        {
            Item = item;
            _insertPosition = insertPosition;
            _config = config;
            PastedItem = null;
        }

        public ISerializable Execute(Workspace workspace)
        {
            // A null PastedItem marks the first run. Undo leaves PastedItem set, so a redo takes
            // the else branch and reuses the same object.
            if (PastedItem == null)
            {
                PastedItem = (ItemBase)Item.Paste(workspace.Current, _insertPosition.Parent, _insertPosition.InsertIndex, _config);
                if (PastedItem is Artboard artboard)
                {
                    // A newly pasted artboard gets a fresh workspace position. On a redo, the
                    // position it had is kept instead.
                    ArtboardUtil.SetNewArtboardPosition(artboard, workspace);
                }
            }
            else
            {
                // Restore artboard space position since it's being changed during AddChildBefore call.
                var artboard = PastedItem as Artboard;
                // This is null when the item is not an artboard, which skips the restore below.
                var artboardPosition = artboard?.ArtboardPosition;

                _insertPosition.Parent.AddChildBefore(PastedItem, _insertPosition.InsertBefore);
                // The first paste places the item by InsertIndex, while a redo places it before
                // InsertBefore.
                Item.RestoreProperties(PastedItem, _config);

                if (artboardPosition != null)
                {
                    artboard.ArtboardPosition = artboardPosition.Value;
                }
            }

            return PastedItem;
        }

        public void RestoreItemsDependent(Workspace workspace, bool wasUndone)
        {
            // This is skipped on redo: the dependent data and the transition cleanup were already
            // applied to this same PastedItem on the first run.
            if (!wasUndone)
            {
                Item.RestoreItemsDependent(workspace.Current, PastedItem, _config);
                DeleteInvalidTransitions();
            }
        }

        private void DeleteInvalidTransitions()
        {
            // Delete transitions to states that are not exist.
            foreach (ItemBase child in PastedItem)
            {
                child.Actions.GetInvalidTransitions().Remove();
            }
        }

        public void Undo(Workspace workspace)
        {
            // PastedItem is not cleared, so a later Execute re-adds this object; it is destroyed
            // only in Dispose.
            PastedItem.Remove(workspace);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (PastedItem != null)
            {
                PastedItem.Destroy();
            }
        }
    }
}
