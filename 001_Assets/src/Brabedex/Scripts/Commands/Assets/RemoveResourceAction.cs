/*
 * Undoable command that unregisters a media resource and moves its file to the deleted folder;
 * Undo reverses both steps, re-registering the resource and restoring the file.
 */
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.UI;

namespace Brabedex.Scripts.Commands.Assets
{
    public class RemoveResourceAction : ResourceAction
    {
        public RemoveResourceAction(Workspace workspace, MediaResource resource) : base(workspace, resource)
        {
            
        }

        public override void Execute()
        {
            Workspace.MediaManager.RemoveResource(Resource);
            Resource.MoveToDeletedFolder();
        }

        public override void Undo()
        {
            Workspace.MediaManager.AddResource(Resource);
            Resource.RestoreFromDeletedFolder();
        }
    }
}
