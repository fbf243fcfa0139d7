/*
 * Adapts the generic Scroller to preview items, so a scroll turns into item actions and moves
 * linked items. Drag begin sends ScrollBegin. Every scroll change updates the shared
 * ItemScrollEvents and applies the content position to the item's bindings. LateUpdate ends the
 * drag when the panel is missing or has scrolling off, or when the main button is up, and then
 * lets the tracker send release and end actions.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Preview;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using Brabedex.Scripts.Movement.Scrolling;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Object = UnityEngine.Object;

namespace Assets.Brabedex.Scripts.Movement
{
	public class ItemRuntimeScrollRect : Scroller
	{
		/// <summary>
		/// Polled every LateUpdate, so a drag also ends when the release happens between pointer
		/// events.
		/// </summary>
		private static readonly MouseButton Button = ControlsConstants.MainButton;
		
		private WorkspaceItems.Item _item;
		private ItemScrollEvents _scrollEvents;

		private void PlatformInitialize()
		{
		}
		
		private ArtboardPreview Artboard
		{
			get { return (ArtboardPreview)_item.ParentArtboard; }
		}

		protected override void Awake()
		{
			base.Awake();
			base.Initialize();
		}

		protected override void DoInitialize()
		{
			base.DoInitialize();
			_item = GetComponentInParent<WorkspaceItems.Item>();
			_scrollEvents = new ItemScrollEvents(_item);
			PlatformInitialize();
		}

		public void StartDrag()
		{
			if (!IsDragging)
			{
				StartDrag(Input.mousePosition);
			}
		}

		/// <summary>
		/// Shifts the drag origin, so the content does not jump when its position changes in the
		/// middle of a drag.
		/// </summary>
		public void AddToInitialDragPosition(Vector3 value)
		{
			InitialDragPosition += value;
		}

		public override void OnBeginDrag(PointerEventData eventData)
		{
			base.OnBeginDrag(eventData);
			_scrollEvents.OnStartScroll(DraggingTransform.localPosition);
		}

		protected override void OnScrollChanged()
		{
			base.OnScrollChanged();
			_scrollEvents.OnScrollPositionChanged(DraggingTransform.localPosition);
			// The bindings get the Content position, while the tracker gets the DraggingTransform
			// position.
			_item.ApplyBindings(Content.localPosition, Horizontal, Vertical);
		}

		public void LateUpdate()
		{
			// The panel null check means an item shown without a panel never scrolls and ends any
			// drag it has.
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
				if (!Button.IsPressed())
				{
					EndDrag();	
				}
			}
			
			base.LateUpdate();
			_scrollEvents.UpdateWithDeltaTime();
		}
		
		public void Refresh()
		{
			Initialize();
			_scrollEvents.Refresh();
		}


		public void ResetItem()
		{
			Stop();
			Horizontal = false;
			Vertical = false;
		}
	}
}
