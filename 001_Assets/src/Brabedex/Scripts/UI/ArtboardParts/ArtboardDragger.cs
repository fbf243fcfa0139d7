/*
 * Drags artboards across the workspace, together with the other selected items. Starting a drag
 * records the start position of each selected artboard and hides the transform frame of each other
 * selected item. Each new target position moves every recorded artboard by the same offset from
 * the drag start. Update ends the drag once the main button is released. Ending the drag shows the
 * frames and transitions again, then runs a MoveArtboardsCommand with the recorded positions and
 * clears both lists.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Containers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.UI.ArtboardParts
{
	public class ArtboardDragger : PointerPressDragAndDropper
	{
		/// <summary>
		/// Keeps an artboard's start position so that offsets apply from the start and do not add
		/// up. With start (100,50), offset (20,-10) gives (120,40), and a later offset (30,0) gives
		/// (130,50).
		/// </summary>
		public class ArtboardPosition
		{
			public readonly Artboard Artboard;
			public readonly Vector2 InitialPosition;
			public Vector2 TargetPosition { get; private set; }

			public ArtboardPosition(Artboard artboard)
			{
				Artboard = artboard;
				InitialPosition = artboard.ArtboardPosition;
				TargetPosition = InitialPosition;
			}

			public void ApplyOffset(Vector2 offset)
			{
				// Only sets ArtboardPosition. The other two Apply methods also move the view
				// container and update the transition positions.
				TargetPosition = InitialPosition + offset;
				Artboard.ArtboardPosition = TargetPosition;
			}

			public void ApplyTargetPosition()
			{
				Artboard.ArtboardPosition = TargetPosition;
				Artboard.Container().ViewContainer.UpdatePosition();
				Artboard.Container().UpdateTransitionPositions();
			}

			public void ApplyInitialPosition()
			{
				Artboard.ArtboardPosition = InitialPosition;
				Artboard.Container().ViewContainer.UpdatePosition();
				Artboard.Container().UpdateTransitionPositions();
			}
		}

		private ArtboardViewContainer _container;

		/// <summary>
		/// Filled in StartDrag and cleared in OnEndDrag.
		/// </summary>
		private List<ArtboardPosition> _draggingArtboards = new List<ArtboardPosition>();
		private List<Item> _draggingItems = new List<Item>();

		private Workspace Workspace
		{
			get { return ArtboardContainer.Workspace; }
		}

		private ArtboardEditContainer ArtboardContainer
		{
			get { return _container.Artboard.Container(); }
		}

		protected override void Awake()
		{
			base.Awake();
			_container = GetComponent<ArtboardViewContainer>();
		}

		public void BeginDrag(Vector2 mousePosition)
		{
			StartDrag(mousePosition);
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			// Only a main-button press on a selected artboard starts a drag here, and only outside
			// dragging-press and creation modes. Any other press is passed to the parent
			// pointer-down handlers.
			if (ArtboardContainer.ArtboardName.IsSelected && !Workspace.IsDraggingPressed
			    && !Workspace.ItemsCreator.IsCreationMode && (int) eventData.button == (int) ControlsConstants.MainButton)
			{
				base.OnPointerDown(eventData);
			}
			else
			{
				this.ExecuteParentHierarchy(eventData, ExecuteEvents.pointerDownHandler);
			}
		}

		public void Update()
		{
			base.Update();
			if (IsDragging)
			{
				// Transition positions are refreshed every frame while dragging.
				ArtboardContainer.UpdateTransitionPositions();
			}
			// The drag ends when the main button is no longer pressed; OnPointerUp is left empty.
			if (IsDragging && !ControlsConstants.MainButton.IsPressed())
			{
				EndDrag();
			}
		}

		protected override void StartDrag(Vector2 pressPosition)
		{
			// Makes this artboard's container the selected container before the base drag starts.
			ArtboardContainer.Workspace.SelectedContainer = ArtboardContainer;
			base.StartDrag(pressPosition);
			Workspace.Transitions.Hide();
			foreach (var item in Workspace.Selection.SelectedItems)
			{
				if (item.Item.ItemType == ItemType.Artboard)
				{
					_draggingArtboards.Add(new ArtboardPosition((Artboard) item.Item));
				}
				else
				{
					_draggingItems.Add((Item) item.Item);
					item.Item.GetFocusView().IsTransformVisible = false;
				}
			}
		}

		protected override void OnEndDrag()
		{
			base.OnEndDrag();
			foreach (var draggingItem in _draggingItems)
			{
				draggingItem.GetFocusView().IsTransformVisible = true;
			}
			// Stores this dragger's final local position as the artboard position.
			_container.Artboard.ArtboardPosition = transform.localPosition;
			Workspace.Transitions.TryShow();
			// ToList gives the command its own list, so the Clear below does not empty it.
			var command = new MoveArtboardsCommand(Workspace, _draggingArtboards.ToList());
			Workspace.ExecuteCommand(command, false);
			_draggingArtboards.Clear();
			_draggingItems.Clear();
		}

		protected override void SetTargetPosition(Vector2 position)
		{
			base.SetTargetPosition(position);
			foreach (var artboardPosition in _draggingArtboards)
			{
				// The offset is the current target minus InitialDragPosition.
				artboardPosition.ApplyOffset(position - (Vector2) InitialDragPosition);
			}
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
		}
	}
}
