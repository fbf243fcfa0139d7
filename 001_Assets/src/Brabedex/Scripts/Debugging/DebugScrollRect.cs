/*
 * ScrollRect subclass overriding SetNormalizedPosition with a plain pass-through to the base.
 */
using UnityEngine.UI;

namespace Brabedex.Scripts.Debugging
{
    public class DebugScrollRect : ScrollRect
    {
        protected override void SetNormalizedPosition(float value, int axis)
        {
            base.SetNormalizedPosition(value, axis);
        }
    }
}
