/*
 * Makes an item's scroll content page-able inside the preview and turns the paging into scroll
 * actions. Drag begin, from the pointer or from StartDrag, sends ScrollBegin through a shared
 * ItemScrollEvents. Every target position updates that tracker and the item's bindings. LateUpdate
 * ends the drag when scrolling is disabled or the pressed button is up, then lets the tracker send
 * release and end actions.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityConstants;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Movement
{
public class ItemRuntimePager : Pager, IBeginDragHandler
{
	[SerializeField] public RectTransform ScrollTransform;

	private Item _item;
	private ItemScrollEvents _scrollEvents;

	/// <summary>
	/// The button that started the drag, checked each LateUpdate so a release is caught even when
	/// no pointer-up event arrives.
	/// </summary>
	private MouseButton _pressedButton;
	
	
	protected override RectTransform DraggingTransform
	{
		get { return ScrollTransform; }
	}

	private ArtboardPreview Artboard
	{
		get { return (ArtboardPreview)_item.ParentArtboard; }
	}

	protected override void DoInitialize()
	{
		// _item is assigned before base.DoInitialize runs, and the events tracker is created after
		// it.
		_item = GetComponent<Item>();
		base.DoInitialize();
		_scrollEvents = new ItemScrollEvents(_item);
	}
	
	
	/// <summary>
	/// Starts a drag from the current mouse position when none is in progress, and sends
	/// ScrollBegin just as a pointer drag does.
	/// </summary>
	public void StartDrag()
	{
		if (!IsDragging)
		{
			StartDrag(Input.mousePosition);
			_scrollEvents.OnStartScroll(DraggingTransform.localPosition);
		}
	}
	
	public override void RefreshDragBounds()
	{
		Initialize();
		base.RefreshDragBounds();

		// The page origin is zeroed before snapping, so both axes settle on the nearest page
		// measured from zero.
		InitialPagePosition = Vector2.zero;
		if (ScrollTransform != null)
		{
			SetToNearestPage(Axis.X);
			SetToNearestPage(Axis.Y);
		}
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		// keep pressed button in a separate variable
		// that is used to check mouse button up cases even if current frame have not
		// to get one time events. 
		//
		// For example sometimes when we have long drag
		// we can push right mouse button, but the screen wont update.
		// that case mouse up event wont be handled. but the next time the event
		// will be handled correctly.
		_pressedButton = eventData.button;
		
		base.OnBeginDrag(eventData);
		_scrollEvents.OnStartScroll(DraggingTransform.localPosition);
	}

	/// <summary>
	/// Returns how far the content may move relative to the item. For an item rect of
	/// (0,0)-(100,100) and a scroll rect of (0,0)-(300,100), max is (0,0) and min is (-200,0), so
	/// the content can slide 200 units left. A missing or not yet laid out (NaN) transform gives
	/// Rect.zero.
	/// </summary>
	protected override Rect GetDragBounds()
	{
		if ((ScrollTransform == null) || float.IsNaN(ScrollTransform.rect.x))
		{
			return Rect.zero;
		}

		Rect bounds = Rect.zero;

		Rect scrollRect = ScrollTransform.rect;
		bounds.max = _item.RectTransform.rect.min - scrollRect.min;
		bounds.min = _item.RectTransform.rect.max - scrollRect.max;
		
		return bounds;
	}

	protected override void SetTargetPosition(Vector2 position)
	{
		base.SetTargetPosition(position);
		_scrollEvents.OnScrollPositionChanged(DraggingTransform.localPosition);
		_item.ApplyBindings(DraggingTransform.localPosition, Horizontal, Vertical);
	}

	protected void LateUpdate()
	{
		// Without a panel, or while the panel has scrolling off, the drag is ended and neither
		// paging nor the events tracker is updated.
		if (Artboard.Panel == null || !Artboard.Panel.IsScrollEnabled)
		{
			if (IsDragging)
			{
				EndDrag();
			}
			return;
		}
		
		if (IsDragging)
		{
			// end drag even if release occurs between Update calls
			if (!_pressedButton.IsPressed())
			{
				EndDrag();	
			}
		}
		
		base.LateUpdate();
		_scrollEvents.UpdateWithDeltaTime();
	}

	public void Refresh()
	{
		_scrollEvents.Refresh();
		Stop();
	}

	/// <summary>
	/// Stops any drag and motion, disables both axes and puts the page back at zero.
	/// </summary>
	public void ResetItem()
	{
		EndDrag();
		Stop();
		Horizontal = false;
		Vertical = false;
		
		InitialPagePosition = Vector2.zero;
		PagePosition = Vector2.zero;
	}
}
}
