/*
 * A frame that lies over a target RectTransform: it takes the target's world position, rotation
 * and size, and follows it every frame.
 */
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Focus
{
    public class RectangleBorder : RectTransformBehaviour
    {
        protected RectTransform Target { get; private set; }

        public void Initialize(RectTransform target)
        {
            Target = target;
            UpdateSizeAndPosition();
        }

        public void LateUpdate()
        {
            UpdateSizeAndPosition();
        }

        public void UpdateSizeAndPosition()
        {
            // Nothing happens until Initialize sets a target.
            if (Target == null)
            {
                return;
            }
            Vector3 targetScale = Target.lossyScale;
            // Dividing by the parent's lossy scale turns the target's world size into this frame's
            // local size; a frame without a parent uses scale one.
            Vector3 parentScale = RectTransform.parent != null ? RectTransform.parent.lossyScale : Vector3.one;
            Rect targetRect = Target.rect;
            RectTransform.rotation = Target.rotation;
            // Example: a target 100 wide at lossy scale 2 under a parent at scale 0.5 gives 100 *
            // |2 / 0.5| = 400; Abs keeps a mirrored target's size positive.
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                targetRect.width * Mathf.Abs(targetScale.x / parentScale.x));
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
                targetRect.height * Mathf.Abs(targetScale.y / parentScale.y));
            // Size is set first, then the frame is shifted by the world offset between the two
            // centers, so differing pivots and anchors don't matter.
            Vector3 targetCenter = Target.TransformPoint(targetRect.center);
            Vector3 center = RectTransform.TransformPoint(RectTransform.rect.center);
            RectTransform.position += targetCenter - center;
        }
    }
}
