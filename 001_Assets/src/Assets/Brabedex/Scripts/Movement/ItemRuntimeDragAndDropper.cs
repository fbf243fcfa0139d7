/*
 * Keeps a preview item draggable inside its parent's rectangle and sends DragBegin and DragEnd
 * actions to the item. A drag is armed in StartDrag, and DragBegin fires only on the first target
 * position that differs from the press position. Each position is clamped to bounds worked out
 * lazily from the item and its parent, then passed on to linked items through the item's bindings.
 * Pointer down and up are also forwarded to the parent hierarchy, so a scrolling ancestor still
 * gets the press and release.
 */
using System;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Assets.Brabedex.Scripts.Movement
{
public class ItemRuntimeDragAndDropper : PointerPressDragAndDropper
{
	private Item _item;
	
	private BoundsRect _dragBounds;
	private BoundsRect _itemBounds;

	/// <summary>
	/// Armed by StartDrag and consumed by the first real move, so a press that never moves the item
	/// sends no DragBegin.
	/// </summary>
	private readonly Flag _dispatchStartEvent = new Flag(false);
	/// <summary>
	/// Armed only when DragBegin is sent, so DragEnd is never sent for a drag that did not begin.
	/// </summary>
	private readonly Flag _dispatchEndEvent = new Flag(false);


	protected override void Awake()
	{
		base.Awake();
		base.Initialize();
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		// This allows to pass scroll rect event from the scroll children to the scroll rect holder
		ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(transform.parent.gameObject, eventData,
			ExecuteEvents.pointerDownHandler);
	}

	protected override void DoInitialize()
	{
		base.DoInitialize();
		_item = this.GetComponentInParentIncludeInactive<Item>();
	}

	public override bool Horizontal
	{
		get { return base.Horizontal; }
		set { base.Horizontal = value; }
	}

	public override bool Vertical
	{
		get { return base.Vertical; }
		set { base.Vertical = value; }
	}

	public void Refresh()
	{
		base.Initialize();
		CalculateDragBounds();
	}

	protected override void StartDrag(Vector2 pressPosition)
	{
		_dispatchStartEvent.SetOn();
		base.StartDrag(pressPosition);
	}

	protected override void OnEndDrag()
	{
		base.OnEndDrag();
		
		if (_dispatchEndEvent.Use())
		{
			_item.DispatchAction(ActionType.DragEnd);
		}
	}

	public void Update()
	{
		base.Update();

		// Ends the drag when the main button is up even if no pointer-up reached this object, for
		// example when the release happens outside it.
		if (IsDragging && !ControlsConstants.MainButton.IsPressed())
		{
			EndDrag();
		}
	}

	/// <summary>
	/// The base handler is not called here; the event only goes up the parent hierarchy.
	/// </summary>
	public override void OnPointerUp(PointerEventData eventData)
	{
		// This allows to pass scroll rect event from the scroll children to the scroll rect holder
		ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(transform.parent.gameObject, eventData,
			ExecuteEvents.pointerUpHandler);
	}

	protected override void SetTargetPosition(Vector2 position)
	{
		if (!position.FuzzyEquals(InitialDragPosition))
		{
			if (_dispatchStartEvent.Use())
			{
				_dispatchEndEvent.SetOn();
				_item.DispatchAction(ActionType.DragBegin);
			}
		}

		// Items without a parent are moved unclamped and their bindings are not applied. Bounds
		// are computed once and reused until Refresh or the DragBounds setter replaces them.
		if (_item.Parent != null)
		{
			if (_dragBounds == null)
			{
				CalculateDragBounds();
			}

			position = _dragBounds.ToRect().Clamp(position);
			ApplyBindings(position);
		}
		
		base.SetTargetPosition(position);
		_item.OnDrag();
	}

	private void ApplyBindings(Vector2 offset)
	{
		_item.ApplyBindings(offset, Horizontal, Vertical);
	}
	
	private void CalculateDragBounds()
	{
		_dragBounds = CalculateItemDragBounds(_item);
	}

	/// <summary>
	/// Setting new bounds re-runs SetTargetPosition with the current local position, so the item is
	/// clamped into the new rectangle at once.
	/// </summary>
	public Rect DragBounds
	{
		get { return _dragBounds.ToRect(); }
		set
		{
			_dragBounds.Clear();
			_dragBounds.Add(value);
			SetTargetPosition(RectTransform.localPosition);
		}
	}

	/// <summary>
	/// An axis that is not set to Drag gets a zero range, so clamping pins the item to zero on that
	/// axis.
	/// </summary>
	public static BoundsRect CalculateRectangleDragBounds(Rectangle rectangle)
	{
		BoundsRect bounds = CalculateItemDragBounds(rectangle);
		if (rectangle.Horizontal != MovementType.Drag)
		{
			bounds.Left = 0; 
			bounds.Right = 0;
		}
		if (rectangle.Vertical != MovementType.Drag)
		{
			bounds.Top = 0; 
			bounds.Bottom = 0;
		}

		return bounds;
	}

	/// <summary>
	/// Takes the union of the parent's rectangle and the item's corners in parent space, then
	/// shrinks it by the item's current extent. For a parent of (-50,-50)-(50,50) and an item
	/// spanning (-10,-10)-(10,10), Min becomes (-40,-40) and Max becomes (40,40).
	/// </summary>
	public static BoundsRect CalculateItemDragBounds(Item item)
	{
		BoundsRect bounds = new BoundsRect();

		bounds.Add(item.Parent.RectTransform.rect.min);
		bounds.Add(item.Parent.RectTransform.rect.max);

		Vector3 localMin =
			item.RectTransform.TransformPoint(item.Parent.RectTransform, item.RectTransform.rect.min);
		bounds.Add(localMin);

		Vector3 localMax =
			item.RectTransform.TransformPoint(item.Parent.RectTransform, item.RectTransform.rect.max);
		bounds.Add(localMin);
		bounds.Add(localMax);

		
		Rect currentBounds = item.GetBoundsIn(item.Parent);
		Vector2 min = -currentBounds.min;
		Vector2 max = currentBounds.max;
		// currentBounds.min is negated, so adding it raises Min by the item's extent below zero,
		// while Max is lowered by the extent above zero.
		bounds.Min += min;
		bounds.Max -= max;

		return bounds;
	}

	public void ResetItem()
	{
		RectTransform.localPosition = Vector3.zero;
		Horizontal = false;
		Vertical = false;
	}

}
}
