/*
 * Each LateUpdate stretches the rect to the full screen width after the base position update.
 * SetPosition applies only the x component, so y and z stay fixed.
 */
using UnityEngine;

using Externals.Mokus.UnityUtils.Transformations;

using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;


namespace Brabedex.Scripts.UI.Animations.AnimationsList
{
    public class PropertyBackground : StaticPosition
    {
        public override void LateUpdate()
        {
            base.LateUpdate();
            ((RectTransform)transform).SetWidth(Screen.width, CoordinateSystem.IgnoreAnchorsAndPivot, false);
        }

        protected override void SetPosition(Vector3 position)
        {
            transform.SetPosition(x: position.x);
        }
    }
}
