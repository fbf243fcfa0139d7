/*
 * While enabled, follows the artboard under the mouse pointer (found through its ArtboardTarget)
 * as the target of a drag, a paste or a new action. Over no other artboard, the target is the
 * default one given to Enable; the ignored artboard is never a target, and one that lies under it (or
 * under its dragged items) is. The target artboard shows its target frame while it is the target.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UI;
using Brabedex.Scripts.UI.ArtboardParts;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.Selection
{
    public class TargetManager : BehaviourBase
    {
        private Artboard _defaultArtboard;
        private Artboard _ignoredArtboard;
        private bool _isEnabled;

        private Artboard _targetArtboard;

        public Artboard TargetArtboard
        {
            get { return _targetArtboard; }
            private set
            {
                ShowTarget(false);
                _targetArtboard = value;
                ShowTarget(true);
            }
        }

        private void ShowTarget(bool isTarget)
        {
            if (_targetArtboard != null && _targetArtboard.Container() != null)
            {
                _targetArtboard.Container().IsCurrentTarget = isTarget;
            }
        }

        public void Enable(Artboard defaultArtboard, Artboard ignoredArtboard = null)
        {
            _defaultArtboard = defaultArtboard;
            _ignoredArtboard = ignoredArtboard;
            _isEnabled = true;
            RefreshTarget();
        }

        public void Disable()
        {
            _isEnabled = false;
            _defaultArtboard = null;
            _ignoredArtboard = null;
            TargetArtboard = null;
        }

        public void Update()
        {
            if (_isEnabled)
            {
                RefreshTarget();
            }
        }

        // The first artboard under the pointer, beneath what belongs to the ignored one (the dragged items).
        private void RefreshTarget()
        {
            var results = new List<RaycastResult>();
            UIUtil.RaycastMousePointer(results);
            var artboard = results.Select(r => r.gameObject.GetComponentInParent<ArtboardTarget>()?.Artboard)
                .FirstOrDefault(a => a != null && a != _ignoredArtboard);
            TargetArtboard = artboard != null ? artboard : _defaultArtboard;
        }
    }
}
