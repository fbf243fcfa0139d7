/*
 * A Resizer that keeps the size and the position of its object in whole units.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Sizing
{
    public class RoundValuesResizer : Resizer
    {
        protected override void SetSizeAndPosition(Vector2 size, Vector3 localPosition)
        {
            base.SetSizeAndPosition(
                new Vector2(Mathf.Round(size.x), Mathf.Round(size.y)),
                new Vector3(Mathf.Round(localPosition.x), Mathf.Round(localPosition.y), localPosition.z));
        }
    }
}
