/*
 * Scales an icon uniformly, in x and y, to the workspace's current transition icon scale;
 * Initialize must run before RefreshScale.
 */
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;


namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    public class TransitionIcon: MonoBehaviour
    {
        private Workspace _workspace;
        public void Initialize(Workspace workspace)
        {
            _workspace = workspace;
        }
        
        public void RefreshScale()
        {
            var scale = TransitionViewUtils.GetIconsScale(_workspace);
            // The same scale value is used for x and y, so the icon keeps its proportions.
            transform.SetLocalScale(scale, scale);
        }
    }
}
