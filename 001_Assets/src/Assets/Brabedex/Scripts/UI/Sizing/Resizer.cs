/*
 * A TransformationRect whose handles are the named children of its own object: the four sides
 * and the four corners. An item's children stay where they are while it is resized: the offset
 * of its children's container is kept as the item's ChildrenOffset, which the item's container
 * takes over when the transformation ends.
 */
using Assets.Brabedex.Scripts.Transformations;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Sizing
{
    public class Resizer : TransformationRect
    {
        private ItemBase _item;

        public void Initialize(RectTransformBehaviour target)
        {
            _item = (target as ItemEditContainer)?.Item;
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

        protected override void SetSizeAndPosition(Vector2 size, Vector3 localPosition)
        {
            RectTransform children = _item != null ? _item.ChildrenContainer : null;
            Vector3 childrenPosition = children != null ? children.position : Vector3.zero;
            base.SetSizeAndPosition(size, localPosition);
            if (children != null)
            {
                children.position = childrenPosition;
                _item.CalculateChildrenOffset();
            }
        }
    }
}
