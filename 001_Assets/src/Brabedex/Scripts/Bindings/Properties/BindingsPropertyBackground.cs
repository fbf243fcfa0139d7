/*
 * Places a property background inside the nearest parent scroll view. The scroll view's transform
 * becomes the container and this object's x is aligned with it.
 */
using Brabedex.Scripts.UI.Animations.AnimationsList;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine.UI;

namespace Brabedex.Scripts.Bindings.Properties
{
    public class BindingsPropertyBackground : PropertyBackground
    {
        private ScrollRect _scrollRect;

        protected override void Awake()
        {
            _scrollRect = GetComponentInParent<ScrollRect>();
            Container = _scrollRect.transform;
            transform.SetPosition(x: _scrollRect.transform.position.x);

            // Runs last, so the base Awake runs with Container already set.
            base.Awake();
        }
    }
}
