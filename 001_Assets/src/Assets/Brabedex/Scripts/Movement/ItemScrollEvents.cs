/*
 * Turns raw scroll positions into ScrollBegin, ScrollRelease and ScrollEnd actions on an item.
 * OnStartScroll sends ScrollBegin and marks the press. OnScrollPositionChanged records positions,
 * and Update, called once per frame, decides when the press ended and when motion stopped.
 */
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Mokus.Interfaces;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Movement
{
public class ItemScrollEvents : IUpdatable
{
	private readonly ItemBase _item;
	private bool _isFreeScrolling;
	private bool _isPressed;
	
	private Vector2 _previousScrollPosition;
	private Vector2 _currentScrollPosition;
	
	
	public ItemScrollEvents(ItemBase item)
	{
		_item = item;
	}

	public void OnScrollPositionChanged(Vector2 value)
	{
		_currentScrollPosition = value;
		_isFreeScrolling = true;
	}

	/// <summary>
	/// Does nothing until a position change arrives, and waits while a mouse button is held. After
	/// release it sends ScrollRelease once.
	/// </summary>
	public void Update(float time)
	{
		if (!_isFreeScrolling)
		{
			return;
		}
		
		if (InputUtil.AnyMouseButton())
		{
			return;
		}

		if (_isPressed)
		{
			_isPressed = false;
			DispatchAction(ActionType.ScrollRelease);
		}
		
		// ScrollEnd fires when two updates in a row see the same position. If the content coasts
		// from 40 to 42 and then stays at 42, the end is sent on the second update at 42.
		if (_previousScrollPosition.FuzzyEquals(_currentScrollPosition))
		{
			_isFreeScrolling = false;
			DispatchAction(ActionType.ScrollEnd);
		}

		_previousScrollPosition = _currentScrollPosition;
	}

	private void DispatchAction(ActionType type)
	{
		_item.DispatchAction(type);
	}

	public void OnStartScroll(Vector2 scrollPosition)
	{
		DispatchAction(ActionType.ScrollBegin);
		_previousScrollPosition = scrollPosition;
		_isFreeScrolling = false;
		_isPressed = true;
	}

	/// <summary>
	/// Clears the pending states without sending any action.
	/// </summary>
	public void Refresh()
	{
		_isFreeScrolling = false;
		_isPressed = false;
	}
}	
}
