/*
 * Base for sync steps tied to one imported layer node. It keeps the node and the processor of the
 * parent layer, and inserts the item under that parent's item. In AfterExecute it mirrors the
 * node's visibility onto the item and then notifies the command, passing on whether the step was
 * undone.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.SyncImport;
using Brabedex.Scripts.SyncImport.Data;
using Brabedex.Scripts.SyncImport.Processors;

namespace Brabedex.Scripts.SketchImport.ItemProcessors {
  public abstract class SyncLayerProcessor : SyncItemProcessorBase {

    protected readonly SyncItemProcessorBase Parent;
    public readonly ISyncNode Layer;

    protected SyncLayerProcessor(SyncCommandBase command, SyncItemProcessorBase parent, ISyncNode layer) : base(command) {
      Parent = parent;
      Layer = layer;
    }

    protected Workspace Workspace {
      get { return Command.Workspace; }
    }

    protected ISyncNode ParentLayer {
      // Null when Parent is null; otherwise Parent must be a SyncLayerProcessor, or the cast
      // throws.
      get { return ((SyncLayerProcessor) Parent)?.Layer; }
    }

    public override void AfterExecute(Workspace workspace, bool wasUndone) {
      base.AfterExecute(workspace, wasUndone);
      Item.IsHidden = !Layer.IsVisible;
      Command.AfterExecute(Item, Layer, wasUndone);
    }

    /// <summary>
    /// Artboards ignore the parent processor and go under the current root instead.
    /// </summary>
    protected void AddToParent() {
      if (Item.ItemType == ItemType.Artboard) {
        Workspace.Current.Root.AddChild(Item, false);
      } else {
        Parent.Item.AddChild(Item, false);
      }
    }

  }

}
