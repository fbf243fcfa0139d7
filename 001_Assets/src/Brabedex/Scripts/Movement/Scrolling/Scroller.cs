/*
 * Moves Content inside Viewport by drag, fling and mouse wheel. While a drag is active, LateUpdate
 * records the pointer's per-second velocity over the last frames. On release, the average of those
 * frames becomes _speed, which MoveBySpeed applies each frame while friction decays it. When an
 * edge of the content leaves a gap inside the viewport, FixBounds pulls it back. Wheel input from
 * WheelSupport arrives through ScrollByWheel, which damps motion that would push the content
 * further out of bounds. Bounds correction is skipped during the pause that follows wheel input.
 */
using System;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.Movement.Scrolling
{
	public class Scroller : WheelSupportDragAndDropper, IBeginDragHandler, IWheelScroller, IPointerDownHandler
	{
		const int DragSpeedFrames = 5;

		float _wheelOffsetRatio = 20f;

		[SerializeField] float _minOffBoundsReturnSpeed = 60f;

		[SerializeField] float _offBoundsMult = 8f;

		[SerializeField] float _frictionAcceleration = 700f;

		[SerializeField] float _offBoundsFriction = 10000;

		[SerializeField] float _maxOffBoundsSpeed = 3000;

		[SerializeField] RectTransform _viewPort;

		[SerializeField] RectTransform _content;

		Vector2 _speed;

		readonly AverageCalculator _fingerSpeedCalculator = new AverageCalculator(DragSpeedFrames);

		Vector2 _lastPointerPosition;

		/// <summary>
		/// Records the out-of-bounds gap at the start of the drag. A drag then only resists the gap
		/// beyond this amount.
		/// </summary>
		Vector2 _boundsOffset;

		public RectTransform Viewport
		{
			get => _viewPort;
			set
			{
				if (_viewPort != value)
				{
					_viewPort = value;
					ResetMotion();
				}
			}
		}

		public RectTransform Content
		{
			get => _content;
			set
			{
				if (_content != value)
				{
					_content = value;
					ResetMotion();
				}
			}
		}

		protected override RectTransform DraggingTransform => Content;

		protected override void StartDrag(Vector2 pressPosition)
		{
			// A second press during a drag returns early, so the recorded pointer and speed state
			// are not reset mid-drag.
			if (IsDragging)
			{
				return;
			}

			base.StartDrag(pressPosition);
			_lastPointerPosition = RectTransform.GetLocalMousePosition();
			_fingerSpeedCalculator.Clear();
			_boundsOffset = GetLocalBoundsOffset();
			// Clears any remaining fling so it does not carry on under the finger.
			ResetMotion();
		}

		protected override void OnEndDrag()
		{
			base.OnEndDrag();
		}

		protected virtual void OnScrollChanged()
		{
		}

		protected override void SetTargetPosition(Vector2 position)
		{
			base.SetTargetPosition(position);
			if (!WheelSupport.IsScrollingPause)
			{
				var localBoundsOffset = GetLocalBoundsOffset();
				// Removes the gap that existed at the start of the drag. Half of what remains is
				// then pulled back. For example, a new gap of 40 moves the content 20 back toward
				// the bounds, which gives a rubber-band feel.
				localBoundsOffset = localBoundsOffset.StepToZero(VectorTools.Abs(_boundsOffset));
				if (localBoundsOffset != Vector2.zero)
				{
					var newRect = Content.localPosition + (Vector3) localBoundsOffset;
					Content.SetLocalPositionXY(newRect - (Vector3) (localBoundsOffset / 2));
				}
			}

			OnScrollChanged();
		}

		public void LateUpdate()
		{
			var position = Content.localPosition;
			if (IsDragging)
			{
				var mousePos = RectTransform.GetLocalMousePosition();
				// Dividing by deltaTime turns the movement into units per second. Axes that are
				// disabled are zeroed so they cannot fling.
				var diff = (mousePos - _lastPointerPosition) / Time.deltaTime;
				if (!Vertical)
				{
					diff.y = 0;
				}

				if (!Horizontal)
				{
					diff.x = 0;
				}

				_fingerSpeedCalculator.AddValue(diff);
				_lastPointerPosition = mousePos;
			}
			else if (!_fingerSpeedCalculator.IsEmpty)
			{
				// On the first frame after release, the averaged finger speed becomes the fling
				// speed. The window is cleared so this happens only once.
				_speed = _fingerSpeedCalculator.GetAverage();
				_fingerSpeedCalculator.Clear();
			}

			if (!IsDragging)
			{
				// Wheel motion and fling run only when no drag is active.
				WheelSupport.UpdateWheel();

				Vector3 previousPosition = _content.localPosition;
				MoveBySpeed();
				if (!WheelSupport.IsScrollingPause)
				{
					var shift = FixBounds();
					//шаг в направлении смещения, чтобы скролинг не запинался, когда _speed выравнивается в ноль
					//до привередения вьюпорта в границы
					if (!shift.FuzzyEqualsZero() && _speed != Vector2.zero)
					{
						FixSpeed(previousPosition, shift);
					}
				}
			}

			// OnScrollChanged fires only when the position actually changed this frame.
			if (Content.localPosition != position)
			{
				OnScrollChanged();
			}
		}

		void FixSpeed(Vector3 previousPosition, Vector2 offBoundsOffset)
		{
			var realSpeed = (_content.localPosition - previousPosition) / Time.deltaTime;
			FixSpeed(realSpeed, Axis.X, offBoundsOffset);
			FixSpeed(realSpeed, Axis.Y, offBoundsOffset);
		}

		/// <summary>
		/// On each axis that is out of bounds, speed decays by _offBoundsFriction per second, about
		/// 200 per frame at a deltaTime of 0.02. It is then capped at _maxOffBoundsSpeed.
		/// </summary>
		void FixSpeed(Vector3 realSpeed, Axis axis, Vector2 offBoundsOffset)
		{
			if (offBoundsOffset.Get(axis) != 0)
			{
				_speed = _speed.StepTo(0, axis, _offBoundsFriction * Time.deltaTime);
				_speed = _speed.Set(_speed.Get(axis).ClampAbs(_maxOffBoundsSpeed), axis);
			}
		}

		Vector2 FixBounds()
		{
			var offBoundsOffset = GetLocalBoundsOffset();
			if (offBoundsOffset != Vector2.zero)
			{
				var newPosition = Content.localPosition + (Vector3) offBoundsOffset;
				// The return speed grows with the gap but never drops below the minimum. A gap of
				// 50 gives 400 per second, while a gap of 5 gives 40, which is raised to 60.
				var speed = Math.Max(offBoundsOffset.magnitude * _offBoundsMult, _minOffBoundsReturnSpeed);
				Content.localPosition = ((Vector2) Content.localPosition).StepTo(newPosition, speed * Time.deltaTime);
			}

			return offBoundsOffset;
		}

		Vector2 GetLocalBoundsOffset()
		{
			// Both rects are compared in the viewport's space. The result is zero on any axis that
			// is disabled or where the content covers the viewport.
			var contentRect = _content.GetBoundsIn(_viewPort);
			var viewportRect = _viewPort.rect;
			var result = Vector2.zero;
			if (Horizontal)
			{
				GetBoundsOffset(contentRect, viewportRect, Axis.X, ref result);
			}

			if (Vertical)
			{
				GetBoundsOffset(contentRect, viewportRect, Axis.Y, ref result);
			}

			return result;
		}

		void MoveBySpeed()
		{
			if (_speed != Vector2.zero)
			{
				_content.localPosition += (Vector3) (_speed * Time.deltaTime);
				_speed = _speed.StepToZero(_frictionAcceleration * Time.deltaTime);
			}
		}

		static void GetBoundsOffset(Rect contentRect, Rect viewportRect, Axis axis, ref Vector2 result)
		{
			// A gap at the low edge gives a negative shift; for example, a content min of 30
			// against a viewport min of 0 gives -30. Only if the low edge has no gap is the high
			// edge checked: a content max of 450 against a viewport max of 500 gives +50.
			if (contentRect.min.Get(axis) > viewportRect.min.Get(axis))
			{
				result = result.Set(viewportRect.min.Get(axis) - contentRect.min.Get(axis), axis);
			}
			else if (contentRect.max.Get(axis) < viewportRect.max.Get(axis))
			{
				result = result.Set(viewportRect.max.Get(axis) - contentRect.max.Get(axis), axis);
			}
		}

		void ResetMotion()
		{
			_speed = Vector2.zero;
		}

		public override void ScrollByWheel(Vector2 offset)
		{
			Vector2 offBoundsOffset = GetLocalBoundsOffset();
			offset = FixWheelOffset(offset, offBoundsOffset, Axis.X);
			offset = FixWheelOffset(offset, offBoundsOffset, Axis.Y);
			// The per-frame offset is turned into a speed so that MoveBySpeed applies it on the
			// same frame.
			_speed = offset / Time.deltaTime;
		}

		Vector2 FixWheelOffset(Vector2 offset, Vector2 boundsOffset, Axis axis)
		{
			// Wheel motion that deepens an existing gap is divided by the square of
			// gap/_wheelOffsetRatio, with that ratio at least 1. A gap of 60 gives 3, so the
			// motion is divided by 9.
			if (boundsOffset.Get(axis) != 0 && MathExtensions.Sign(offset.Get(axis)) != MathExtensions.Sign(boundsOffset.Get(axis)))
			{
				var challenge = (boundsOffset.Get(axis) / _wheelOffsetRatio).Abs().Max(1);
				offset = offset.Set(offset.Get(axis) / (challenge * challenge), axis);
			}

			return offset;
		}

		public void Stop()
		{
			_speed = Vector2.zero;
		}

		/// <summary>
		/// A press stops any fling immediately.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			Stop();
		}
	}
}
