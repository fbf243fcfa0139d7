/*
 * Removes the empty artboard of a new document when the first sync brings its own artboards, and
 * puts it back on undo.
 */
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.SyncImport;

namespace Brabedex.Scripts.SketchImport.ItemProcessors
{
    public class SyncRemoveArtboard : SyncProcessorBase
    {
        private readonly Artboard _artboard;

        public SyncRemoveArtboard(SyncCommandBase command, Artboard artboard) : base(command)
        {
            _artboard = artboard;
        }

        public override void Execute(Workspace workspace)
        {
            _artboard.RemoveFromParent();
        }

        public override void Undo(Workspace workspace)
        {
            workspace.Current.Root.AddChild(_artboard, false);
        }
    }
}
