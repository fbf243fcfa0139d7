/*
 * Editable name label above an artboard, which also serves as the artboard's selectable handle.
 * Selection and enabled state are kept in the parent ArtboardFocusView. Ending an edit in the
 * input field renames the artboard through a RenameArtboardCommand. The label's width follows the
 * artboard's world width plus a margin, and is refreshed on zoom, on width or height changes and
 * when enabled. Beginning a drag on the label hands it to the container's ArtboardDragger.
 * DoInitialize connects the listeners, and OnDestroy removes the zoom listener.
 */
using System;
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.UI.ContextMenu;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Brabedex.Scripts.Focus;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Telriren.UnityUtils.Events.Listeners;
using UnityEngine.Events;


namespace Brabedex.Scripts.UI.ArtboardParts
{
	public class ArtboardName :
		RectTransformBehaviour,
		ISelectable,
		IRectTransform,
		ISelectableProvider,
		IPointerDownHandler,
		IAllowDelete,
		IRectTransformDimensionChange,
		IBeginDragHandler
	{
		/// <summary>
		/// Margin in the artboard's local units that is added to the label width.
		/// </summary>
		private const float AdditionalWidth = 30;
		private ArtboardFocusView _focusView;
		private Image _homeIcon;


		public bool IsSelected
		{
			get { return _focusView.IsTransformVisible; }
			set
			{
				// A dimmed label cannot become selected, but deselecting always goes through.
				if (value && IsDimmed)
				{
					return;
				}
				_focusView.IsTransformVisible = value;
				Item.Node.IsSelected = value;
			}
		}

		public bool IsEnabled
		{
			get { return _focusView.IsEnabled; }
			set
			{
				_focusView.IsEnabled = value;
				if (value)
				{
					RefreshSize();
				}
			}
		}

		public string ItemName { get; set; }

		public bool IsFullCoverSelect
		{
			// Counts as full-cover select whenever the artboard node has children.
			get { return !Artboard.Node.Children.IsEmpty(); }
		}

		public ItemBase Item
		{
			get { return _focusView.Artboard; }
		}

		public ISelectable Selectable
		{
			get
			{
				return this;
			}
		}

		public Image Icon { get; private set; }

		public bool StealChildFocus
		{
			get { return false; }
		}

		Workspace Workspace
		{
			get { return _focusView.Container.Workspace; }
		}

		Artboard Artboard
		{
			get { return _focusView.Artboard; }
		}

		public InputField InputField { get; private set; }

		public bool IsDeleteAllowed
		{
			get { return false; }
		}

		public WorkspaceItemContextMenuBase ContextMenu
		{
			get { return _focusView.Container.ContextMenu; }
		}

		public bool IsEditingBindings
		{
			set { _focusView.IsEditingBindings = value; }
		}

		public bool IsDimmed
		{
			// Dimmed only while the workspace edits bindings and a different artboard is selected.
			get { return Workspace.IsEditingBindings && Workspace.SelectedArtboard != Artboard; }
		}

		public bool IsHome
		{
			get { return _homeIcon.gameObject.activeSelf; }
			set
			{
				// The home icon and the regular icon are shown one at a time. The getter reads the
				// home icon's state.
				Icon.gameObject.SetActive(!value);
				_homeIcon.gameObject.SetActive(value);
			}
		}

		/// <summary>
		/// Overrides Awake without calling base; setup is done in DoInitialize.
		/// </summary>
		protected override void Awake()
		{ }

		protected override void Start()
		{
			base.Start();
		}

		public bool ContainsMousePointer()
		{
			return RectTransform.ContainsCurrentMousePoint();
		}

		public void Focus()
		{ }

		public void Enter()
		{ }

		public void OnPointerDown(PointerEventData eventData)
		{
			RectTransform.ExecuteParentHierarchy(eventData, ExecuteEvents.pointerDownHandler);
		}

		private void OnEndEdit(string arg0)
		{
			// The name is trimmed. A command runs only when the trimmed name differs from the
			// artboard's name, and the field always gets the trimmed text ("  Main  " becomes
			// "Main").
			string value = InputField.text.Trim();
			if (value != Artboard.ItemName)
			{
				var command = new RenameArtboardCommand(Workspace, Artboard, value);
				Workspace.ExecuteCommand(command, false);
			}
			InputField.text = value;
		}

		private void RefreshSize()
		{
			// Takes the artboard's world size and adds the margin converted to world units, then
			// converts the result back to the label's local space. If the artboard scales by 2,
			// the 30 units become 60 in world space.
			Vector2 size = Artboard.RectTransform.GetWorldSize();
			float add = Artboard.RectTransform.TransformVector(new Vector3(AdditionalWidth, 0, 0)).x;
			size.x += add;
			Vector3 localSize = RectTransform.InverseTransformVector(size);
			RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, localSize.x);
		}

		protected override void OnDestroy()
		{
			// Workspace is reached through _focusView.Container, so every link is checked before
			// the zoom listener is removed.
			if (_focusView != null && _focusView.Container != null && Workspace != null)
			{
				Workspace.ScrollableContainer.ContentZoomChangeEvent -= OnZoomChanged;
			}
			base.OnDestroy();
		}

		protected override void DoInitialize()
		{
			base.DoInitialize();
			InputField = GetComponent<InputField>();
			_focusView = this.GetComponentInParentIncludeInactive<ArtboardFocusView>();
			InputField.onEndEdit.AddListener(OnEndEdit);
			Icon = GetComponent<Image>("Icon");
			_homeIcon = GetComponent<Image>("HomeIcon");
			// The first size refresh is deferred with CallLater, and only while the object is
			// active.
			if (gameObject.activeInHierarchy)
			{
				CallLater(RefreshSize);
			}
			Workspace.ScrollableContainer.ContentZoomChangeEvent += OnZoomChanged;
			Artboard.PropertyChangeEvent += OnArtboardPropertyChange;
			IsHome = Artboard.IsHome;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (_focusView != null && Artboard != null)
			{
				// A home icon that is showing stays only if the artboard is home and its parent
				// symbol is the root.
				if(IsHome)
					IsHome = Artboard.IsHome && Artboard.ParentSymbol.IsRoot;
			}
		}

		private void OnArtboardPropertyChange(ItemBase arg1, ItemPropertyData property)
		{
			// Width or Height changes refresh the label width; an IsHome change switches the icon.
			if (property.Name == ItemProperty.Width.ToString() || property.Name == ItemProperty.Height.ToString())
			{
				RefreshSize();
			}
			if (property.Name == ItemProperty.IsHome.ToString())
			{
				IsHome = (bool) property.GetValue(Artboard);
			}
		}

		private void OnZoomChanged(float obj)
		{
			RefreshSize();
		}

		public void OnRectTransformDimensionChange()
		{
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			// A drag starts only when the name is not being edited and the label is not dimmed. It
			// uses the original press position.
			if (!InputField.isFocused && !IsDimmed)
			{
				_focusView.Container.ViewContainer.Dragger.BeginDrag(eventData.pressPosition);
			}
		}

		RectTransform IRectTransform.RectTransform
		{
			get { return RectTransform; }
		}
	}
}
