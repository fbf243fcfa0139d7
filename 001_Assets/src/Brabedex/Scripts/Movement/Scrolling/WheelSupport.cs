/*
 * Turns each mouse-wheel event into a short glide. OnScroll stores the scroll delta and starts a
 * WheelTime countdown. Each UpdateWheel call, made by the scroller when no drag is active, passes
 * direction times _wheelOffset times deltaTime to ScrollByWheel and timestamps the call.
 * IsScrollingPause stays true for 0.3 seconds afterwards.
 */
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.Movement.Scrolling
{
	public class WheelSupport : BehaviourBase, IScrollHandler
	{
		const float PauseAfterWheel = 0.3f;

		[SerializeField] Vector2 _wheelOffset = new Vector2(200, 200);

		[SerializeField] public float WheelTime = 0.2f;

		float _wheelTimeLeft;

		Vector2 _wheelDirection;

		IWheelScroller _scroller;

		float _lastWheelTime;

		public bool IsScrolling => _wheelTimeLeft > 0;

		public bool IsScrollingPause => Time.time - _lastWheelTime < PauseAfterWheel;

		protected override void Awake()
		{
			base.Awake();
			EnsureInitialized();
		}

		public Vector2 WheelOffset
		{
			get => _wheelOffset;
			set { _wheelOffset = value; }
		}

		public void EnsureInitialized()
		{
			if (_scroller == null)
			{
				_scroller = GetComponent<IWheelScroller>();
			}
		}

		public void UpdateWheel()
		{
			EnsureInitialized();
			// For example, a WheelTime of 0.2 at 0.05 per frame feeds several frames of motion
			// from one wheel event.
			if (_wheelTimeLeft >= 0)
			{
				_wheelTimeLeft -= Time.deltaTime;

				Vector2 offset = _wheelDirection.Multiply(_wheelOffset);
				if (!_scroller.Horizontal)
				{
					offset.x = 0;
				}

				if (!_scroller.Vertical)
				{
					offset.y = 0;
				}

				Vector2 moveBy = offset * Time.deltaTime;
				_lastWheelTime = Time.time;
				_scroller.ScrollByWheel(moveBy);
			}
		}

		public void OnScroll(PointerEventData eventData)
		{
			EnsureInitialized();
			// The delta is read from Input rather than from eventData.
			_wheelDirection = Input.mouseScrollDelta;
			_wheelTimeLeft = WheelTime;
		}
	}
}
