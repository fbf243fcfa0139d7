/*
 * Resource update that copies the original file from a given path on its first execute, instead of
 * using the parameterless copy. Undo and redo are inherited.
 */
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.UI;

namespace Brabedex.Scripts.Commands.Assets
{
    public class SketchUpdateResourceAction : UpdateResourceAction
    {
        private readonly string _newOriginalPath;

        public SketchUpdateResourceAction(global::Assets.Brabedex.Scripts.UI.Workspace workspace, MediaResource resource, string newOriginalPath) : base(workspace, resource)
        {
            _newOriginalPath = newOriginalPath;
        }
        protected override void CopyOriginalFile()
        {
            Resource.CopyOriginalFile(_newOriginalPath);
        }
    }
}
