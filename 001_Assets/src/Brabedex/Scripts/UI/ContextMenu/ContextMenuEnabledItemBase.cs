/*
 * Lets a UI element open the workspace's context menu with its own list of entries. Subclasses
 * fill that list through Add, Remove and Clear. A pointer-down with the context-menu button calls
 * ShowContextMenu, which records the press position, runs the OnContextMenuShow hook, then waits
 * one frame before passing the list and position to the menu. After each show the element
 * subscribes to the menu's HideEvent, removes itself on the first hide, then runs the
 * OnContextMenuHide hook.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using Externals.Mokus.UnityUtils.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.UI.ContextMenu
{
	public abstract class ContextMenuEnabledItemBase : RectTransformBehaviour, IPointerDownHandler
	{
		/// <summary>
		/// Passed as is to the menu on every show, so entries changed in OnContextMenuShow take
		/// part in that showing.
		/// </summary>
		private readonly List<ContextMenuItemData> _contextMenuData = new List<ContextMenuItemData>();

		protected Vector2 PointerDownPosition { get; private set; }

		protected abstract Workspace Workspace { get; }

		protected virtual void OnContextMenuShow()
		{
		}

		protected ContextMenuItemData Add(string label, System.Action action)
		{
			ContextMenuItemData item = new ContextMenuItemData(label, action);
			Add(item);
			return item;
		}

		protected void Add(ContextMenuItemData data)
		{
			_contextMenuData.Add(data);
		}

		protected void Remove(ContextMenuItemData data)
		{
			_contextMenuData.Remove(data);
		}

		protected void Clear()
		{
			_contextMenuData.Clear();
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button == ControlsConstants.ContextMenuButton)
			{
				ShowContextMenu(eventData);
			}
		}

		public virtual void ShowContextMenu(PointerEventData eventData)
		{
			PointerDownPosition = eventData.pressPosition;
			OnContextMenuShow();
			// ShowMenu is not awaited here; its errors go through LogExceptions instead.
			ShowMenu().LogExceptions();
		}

		private async Task ShowMenu()
		{
			// The menu is shown one frame later, so the entries and PointerDownPosition are read
			// at that time, not at the press.
			await NextFrameCaller.Instance.NextFrame();

			Workspace.ContextMenu.Show( _contextMenuData, PointerDownPosition);
			// Added after each show; the handler below removes itself, so one show leaves one
			// subscription until the next hide.
			Workspace.ContextMenu.HideEvent += OnContextMenuHide;
		}

		private void OnContextMenuHide(Assets.Brabedex.Scripts.UI.Controls.Menu.ContextMenu obj)
		{
			Workspace.ContextMenu.HideEvent -= OnContextMenuHide;
			OnContextMenuHide();
		}

		protected virtual void OnContextMenuHide()
		{
		}
	}
}
