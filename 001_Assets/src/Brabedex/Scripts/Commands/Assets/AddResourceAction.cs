/*
 * Undoable command that registers a media resource with the workspace's media manager and places
 * its file; Undo unregisters it and moves the file to the deleted folder.
 */
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.UI;

namespace Brabedex.Scripts.Commands.Assets
{
    public class AddResourceAction : ResourceAction
    {
        /// <summary>
        /// Set by the first Undo and never cleared, so every redo after it restores the file rather
        /// than copying the original again.
        /// </summary>
        private bool _wasUndone;

        public AddResourceAction(Workspace workspace, string fileName, string displayName=null) : base(workspace, ResourceFactory.NewResource(workspace.MediaManager, fileName, displayName))
        {

        }

        public AddResourceAction(Workspace workspace, MediaResource resource) : base(workspace, resource)
        {
            
        }

        public override void Execute()
        {
            Workspace.MediaManager.AddResource(Resource);

            if (!_wasUndone)
                Resource.CopyOriginalFile();
            else
                Resource.RestoreFromDeletedFolder();
        }

        public override void Undo()
        {
            Workspace.MediaManager.RemoveResource(Resource);
            Resource.MoveToDeletedFolder();

            _wasUndone = true;
        }
    }
}
