/*
 * Sync step that deletes one workspace item and puts it back on undo. The RemoveItemData is built
 * from the item in the constructor, so whatever it records reflects the item before Execute runs.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.SyncImport;
using Brabedex.Scripts.SyncImport.Processors;

namespace Brabedex.Scripts.SketchImport.ItemProcessors {

  public class RemoveSyncItemProcessor : SyncItemProcessorBase {

    readonly RemoveItemData _data;

    public override ItemBase Item { get; }

    public RemoveSyncItemProcessor(SyncCommandBase command, ItemBase item) : base(command) {
      Item = item;
      _data = new RemoveItemData(item);
    }

    public override void Execute(Workspace workspace) {
      _data.Execute(workspace);
    }

    public override void Undo(Workspace workspace) {
      _data.RestoreItem(workspace);
    }

  }

}
