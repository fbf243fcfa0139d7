/*
 * Draggable edge of a transition handle on the animation timeline. While it is dragged, its
 * position is turned into a time, and it snaps to the nearest start or end time of the rows just
 * above and below when that time is within SnapTime. Each drag step also drives the panel's
 * PropertiesSizer and raises DragEvent. If workspace dragging is active when a drag begins, the
 * drag is passed to the parent hierarchy.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Controls.Styles;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI.FixedComponents;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList
{
	public class EasingBorder : DragAndDropper
	{
		public event Action DragEvent;
		/// <summary>
		/// Measured in time units, after SizeToDuration has converted the position.
		/// </summary>
		private const float SnapTime = 0.05f;

		private PropertyTransitionHandleBase _handle;
		private IButtonStates _states;
		public float Direction;

		protected override void Awake()
		{
			base.Awake();
			Vertical = false;
			_handle = GetComponentInParent<PropertyTransitionHandleBase>();
			_states = gameObject.GetComponent<IButtonStates>() ?? gameObject.GetComponentInChildren<IButtonStates>();
		}

		/// <summary>
		/// The edge's local x is added to the handle's own timeline position to get its position on
		/// the whole timeline.
		/// </summary>
		private float PositionOnTimeline => RectTransform.localPosition.x + _handle.PositionOnTimeline;

		public bool IsSelected
		{
			set => _states.State = value ? ButtonState.Pressed : ButtonState.Default;
		}

		public override void OnBeginDrag(PointerEventData eventData)
		{
			// While the workspace drag key is held, the parent receives the drag, so the edge
			// itself does not move.
			if (_handle.Workspace.IsDraggingPressed)
			{
				this.ExecuteParentHierarchy(eventData, ExecuteEvents.beginDragHandler);
			}
			else
			{
				base.OnBeginDrag(eventData);
			}
		}

		/// <summary>
		/// Returns how far the edge's current time is from its snap time, or null when nothing lies
		/// within SnapTime.
		/// </summary>
		public float? GetSnapTimeOffset()
		{
			var snapTime = GetSnapTime(RectTransform.localPosition.x, CanSnapTo);

			return snapTime == null ? null : (float?)(snapTime.Value - _handle.SizeToDuration(PositionOnTimeline));
		}

		protected override void SetTargetPosition(Vector2 position)
		{
			// Holding any of the skip-snap keys turns snapping off for this step.
			if (!ControlsConstants.SkipSnapKeys.IsAnyKey())
			{
				// Same rule as CanSnapTo, but the handle is cast with a null check, so
				// non-property handles fall through to the property-name test.
				var snapTime = GetSnapTime(position.x, d => d.PropertyName != null && (!d.IsSelected || (_handle as PropertyTransitionHandle)?.Data.IsSelected == false));
				if (snapTime != null)
				{
					// Converts the snap time back to a size and subtracts the handle offset to get
					// the edge's local x.
					position.x = _handle.DurationToSize(snapTime.Value) - _handle.PositionOnTimeline;
				}
			}
			base.SetTargetPosition(position);
		}

		/// <summary>
		/// Turns a local x into a time, asks the previous and next rows that match predicate for
		/// their closest edge, and keeps the nearest of the two. For example, a time of 1.02 with a
		/// neighbour edge at 1.0 gives a gap of 0.02, which is under 0.05, so the result is 1.0.
		/// </summary>
		private float? GetSnapTime(float position, Predicate<AnimationPropertyListData> predicate)
		{
			var time = _handle.SizeToDuration(position + _handle.PositionOnTimeline);
			var previous = _handle.ListView.DataSource.Previous(_handle.View.Index, predicate)?.ClosestTime(time);
			var next = _handle.ListView.DataSource.Next(_handle.View.Index, predicate)?.ClosestTime(time);
			var snapTime = SnappingUtil.GetClosest(time, previous, next);
			return (snapTime - time).Abs() < SnapTime ? (float?)snapTime : null;
		}

		private bool CanSnapTo(AnimationPropertyListData data)
		{
			var handle = this._handle as PropertyTransitionHandle;
			var isDraggedSelected = handle.Data.IsSelected;
			// Duration rows have no property name, so they are never snap targets. Selected rows
			// are skipped when the dragged row is selected too.
			return data.PropertyName != null && (!data.IsSelected || !isDraggedSelected);
		}

		protected override void StartDrag(Vector2 pressPosition)
		{
			base.StartDrag(pressPosition);
			if (_handle is PropertyTransitionHandle)
			{
				// Sizing is started only for property handles; Direction tells the sizer which
				// side is being dragged.
				_handle.AnimationPanel.PropertiesSizer.StartSizing((PropertyTransitionHandle)_handle, Direction);
			}
		}

		protected override void OnDrag()
		{
			base.OnDrag();
			FixVisuals();
			DragEvent.Dispatch();
			if (_handle is PropertyTransitionHandle)
			{
				_handle.AnimationPanel.PropertiesSizer.Resize();
			}
		}

		public void FixVisuals()
		{
			UnityBugs.FixGameObjectPosition(gameObject);
		}

		public override void OnEndDrag(PointerEventData eventData)
		{
			base.OnEndDrag(eventData);
			// Clears the UI selection so the edge does not stay selected in the event system after
			// the drag.
			EventSystem.current.SetSelectedGameObject(null);
			DragEvent.Dispatch();
			if (_handle is PropertyTransitionHandle)
			{
				_handle.AnimationPanel.PropertiesSizer.End();
			}
		}
	}
}
