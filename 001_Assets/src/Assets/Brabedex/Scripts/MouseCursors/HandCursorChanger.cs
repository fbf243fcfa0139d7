/*
 * Shows the hand cursor while the workspace drag button or drag key is held and clears the shared
 * cursor when both are released. The setter only writes Cursors.Current when the state changes, so
 * polling each frame does not keep overriding cursors set by other items.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityTools.Behaviour;

namespace Assets.Brabedex.Scripts.MouseCursors
{
    public class HandCursorChanger : BehaviourBase
    {
        private bool _isHandCursor;

        public bool IsHandCursor
        {
            get { return _isHandCursor; }
            set
            {
                if (_isHandCursor != value)
                {
                    _isHandCursor = value;
                    Cursors.Current = (value ? Cursors.Hand : null);
                }
            }
        }

        private void Update()
        {
            IsHandCursor = ControlsConstants.WorkspaceDragButton.IsPressed()
                || ControlsConstants.WorkspaceDragKey.IsPressed();
        }
    }
}
