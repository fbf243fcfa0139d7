/*
 * Pull-to-refresh indicator for the enclosing ScrollRectEx. Each scroll change measures how far
 * the content sits below its start position. Pulling down opens the indicator, tweened to full
 * scale, and spins its icon in proportion to the pull, up to one full turn at FullRotationOffset.
 * When the state switches to closed after a pull of at least FullRotationOffset, ReloadEvent
 * fires; tweens advance in Update.
 */
using System;
using Externals.Telriren.UnityUtils.States;
using Brabedex.Scripts.Effects;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Containers;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Mokus2D.Effects.Tween.Easing;
using Mokus2D.Effects.Tweening;
using Mokus2D.Effects.Tweening.Properties;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.MirrorApp.FilesList
{
    public class ScrollRectLoader : RectTransformBehaviour
    {
        #region Fields

        /// <summary>
        /// Pull distance, in content local units, that gives a full icon turn and is the minimum
        /// pull for a reload.
        /// </summary>
        public float FullRotationOffset = 150;

        private readonly StateDispatcher<ScrollRectLoaderState> _state = new StateDispatcher<ScrollRectLoaderState>(ScrollRectLoaderState.Closed);

        private ScrollRectEx _scrollRect;
        private float _previousOffset;
        private Tweener _tweener;
        private Transform _icon;
        private float _initialPosition;

        public System.Action ReloadEvent;

        #endregion

        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            _scrollRect = GetComponentInParent<ScrollRectEx>();
            _scrollRect.onValueChanged.AddListener(OnScrollRectChange);
            
            _state.StateChangeEvent += OnStateChanged;

            _tweener = new Tweener(this);
            transform.SetLocalScale(0,0);

            _icon = transform.Find("Icon");
        }

        protected override void Start()
        {
            base.Start();

            // Baseline content y captured in Start; offsets are measured against it, so a negative
            // offset means the content is pulled below its start.
            _initialPosition = _scrollRect.content.localPosition.y;
        }

        #endregion

        #region Private Methods

        private void Update()
        {
            _tweener.Update(Time.deltaTime);
        }

        private void OnStateChanged(ScrollRectLoaderState state)
        {
            if (state == ScrollRectLoaderState.Open)
            {
                TweenScale(1);
            }
            else
            {
                TweenScale(0);

                // Compares the last recorded pull distance: with the default of 150, a pull of
                // -160 triggers a reload, while -100 does not.
                if (_previousOffset.Abs() >= FullRotationOffset)
                {
                    ReloadEvent.Dispatch();
                }
            }
        }

        private void TweenScale(float scale)
        {
            _tweener.Stop();

            _tweener
                .Tween(transform, TransformProperties.LocalScaleXY, new Vector2(scale, scale))
                .Ease(Cubic.EaseInOut);
        }

        private void OnScrollRectChange(Vector2 value)
        {
            var offset = _scrollRect.content.localPosition.y - _initialPosition;

            // Opens on the first update that moves from rest into a pull; closes when back at
            // rest, or when the content moves back up while it is not being dragged.
            if (IsZeroOffset(_previousOffset) && offset < 0)
            {
                _state.State = ScrollRectLoaderState.Open;
            }
            else if (IsZeroOffset(offset))
            {
                _state.State = ScrollRectLoaderState.Closed;
            }
            else if (_previousOffset < offset && !_scrollRect.IsDragging)
            {
                _state.State = ScrollRectLoaderState.Closed;
            }

            _previousOffset = offset;

            // The angle fraction is clamped to 1: an offset of -75 with FullRotationOffset 150
            // turns the icon -180 degrees, and any pull past 150 stays at -360.
            if (offset < 0 && _state.State == ScrollRectLoaderState.Open)
            {
                var angle = Mathf.Min(-offset/FullRotationOffset, 1);
                _icon.SetEulerAngles(null, null, -angle*360);
            }
        }

        /// <summary>
        /// Non-negative offsets and tiny pulls within the fuzzy tolerance both count as rest.
        /// </summary>
        private static bool IsZeroOffset(float offset)
        {
            return offset >= 0 || offset.FuzzyEqualsZero(1f);
        }

        #endregion
    }
}
