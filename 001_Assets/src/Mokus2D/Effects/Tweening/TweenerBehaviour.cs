using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Extensions;

namespace Mokus2D.Effects.Tweening
{
    // A behaviour with a Tweener that it updates every frame; the tweens act on TweenerTarget by default.
    public class TweenerBehaviour : BehaviourBase
    {
        public Tweener Tweener { get; private set; }

        protected virtual object TweenerTarget
        {
            get { return this; }
        }

        protected override void Awake()
        {
            base.Awake();
            Tweener = new Tweener(TweenerTarget);
        }

        protected virtual void Update()
        {
            Tweener.UpdateWithDeltaTime();
        }
    }
}
