/*
 * Scroll rect that works with a child vertical scroll rect named "VerticalScrollRect" and splits
 * input between them. Wheel input goes to both: the vertical part to the child and the horizontal
 * part to this rect. The built-in drag handlers are emptied. Instead, pressing the pointer while
 * the workspace's dragging press is held starts a pan: each frame, Update scrolls both rects by
 * the mouse movement until that press is released. A click clears the workspace selection.
 */
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brabedex.Scripts.UI.Animations.AnimationsList
{
	public class AnimationTweensScrollRect : ScrollRect, IPointerDownHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler
	{
		private ScrollRect _childScrollRect;
		private AnimationsPanel _panel;

		protected override void Awake()
		{
			base.Awake();
			_childScrollRect = this.GetComponentInChildren<ScrollRect>("VerticalScrollRect");
			_panel = GetComponentInParent<AnimationsPanel>();
			onValueChanged.AddListener(OnValueChanged);
		}

		private void OnValueChanged(Vector2 arg0)
		{}

		/// <summary>
		/// Mouse position from the previous pan frame. It is null when no pan is running.
		/// </summary>
		private Vector2? _lastMousePosition;

		private void Update()
		{
			if (!Application.isPlaying)
			{
				return;
			}
			// Releasing the workspace dragging press ends the pan.
			if (!_panel.Workspace.IsDraggingPressed)
			{
				_lastMousePosition = null;
			}
			if (_lastMousePosition.HasValue)
			{
				// Previous minus current position: a move from (100,200) to (90,230) gives
				// (10,-30). The -30 scrolls the child on Y and the 10 scrolls this rect on X.
				var mouseDelta = _lastMousePosition.Value - (Vector2)Input.mousePosition;
				_childScrollRect.Scroll(mouseDelta.y, Assets.Telriren.UnityUtils.Geometry.Axis.Y);
				this.Scroll(mouseDelta.x, Assets.Telriren.UnityUtils.Geometry.Axis.X);
				_lastMousePosition = Input.mousePosition;
			}
		}

		public override void OnScroll(PointerEventData data)
		{
			// Wheel input is ignored while the dragging press is held.
			if (_panel.Workspace.IsDraggingPressed)
			{
				return;
			}
			// Splits a wheel delta such as (3,-2): the child gets (0,-2), then this rect gets
			// (3,0).
			Vector2 scrollDelta = data.scrollDelta;
			data.scrollDelta = scrollDelta.Set(x:0);
			_childScrollRect.OnScroll(data);
			data.scrollDelta = scrollDelta.Set(y:0);
			base.OnScroll(data);
		}

		/// <summary>
		/// Left empty so that dragging does not scroll this rect; panning is driven by Update
		/// instead.
		/// </summary>
		public override void OnBeginDrag(PointerEventData eventData)
		{
		}

		public override void OnDrag(PointerEventData eventData)
		{
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// A pan starts only if the workspace dragging press is already held.
			if (_panel.Workspace.IsDraggingPressed)
			{
				_lastMousePosition = Input.mousePosition;
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			_panel.Workspace.Selection.ClearSelection();
		}
	}
}
