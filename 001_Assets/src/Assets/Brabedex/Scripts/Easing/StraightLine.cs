/*
 * Stretches a two-point LineRenderer between two transforms every frame. It does this in
 * LateUpdate, so it uses their positions after the frame's Update calls. Either end can be pulled
 * toward the other by a fixed offset.
 */
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Easing
{
    [RequireComponent(typeof(LineRenderer))]
    public class StraightLine : BehaviourBase
    {
        public Transform StartPosition;
        public Transform EndPosition;
        public Color Color;
        public float Width = 1;
        public float StartOffset;
        public float EndOffset;
        public Texture2D Texture;

        private LineRenderer _lineRenderer;

        protected override void Awake()
        {
            base.Awake();

            _lineRenderer = GetComponent<LineRenderer>();
            _lineRenderer.material.color = Color;
            // Width is read along the local x axis and converted to a world length once: under a
            // total scale of 2, a Width of 1 draws 2 units wide. Scale changes made after Awake do
            // not change the width.
            var size = transform.TransformVector(new Vector3(Width, 0, 0)).magnitude;
            _lineRenderer.startWidth = size;
            _lineRenderer.endWidth = size;
        }

        public void LateUpdate()
        {
            _lineRenderer.positionCount = 2;

            var positionStart = StartPosition.position;
            var positionEnd = EndPosition.position;

            // A zero offset leaves that end in place.
            if (StartOffset != 0)
            {
                positionStart = positionStart.StepTo(positionEnd, StartOffset);
            }

            // The end offset is measured toward the start position, which may already have been
            // shifted.
            if (EndOffset != 0)
            {
                positionEnd = positionEnd.StepTo(positionStart, EndOffset);
            }

            _lineRenderer.SetPosition(0, positionStart);
            _lineRenderer.SetPosition(1, positionEnd);
            _lineRenderer.material.mainTexture = Texture;
        }
    }
}
