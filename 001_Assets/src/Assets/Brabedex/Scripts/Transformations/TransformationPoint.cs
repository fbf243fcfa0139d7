/*
 * A handle of a TransformationRect: dragging it resizes the rect's object in its Direction.
 */
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Transformations
{
    public class TransformationPoint : RectTransformBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// TransformationRect reads its sign per axis, with 0 leaving that axis alone, and places
        /// the handle at (Direction + 1) / 2 of the rect, so -1, 0 and 1 give the near edge, middle
        /// and far edge.
        /// </summary>
        public Vector2 Direction;
        public TransformationRect TransformationRect { get; private set; }

        public void Initialize(TransformationRect transformationRect, Vector2 direction)
        {
            TransformationRect = transformationRect;
            Direction = direction;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Starts from the press position, then applies the current position at once, so the
            // distance moved before the drag began is not lost.
            TransformationRect.StartTransformation(eventData.pressPosition);
            TransformationRect.Transformation(this, eventData.position);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            TransformationRect.Transformation(this, eventData.position);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            // Ends the rect's transformation, which places the handles again and raises
            // TransformEnd.
            TransformationRect.EndTransformation();
        }
    }
}
