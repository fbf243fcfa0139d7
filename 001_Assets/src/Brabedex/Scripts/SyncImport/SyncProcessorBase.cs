/*
 * Base for one undoable step of a sync command: it holds that command, derived steps implement
 * Execute and Undo, and AfterExecute is an optional hook that does nothing here.
 */
using Assets.Brabedex.Scripts.UI;
using Mokus2D.Util.Resources;

namespace Brabedex.Scripts.SyncImport {
  public abstract class SyncProcessorBase : DisposableBase {

    protected readonly SyncCommandBase Command;

    public abstract void Execute(Workspace workspace);
    public abstract void Undo(Workspace workspace);

    protected SyncProcessorBase(SyncCommandBase command) {
      Command = command;
    }

    public virtual void AfterExecute(Workspace workspace, bool wasUndone) {
    }

  }

}
