/*
 * Drives the bindings editing panel. It tracks one rectangle and one axis, feeds that rectangle's
 * bindings to the keyframes and properties lists, and keeps the ruler thumb, the item's scroll and
 * the preview in step. ShowBindings starts editing: it either enters at once for a selected
 * bindable rectangle, or dims the artboards and highlights the bindable rectangles until the user
 * picks one. EditBindings with null, reached from EndEditing, clears everything. Property edits
 * are turned into workspace commands: scroll-item commands for the edited item, binding commands
 * for any other item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Bindings.Properties;
using Assets.Brabedex.Scripts.Bindings.Selection;
using Assets.Brabedex.Scripts.Constants;
using Brabedex.Scripts.Extensions;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Layout;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Assets.Telriren.UnityUtils.UI.Utils;
using Brabedex.Scripts.Serialization.Items;
using Brabedex.Scripts.Commands;
using UIWidgets;
using Assets.Telriren.UnityUtils.Architecture;
using Brabedex;

namespace Assets.Brabedex.Scripts.Bindings
{
	public class BindingsView : HideablePanel
	{
		#region Fields

		/// <summary>
		/// Holds the keyframe filled by the context menu's copy action; NonSerialized keeps Unity
		/// from saving it with the component.
		/// </summary>
		[NonSerialized]
		public BindingKeyframe CopyBuffer;

		Rectangle _currentItem;
		Text _itemNameText;
		Text _directionLabel;
		private BindingTools _tools;
		private KeyframesListView _keyframesListView;
		private BindingPropertiesListView _propertiesListView;
		private Text _helpText;
		private bool _isPreparingBindings;
		private PrepareBindingsView _prepareView;
		private BindingsLimits _limits;
		/// <summary>
		/// Bindable rectangles found by ShowBindings; their highlight is switched off and the field
		/// cleared when EditBindings runs.
		/// </summary>
		private IEnumerable<Rectangle> _currentArtboardBindableObjects;
		/// <summary>
		/// True only while ApplyCurrentThumbPosition runs, so that RefreshProperty ignores calls
		/// made during that time.
		/// </summary>
		private bool _applyingThumbPositon;
		private BindingsPropertiesUpdater _propertyUpdater;
		private BindingsScrollbar _scrollbar;

		#endregion
		#region Properties

		public BindingsRuller Ruller { get; private set; }
		public Axis CurrentAxis { get; private set; }
		public Workspace Workspace { get; private set; }
		public BindingsSelection Selection { get; private set; }


		public Rectangle CurrentItem
		{
			get { return _currentItem; }
		}

		public ItemBindings CurrentBindings
		{
			get { return _currentItem.GetBindings(CurrentAxis); }
		}

		public BindingsTitle Title { get; private set; }
		public Button EndEditButton { get; private set; }

		/// <summary>
		/// While preparing, the panel waits for the user to pick a rectangle. The prepare view and
		/// the artboard dimming switch on and off together.
		/// </summary>
		public bool IsPreparingBindings
		{
			get { return _isPreparingBindings; }
			set
			{
				if(_isPreparingBindings == value) return;
				_isPreparingBindings = value;
				_prepareView.IsVisible = value;
				Workspace.ScrollableContainer.IsArtboardsDimmed = value;
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// Returns whether the panel is visible. Only in that case it shows the given message, or
		/// the default disabled-action message, so callers can refuse actions in bindings mode.
		/// </summary>
		public bool ShowNotificationIfInBindings(string message = null)
		{
			if(IsVisible)
				Workspace.NotificationView.Show(message ?? Messages.Bindings.ThisActionIsDisabledInBindingsMode, false);
			return IsVisible;
		}

		#region EditingControl

		/// <summary>
		/// Редактирование переданного элемента
		/// </summary>
		public void EditBindings(Rectangle item, Axis axis)
		{
			// The same item and axis is a no-op. A different axis on the same item still rebuilds
			// the panel.
			if(item == CurrentItem && axis == CurrentAxis) return;

			Workspace.Selection.DeselectTransition();
			IsPreparingBindings = false;
			// The previous item is cleared before CurrentAxis changes, because ClearCurrentItem
			// restores the bindings read through CurrentAxis.
			ClearCurrentItem();
			CurrentAxis = axis;
			_currentItem = item;
			HighliteBindableObjects(false);
			_currentArtboardBindableObjects = null;
			// Passing null ends editing: the name label, end button and panel are hidden, and the
			// workspace leaves bindings mode.
			bool isShow = _currentItem != null;
			if(isShow)
			{
				_itemNameText.text = _currentItem.ItemName;
				_currentItem.Selectable.IsEditingBindings = true;
				// Initial values are refreshed before Refresh hands the bindings to the lists.
				CurrentBindings.RefreshInitialValues();
				Refresh();
				_keyframesListView.ScrollTo(0);
				_propertiesListView.ScrollTo(0);
				string axisName = CurrentAxis.GetScrollAxisName(item);
				_directionLabel.text = axisName;
				_helpText.text = Messages.Bindings.SelectAnObject.FormatThis(axisName, item.ItemName);
				Title.Show(item, axis);
				_limits.Show(item, axis);
				_scrollbar.Show(item, axis);
			}

			_itemNameText.gameObject.SetActive(isShow);
			Workspace.IsEditingBindings = isShow;
			EndEditButton.gameObject.SetActive(isShow);
			Ruller.Refresh();
			IsVisible = isShow;
		}

		#endregion
		/// <summary>
		/// Editing is defined only by having a current item.
		/// </summary>
		private bool IsEditing
		{
			get { return CurrentItem != null; }
		}

		public void AddKeyframe()
		{
		}

		/// <summary>
		/// Restores the outgoing item's bindings to their initial state, then refreshes the ruler
		/// now and again on the next frame.
		/// </summary>
		private void ClearCurrentItem()
		{
			if(_currentItem != null)
			{
				_currentItem.Selectable.IsEditingBindings = false;
				CurrentBindings.RestoreInitialState();
			}

			Ruller.Refresh();
			RefreshRullerLater();
		}

		private async Task RefreshRullerLater()
		{
			await NextFrameCaller.Instance.NextFrame();
			Ruller.Refresh();
		}

		/// <summary>
		/// Does nothing when no item is being edited. Otherwise, assigning ItemBindings makes each
		/// list rebuild its rows.
		/// </summary>
		public void Refresh()
		{
			if(!IsEditing) return;
			IsVisible = true;
			var bindings = CurrentBindings;
			_keyframesListView.ItemBindings = bindings;
			_propertiesListView.ItemBindings = bindings;
			RefreshHelpVisible();
		}

		private void RefreshHelpVisible()
		{
			// The help text shows only when no item other than the edited one is selected and the
			// bindings are still empty.
			var hasValuableSelection = Workspace.Selection.SelectedItems.Any(s => s.Item != CurrentItem);
			_helpText.gameObject.SetActive(!hasValuableSelection && CurrentBindings.IsEmpty);
		}

		#region Scroll

		public float ScrollOffset
		{
			get { return Ruller.ThumbPosition; }
		}

		public object GetInitialValue(ItemBase item, string property)
		{
			// Items on another artboard return their current property value. Items on the edited
			// item's artboard return the initial value kept by the current bindings.
			if(item.ParentArtboard != CurrentItem.ParentArtboard) return item.GetPropertyValue(property);

			return CurrentBindings.GetInitialValue(item, property);
		}

		#endregion
		#region Changing

		public Command ChangeProperties(ItemBase item, params CommandPropertyValue[] properties)
		{
			Command command;
			// Edits to the edited item change its own scroll properties. Edits to any other item
			// become bindings at the current position. The command runs before it is returned.
			if(item == CurrentItem)
				command = new ChangeScrollItemPropertiesCommand(Workspace, item, CurrentAxis, properties);
			else command = new SetBindingsCommand(Workspace, CurrentItem, CurrentAxis, item, properties);
			Workspace.ExecuteCommand(command);
			return command;
		}

		public IPropertiesChangeCommand ChangeProperties(ItemPropertiesHolderBase[] properties)
		{
			// Holders whose only value points to an artboard that is no longer alive are dropped.
			// If none remain, no command runs and null is returned, but the thumb position is
			// applied again either way.
			properties = properties.Where(IsValid).ToArray();
			SetItemsBindingsCommand command = null;
			if(!properties.IsEmpty())
			{
				command = new SetItemsBindingsCommand(Workspace, CurrentItem, CurrentAxis, properties);
				Workspace.ExecuteCommand(command);
			}

			ApplyCurrentThumbPosition();
			return command;
		}

		private bool IsValid(ItemPropertiesHolderBase holder)
		{
			// Example: a holder with one SelectedArtboardReference value whose reference is not
			// alive fails. A holder with two values always passes.
			if(holder.Values.Count == 1)
			{
				var value = holder.Values.First();
				if(value.Name == ItemProperty.SelectedArtboardReference.ToString())
					if(!((ArtboardReference)value.NewValue).IsAlive)
						return false;
			}

			return true;
		}

		public IPropertyChangeCommand ChangeProperty(ItemBase item, CommandPropertyValue property)
		{
			IPropertyChangeCommand command;
			// This uses the same item split as ChangeProperties. Both command types are cast to
			// Command for execution.
			if(item == CurrentItem)
				command = new ChangeScrollItemPropertyCommand(Workspace, item, CurrentAxis, property);
			else command = new SetBindingCommand(Workspace, CurrentItem, CurrentAxis, item, property);
			Workspace.ExecuteCommand((Command)command);
			return command;
		}

		#endregion

		#region InitMethods

		/// <summary>
		/// Wires child components by type or name and finds Workspace and PrepareBindingsView as
		/// siblings, so the panel's hierarchy must contain all of them.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			gameObject.ForceComponent<BindingHotkeys>();
			_propertyUpdater = gameObject.ForceComponent<BindingsPropertiesUpdater>();

			// Escape is handled for the panel's whole lifetime through the shared hotkeys
			// singleton.
			SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(OnEscapePress,
				ControlsConstants.ExitKey);
			Ruller = GetComponentInChildren<BindingsRuller>();
			Ruller.ThumbPositionChangeEvent += OnThumbPositionChange;
			_limits = GetComponentInChildren<BindingsLimits>();
			Title = GetComponentInChildren<BindingsTitle>();
			_directionLabel = this.GetComponentInChildren<Text>("DirectionLabel");
			_itemNameText = this.GetComponentInChildren<Text>("ItemNameText");
			_tools = GetComponentInChildren<BindingTools>();
			Workspace = this.GetComponentInSibling<Workspace>();
			EndEditButton = this.GetComponentInChildren<Button>("EndEditButton");
			EndEditButton.gameObject.SetActive(false);
			EndEditButton.onClick.AddListener(OnEndEditClick);

			_keyframesListView = GetComponentInChildren<KeyframesListView>();
			_propertiesListView = GetComponentInChildren<BindingPropertiesListView>();
			_helpText = this.GetComponentInChildren<Text>("HelpText");
			_prepareView = this.GetComponentInSibling<PrepareBindingsView>(true);
			Selection = new BindingsSelection(Workspace);

			_scrollbar = this.GetComponent<BindingsScrollbar>("Scrollbar");
			Workspace.Selection.SelectionChangeEvent += OnSelectionChange;
			Workspace.Selection.ItemSelectionChangeEvent += OnItemSelectionChange;
		}

		private void OnEscapePress()
		{
			// Escape ends editing only while editing and only when the workspace selection is
			// empty.
			if(IsEditing && Workspace.Selection.IsEmpty)
				EndEditing();
		}

		protected override void Start()
		{
			base.Start();
			// The panel starts hidden until EditBindings shows it.
			IsVisible = false;
		}

		protected void Update()
		{
			// A delete key removes all selected keyframes in one command and then clears the
			// keyframe selection. Blocked hotkeys or an empty keyframe selection skip this.
			if(!Workspace.Selection.IsHotkeysBlocked && ControlsConstants.DeleteKeys.IsAnyKeyDown() && !Selection.IsEmpty)
			{
				var keyframes = Selection.SelectedItems.ToArray();
				var command = new DeleteKeyframesCommand(Workspace, keyframes);
				Workspace.ExecuteCommand(command);
				Selection.ClearSelection();
			}
		}

		protected void LateUpdate()
		{
		}

		private void OnThumbPositionChange(BindingsRuller obj)
		{
			// Moving the ruler thumb scrolls the edited item on the current axis and applies the
			// bindings again at that position.
			if(_currentItem != null)
			{
				_currentItem.Scroller.SetScroll(CurrentAxis, Ruller.ThumbPosition);
				ApplyCurrentThumbPosition();
			}
		}

		#endregion

		public void ApplyCurrentThumbPosition()
		{
			_applyingThumbPositon = true;
			// The float thumb position is truncated to int for both the bindings and the preview;
			// for example, 12.9 applies keyframes at 12.
			CurrentBindings.ApplyScrollPositon((int)Ruller.ThumbPosition);
			Workspace.Preview.ApplyBindings(_currentItem, CurrentAxis, (int)Ruller.ThumbPosition);
			_applyingThumbPositon = false;
		}

		public void EndEditing()
		{
			HighliteBindableObjects(false);
			// EditBindings(null) returns early when nothing is being edited, so the next two lines
			// reset the preparing state and the workspace mode in that case as well.
			EditBindings(null, CurrentAxis);
			IsPreparingBindings = false;
			Workspace.IsEditingBindings = false;
		}

		private void OnEndEditClick()
		{
			RunExitCommand();
		}

		public void RunExitCommand()
		{
			// Exiting goes through a command only while an item is being edited.
			if(IsEditing)
			{
				var command = new ExitBindingsCommand(Workspace);
				Workspace.ExecuteCommand(command);
			}
		}

		private void OnSelectionChange()
		{
			// While preparing, selecting exactly one rectangle with a nonzero Horizontal or
			// Vertical value enters bindings mode for it.
			if(IsPreparingBindings && Workspace.Selection.SelectedItems.Count == 1)
			{
				var item = Workspace.Selection.SelectedItems.First().Item as Rectangle;
				if(item != null)
					if(item.Horizontal != 0 || item.Vertical != 0)
						RunEnterBindingsCommand(item);
			}

			if(IsEditing)
				RefreshHelpVisible();
		}

		public void ResetView()
		{
			Ruller.Refresh();
		}

		public void ShowBindings()
		{
			Workspace.Selection.DeselectTransition();
			// This is a deferred LINQ query, so each enumeration reads the artboard again.
			_currentArtboardBindableObjects =
				Workspace.SelectedArtboard.Where(i => i is Rectangle && ((Rectangle) i).IsBindable)
					.Cast<Rectangle>();
			bool hasBindableItems = _currentArtboardBindableObjects.Any();

			var item = Workspace.Selection.SelectedItems.FirstOrDefault();
			// There are three outcomes. A single selected bindable rectangle enters editing
			// directly. No bindable rectangles shows a popup and ends editing. Otherwise the
			// rectangles are highlighted, the selection is cleared, and the pick is awaited in
			// OnSelectionChange.
			if(Workspace.Selection.SelectedItems.Count == 1 && (item?.Item as Rectangle)?.IsBindable == true)
			{
				RunEnterBindingsCommand((Item)Workspace.Selection.SelectedItems.First().Item);
			}
			else if(!hasBindableItems)
			{
				Workspace.Popups.NoBindingObjects.IsVisible = true;
				EndEditing();
			}
			else
			{
				HighliteBindableObjects(true);
				Workspace.Selection.ClearSelection();
				IsPreparingBindings = true;
			}
		}

		private void HighliteBindableObjects(bool selected)
		{
			if(_currentArtboardBindableObjects == null) return;
			foreach(var obj in _currentArtboardBindableObjects)
			{
				obj.Selectable.IsEditingBindings = selected;
			}
		}

		public void RunEnterBindingsCommand(Item item)
		{
			// Picking the item already being edited is ignored. Picking another item exits the
			// current one first, so only one item is edited at a time.
			if(IsEditing && item == _currentItem) return;
			if(IsEditing)
				RunExitCommand();
			var command = new EnterBindingsCommand(Workspace, (Rectangle)item);
			Workspace.ExecuteCommand(command);
		}

		private void OnItemSelectionChange(ISelectable selectable)
		{
			// Selecting an item while editing scrolls the properties list to a row for that item.
			if(IsEditing && selectable.IsSelected)
				_propertiesListView.ScrollTo(k => k.Item == selectable.Item);
		}

		public void RefreshProperty(ItemBase item, string property)
		{
			// Skipped while the thumb position is being applied. Otherwise the property is updated
			// and the list scrolls to its row.
			if(_applyingThumbPositon) return;
			_propertyUpdater.UpdateProperty(item, property);
			_propertiesListView.ScrollTo(k => k.Item == item && k.PropertyName == property);
		}

		public void RefreshPreviewBindings()
		{
			Workspace.Preview.RefreshBindings(CurrentItem, CurrentAxis, (int)Ruller.ThumbPosition);
		}

		#endregion
	}
}
