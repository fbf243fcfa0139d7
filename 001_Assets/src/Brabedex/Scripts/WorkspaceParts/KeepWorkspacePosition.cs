using Assets.Brabedex.Scripts.UI;
using UnityEngine;
using static Assets.Telriren.UnityUtils.UnityExtensions.RectTransformExtensions;
using static Assets.Telriren.UnityUtils.UnityExtensions.Vector2Extensions;

namespace Brabedex.Scripts.WorkspaceParts
{
    /// <summary>
    /// Remember tranform position and restores it. Use case: remeber artboard container position, instert artboard, undo, and restore artboard container to right position.
    /// </summary>
    public class KeepWorkspacePosition
    {
        private Vector2 _position;

        public KeepWorkspacePosition(Transform transform)
        {
            _position = (Vector2)transform.position;
        }

        public KeepWorkspacePosition()
        {
        }

        public void RestorePosition(Workspace workspace, Transform transform)
        {
            var oldPosition = (Vector2)transform.position;
            if (!oldPosition.FuzzyEquals(_position))
            {
                workspace.ScrollableContainer.MoveBy(_position - oldPosition);
            }
        }
    }
}
