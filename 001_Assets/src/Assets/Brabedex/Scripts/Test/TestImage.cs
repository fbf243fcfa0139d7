/*
 * Image subclass that passes color straight to the base and overrides OnDestroy with an empty
 * body, so the base Image teardown does not run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Test
{
    public class TestImage : Image
    {
        public override Color color
        {
            get { return base.color; }
            set { base.color = value; }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
        }
    }
}
