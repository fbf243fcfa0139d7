/*
 * Reports a workspace drag when the dedicated drag button is held, or when the drag key is held
 * together with the left mouse button.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Utils
{
    public static class ControlsUtil
    {
        public static bool IsDraggingWorkspace
        {
            get
            {
                return ControlsConstants.WorkspaceDragButton.IsPressed() || 
                       ControlsConstants.WorkspaceDragKey.IsPressed() && MouseButton.Left.IsPressed();
            }
        }
    }
}
