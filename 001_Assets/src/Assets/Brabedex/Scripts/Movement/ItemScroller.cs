/*
 * Sets an item's scroll offset from code, one axis at a time. Both axis values are kept in
 * _scrollValue and added to the item's children offset. The sum is written to whichever transform
 * the axis's movement type picks.
 */
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Movement
{
public class ItemScroller
{
	private readonly Rectangle _item;
	private Vector2 _scrollValue;

	public ItemScroller(Rectangle item)
	{
		_item = item;
	}
	
	/// <summary>
	/// Drag moves the content itself and Static moves nothing. Any other type moves the container's
	/// scroll transform, or the children when there is no such container.
	/// </summary>
	private RectTransform GetScrollContent(Axis axis)
	{
		MovementType type = _item.GetMovementType(axis);
		
		if (type == MovementType.Drag)
		{
			return _item.Content;
		}
		if (type == MovementType.Static)
		{
			return null;
		}
		return _item.GetComponent<RectanglePreviewContainer>()?.ScrollTransform ?? _item.Children;
	}
	
	/// <summary>
	/// The stored value is kept even when no transform exists for the axis. With ChildrenOffset
	/// (5,0) and a horizontal scroll of -20, the transform is placed at (-15,0).
	/// </summary>
	public void SetScroll(Axis axis, float value)
	{
		_scrollValue = _scrollValue.Set(value, axis);
		Vector2 actualValue = _item.ChildrenOffset + _scrollValue;
		
		RectTransform scrollTransform = GetScrollContent(axis);
		if (scrollTransform != null)
		{
			// Both X and Y are written, so the other axis's stored value is applied again as well.
			scrollTransform.SetLocalPositionXY(actualValue);
		}
	}

	public float GetScroll(Axis axis)
	{
		return _scrollValue.Get(axis);
	}
}
}
