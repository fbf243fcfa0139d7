/*
 * Caches the extent of an artboard's visible items in the artboard's local space and uses it to
 * decide whether the artboard is visible inside a given rect. SetDirty marks the cache stale and
 * also invalidates the workspace's artboard visibility. The cache is rebuilt lazily, either in
 * LateUpdate or at the next visibility check.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Brabedex.Scripts.Containers.Edit
{
    public class ArtboardBounds : RectTransformBehaviour
    {
        private ArtboardEditContainer _container;
        /// <summary>
        /// Starts set so the first refresh builds the bounds.
        /// </summary>
        private readonly Flag _isBoundsDirty = new Flag(true);
        private readonly BoundsRect _bounds = new BoundsRect();

        private Artboard Artboard { get { return _container.Artboard; } }

        protected override void Awake()
        {
            base.Awake();
            _container = GetComponent<ArtboardEditContainer>();
        }

        public void SetDirty()
        {
            _isBoundsDirty.SetOn();
            _container.Workspace.ArtboardsVisibility.SetDirty();
        }

        public void RefreshVisibility(Rect bounds)
        {
            // The workspace's selected artboard is always visible, whatever its bounds.
            if (_container.Workspace.SelectedArtboard == Artboard)
            {
                Artboard.IsVisible = true;
                return;
            }

            TryRefresh();
            // Local bounds are shifted by ArtboardPosition before the overlap test; e.g. local
            // (0,0)-(100,50) at position (200,0) is tested as (200,0)-(300,50).
            var totalBounds = _bounds.ToRect().Move(Artboard.ArtboardPosition);
            Artboard.IsVisible = totalBounds.Overlaps(bounds);
        }

        protected void LateUpdate()
        {
            TryRefresh();
        }

        private void DebugDraw()
        {
            if (_bounds.IsInitialized)
            {
                DrawDebugLine(_bounds.LeftTop, _bounds.RightTop);
                DrawDebugLine(_bounds.RightTop, _bounds.RightBottom);
                DrawDebugLine(_bounds.RightBottom, _bounds.LeftBottom);
                DrawDebugLine(_bounds.LeftBottom, _bounds.LeftTop);
            }
        }

        private void TryRefresh()
        {
            // Rebuilds only when Use reports the flag set.
            if(_isBoundsDirty.Use())
            {
                var totalBounds = new BoundsRect();
                foreach(var item in _container.Artboard.EnumerateNotHidden())
                    totalBounds.AddWorldCorners(item.RectTransform);
                _bounds.Clear();
                // Only the min and max of the world-space box are converted into artboard local
                // space.
                AddToBounds(totalBounds.Min);
                AddToBounds(totalBounds.Max);
            }
        }

        private void DrawDebugLine(Vector2 start, Vector2 end)
        {
            // The cached corners are local, so they are turned back into world space for
            // Debug.DrawLine.
            var worldStart = Artboard.RectTransform.TransformPoint(start);
            var worldEnd = Artboard.RectTransform.TransformPoint(end);
            Debug.DrawLine(worldStart, worldEnd, Color.red);
        }

        private void AddToBounds(Vector2 worldPoint)
        {
            var transformPoint = Artboard.RectTransform.InverseTransformPoint(worldPoint);
            _bounds.Add(transformPoint);
        }
    }

}
