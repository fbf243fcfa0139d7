/*
 * RectTransform behaviour whose dimension-change override only passes through to the base
 * implementation.
 */
using Assets.Telriren.UnityUtils.UI;

namespace Brabedex.Scripts.Debugging
{
    public class DebugRectTransform : RectTransformBehaviour
    {
        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
        }
    }
}
