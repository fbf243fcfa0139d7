/*
 * Recomputes artboard visibility at most once per frame. Scrolling, zooming or SetDirty raise a
 * flag; LateUpdate consumes it, takes the workspace rect's bounds in content coordinates and
 * passes them to each artboard's bounds to refresh its visibility. Several change events in one
 * frame therefore cost a single pass.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.UI;
using  UnityEngine;
using static Assets.Telriren.UnityUtils.UnityExtensions.RectTransformExtensions;
using Brabedex.Scripts.UI.ArtboardParts;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class ArtboardsVisibilityBehaviour : RectTransformBehaviour
    {
        private Workspace _workspace;
        /// <summary>
        /// Starts set, so the first LateUpdate runs a pass.
        /// </summary>
        private readonly Flag _isDirty = new Flag(true);

        protected override void Awake()
        {
            base.Awake();
            _workspace = GetComponent<Workspace>();
            _workspace.ScrollableContainer.ContentPositionChangeEvent += _ => _isDirty.SetOn();
            _workspace.ScrollableContainer.ContentZoomChangeEvent += _ => _isDirty.SetOn();
        }
     
        public void SetDirty()
        {
            _isDirty.SetOn();
        }

        protected  void LateUpdate()
        {
            // The flag is consumed even when there is no current symbol or root to update.
            if (_isDirty.Use())
            {
                var bounds = GetBounds();
                if (_workspace.Current != null && _workspace.Current.Root != null)
                    UpdateArtboards(bounds);
            }
        }

        private void UpdateArtboards(Rect bounds)
        {
            foreach (var artboard in _workspace.Current.Root.Artboards)
            {
                if (artboard != null)
                    artboard.Container()?.Bounds?.RefreshVisibility(bounds);
            }
        }

        private Rect GetBounds()
        {
            // The workspace rect is expressed in the scroll content's coordinates, so it changes
            // whenever the content moves or zooms.
            return ((RectTransform)_workspace.transform).GetBoundsIn(_workspace.ScrollableContainer.Content);
        }
    }
}
