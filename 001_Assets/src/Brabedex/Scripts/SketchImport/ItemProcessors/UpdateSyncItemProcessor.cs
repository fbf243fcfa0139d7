/*
 * Re-syncs an existing workspace item from an imported layer. Execute detaches the item, renames
 * and unhides it, and re-adds it under its parent. It then refreshes the item's media and applies
 * the layer's properties and mask. The constructor records name, visibility, color, transform and
 * position before any change, and the first Execute snapshots all properties; Undo restores these.
 * Rectangles also carry an UpdateSyncResource that swaps their media file.
 */
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Util;
using JetBrains.Annotations;
using Brabedex.Scripts.DragAndDrop;
using Brabedex.Scripts.SyncImport;
using Brabedex.Scripts.SyncImport.Data;
using Brabedex.Scripts.SyncImport.Processors;

namespace Brabedex.Scripts.SketchImport.ItemProcessors {
  public class UpdateSyncItemProcessor : SyncLayerProcessor {

    readonly ItemPropertiesHolderBase _oldTransform;
    readonly SyncItemInsertPosition _oldPosition;
    readonly string _oldName;
    readonly bool _wasHidden;
    readonly UnityEngine.Color _oldColor;

    UpdateSyncResource _updateResource;
    ItemBase _oldItem;
    ItemState _oldState;

    public override ItemBase Item { get; }

    readonly Flag _shouldCopyFile = new Flag(true);

    public UpdateSyncItemProcessor(
        SyncCommandBase command,
        SyncItemProcessorBase parent, ISyncNode layer,
        ItemBase item) : base(command, parent, layer) {
      Item = item;
      _oldName = item.ItemName;
      _wasHidden = item.IsHidden;
      _oldColor = item.Color;
      // Artboards get an ArtboardTransform and no insert position, so Undo neither detaches nor
      // reinserts them.
      if (item is Artboard artboard) {
        _oldTransform = new ArtboardTransform(artboard);
      } else {
        _oldTransform = new ItemTransform((Item) item);
        _oldPosition = new SyncItemInsertPosition(item);
      }
    }

    public override void Execute(Workspace workspace) {
      // Only the first Execute takes the snapshot; a redo after Undo keeps the original one.
      if (_oldState == null) {
        _oldState = new ItemState(Item);
      }
      if (Layer.HasGraphics) {
        // The media refresh runs only when the Use call on _shouldCopyFile allows it; the flag
        // starts out set.
        if (_shouldCopyFile.Use()) {
          var resourceId = Command.GetResourceFileName(Layer.Id);
          var mediaResource = workspace.MediaManager.GetResourceById(resourceId);
          mediaResource.RefreshFile();
        }
      }

      if (Item.ItemType == ItemType.Artboard) {
        Item.Color = Layer.Color ?? Item.ParentSymbol.NewArtboardColor;
      }

      Item.TryRemoveFromParent();
      Item.ItemName = Layer.Name;
      // Visibility is set again from the layer in AfterExecute.
      Item.IsHidden = false;
      AddToParent();

      if (Item is Rectangle rectangle) {
        // Created once and reused, so its first-run capture of the resource and the old display
        // name survives a redo.
        if (_updateResource == null) {
          _updateResource = new UpdateSyncResource(Command, workspace, Layer);
        }
        _updateResource.Execute(rectangle);
      }
      Command.ApplyItemProperties(Item, Layer, ParentLayer);

      Command.TryProcessMask(Parent, Item, Layer, ParentLayer);
    }

    public override void Undo(Workspace workspace) {
      _oldTransform.Undo(workspace);
      // Non-artboards are detached first, because Execute left them under the new parent; the
      // stored position is reapplied further down.
      if (_oldPosition != null) {
        Item.TryRemoveFromParent();
      }
      Item.ItemName = _oldName;
      Item.IsHidden = _wasHidden;
      Item.Color = _oldColor;
      _oldState?.Restore();
      _oldPosition?.Apply();
      _updateResource?.Undo(Item as Rectangle);
    }

  }

}
