/*
 * Replaces a resource's file with a fresh copy of its original while keeping both files, so the
 * step can be undone and redone. Two unique names reserved at construction act as slots in the
 * deleted folder: one holds the replaced file, the other holds the copy that undo removed. Execute
 * parks the current file in the first slot, then copies the original the first time or restores
 * the second slot on redo. Undo swaps the files back, and each path ends with RefreshFile.
 */
using System.IO;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.UI;

namespace Brabedex.Scripts.Commands.Assets
{
	public class UpdateResourceAction : ResourceAction
    {
        private readonly string _removedOriginalFileName;
        private readonly string _removedNewFileName;

        private bool _wasUndone;

		public UpdateResourceAction(global::Assets.Brabedex.Scripts.UI.Workspace workspace, MediaResource resource) : base(workspace, resource)
		{
		    // Both names keep the resource's extension. They are created once, so every execute
		    // and undo of this action reuses the same two slots.
		    var extension = Path.GetExtension(resource.ResourceFileName);
			_removedOriginalFileName = workspace.MediaManager.CreateUniqueName(extension);
            _removedNewFileName = workspace.MediaManager.CreateUniqueName(extension);
		}

		public override void Execute()
		{
		    Resource.MoveToDeletedFolder(_removedOriginalFileName);
            // After an undo the fresh copy already sits in the second slot, so redo restores it
            // instead of copying again.
            if (!_wasUndone)
            {
                CopyOriginalFile();
            }
            else
            {
                Resource.RestoreFromDeletedFolder(_removedNewFileName);
            }
            Resource.RefreshFile();
        }

        protected virtual void CopyOriginalFile()
        {
            Resource.CopyOriginalFile();
        }

        public override void Undo()
		{
            Resource.MoveToDeletedFolder(_removedNewFileName);
            Resource.RestoreFromDeletedFolder(_removedOriginalFileName);
            Resource.RefreshFile();

            _wasUndone = true;
        }
	}
}
