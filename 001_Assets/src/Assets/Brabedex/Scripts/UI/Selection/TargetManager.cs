/*
 * While enabled, follows the artboard under the mouse pointer (found through its ArtboardTarget)
 * as the target of a drag, a paste or a new action. Over no other artboard, the target is the
 * default one given to Enable; the ignored artboard is never a target.
 */
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UI;

namespace Assets.Brabedex.Scripts.UI.Selection
{
    public class TargetManager : BehaviourBase
    {
        private Artboard _defaultArtboard;
        private Artboard _ignoredArtboard;
        private bool _isEnabled;

        public Artboard TargetArtboard { get; private set; }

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

        private void RefreshTarget()
        {
            var target = UIUtil.RaycastFirst<ArtboardTarget>();
            var artboard = target != null ? target.Artboard : null;
            TargetArtboard = artboard != null && artboard != _ignoredArtboard ? artboard : _defaultArtboard;
        }
    }
}
