/*
 * Fills the keyframes list from the current bindings and adds the context menu for each keyframe
 * view. The list shows the keyframe groups the bindings return for the view, plus a placeholder
 * row for a selected, unbound item when ShouldAddDummyItem allows it. The menu can copy a keyframe
 * into BindingsView.CopyBuffer, paste its value onto keyframes of the same property, or reset a
 * keyframe to the property's initial value; each change runs as a ChangeKeyframeCommand.
 */
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.UI.ContextMenu;
using UIWidgets;

namespace Assets.Brabedex.Scripts.Bindings
{
	public class KeyframesListView : BindingsListViewBase<KeyframesListViewItem, PropertyKeyframesBase>
	{
		#region Methods

		protected override void RefreshData()
		{
			var newData = ItemBindings.GetPropertiesKeyframesForView();

			ItemBase item;
			// The placeholder goes after the real rows, and the list is replaced as a whole.
			if(ShouldAddDummyItem(newData, out item))
				newData.Add(new DummyBindingKeyframes(ItemBindings, item));

			SetNewItems(new ObservableList<PropertyKeyframesBase>(newData));
		}

		#region InitMethods

		public override void Start()
		{
			base.Start();
		}
		#endregion

		#endregion
	}

	public class KeyframeContextMenu : ContextMenuEnabledItemBase
	{
		private KeyframeView _keyframe;
		private ContextMenuItemData _setInitialValue;
		private ContextMenuItemData _paste;

		protected override Brabedex.Scripts.UI.Workspace Workspace
		{
			get { return _keyframe.Workspace; }
		}

		protected override void Awake()
		{
			base.Awake();
			_keyframe = GetComponent<KeyframeView>();
			Add(Messages.ContextMenu.Copy, Copy);
			_paste = Add(Messages.ContextMenu.Paste, Paste);
			_setInitialValue = Add(Messages.Bindings.ResetValue, SetInitialValue);
		}

		protected override void OnContextMenuShow()
		{
			base.OnContextMenuShow();
			// Reset is enabled only when the keyframe's value differs from the initial value. The
			// static Equals compares boxed values by content.
			_setInitialValue.IsInteractable = !Equals(GetInitialValue(), _keyframe.Data.BindedValue);
			// Paste is enabled only when the buffer holds a keyframe of the same property name.
			// With an empty buffer, the comparison is against null.
			_paste.IsInteractable = _keyframe.Bindings.CopyBuffer?.Parent.PropertyName == _keyframe.Data.Parent.PropertyName;
		}

		private void SetInitialValue()
		{
			var oldValue = GetInitialValue();
			RunChangeValueCommand(oldValue);
		}

		private void RunChangeValueCommand(object value)
		{
			var command = new ChangeKeyframeCommand(Workspace, _keyframe.Data, value);
			Workspace.ExecuteCommand(command);
		}

		private object GetInitialValue()
		{
			return _keyframe.Data.Parent.Bindings.GetInitialValue(_keyframe.Data.Parent.Item, _keyframe.Data.Parent.PropertyName);
		}

		private void Copy()
		{
			// The buffer stores the result of Data.Clone rather than the keyframe itself.
			_keyframe.Bindings.CopyBuffer = _keyframe.Data.Clone();
		}

		private void Paste()
		{
			// Only the buffered value is written into this keyframe.
			RunChangeValueCommand(_keyframe.Bindings.CopyBuffer.BindedValue);
		}
	}
}
