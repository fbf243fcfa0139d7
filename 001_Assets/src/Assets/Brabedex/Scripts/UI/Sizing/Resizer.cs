/*
 * A TransformationRect whose handles are the named children of its own object: the four sides
 * and the four corners.
 */
using Assets.Brabedex.Scripts.Transformations;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Sizing
{
    public class Resizer : TransformationRect
    {
        public void Initialize(RectTransformBehaviour target)
        {
            Initialize(target.RectTransform, gameObject);
        }

        protected override void CreateTransformationPoints()
        {
            AddTransformationPointFromChild("Left", Direction.Left);
            AddTransformationPointFromChild("Right", Direction.Right);
            AddTransformationPointFromChild("Bottom", Direction.Down);
            AddTransformationPointFromChild("Top", Direction.Up);
            AddTransformationPointFromChild("LeftBottom", new Vector2(-1, -1));
            AddTransformationPointFromChild("RightBottom", new Vector2(1, -1));
            AddTransformationPointFromChild("LeftTop", new Vector2(-1, 1));
            AddTransformationPointFromChild("RightTop", new Vector2(1, 1));
        }
    }
}
