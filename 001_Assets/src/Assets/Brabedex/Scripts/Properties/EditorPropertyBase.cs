/*
 * Base class for each property editor inside an EditorView. In Awake it registers with the parent
 * EditorView under PropertyName, fills its label and finds the parent PropertiesView, which
 * supplies the workspace and receives every change. Values move in two directions. Incoming values
 * go through the Value setter, which stores them via ProcessValue and calls OnItemValueChanged
 * while IsChangingValue is set. User edits go through ChangeValue, which stores the value without
 * notification and forwards it to PropertiesView.ChangeValues.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.UndoRedo;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;
using Workspace = Assets.Brabedex.Scripts.UI.Workspace;

// ReSharper disable once CheckNamespace
namespace Assets.Brabedex.Scripts.Properties
{
	public abstract class EditorPropertyBase : BehaviourBase
	{
		/// <summary>
		/// This is the registration key in EditorView. Registration uses Dictionary.Add, so two
		/// editors in one view cannot share a name.
		/// </summary>
		public string PropertyName;

		private object _value;

		protected abstract void OnItemValueChanged();

		protected EditorView ItemView { get; private set; }
		protected Text Label { get; private set; }
		protected PropertiesView PropertiesView { get; private set; }

		protected Workspace Workspace
		{
			get { return PropertiesView.Workspace; }
		}

		/// <summary>
		/// It is true only inside the Value setter. Subclasses check it to ignore UI callbacks
		/// caused by their own refresh.
		/// </summary>
		protected bool IsChangingValue { get; private set; }

		public object Value
		{
			get { return _value; }
			set
			{
				IsChangingValue = true;
				SetValueSilent(value);
				OnItemValueChanged();
				IsChangingValue = false;
			}
		}

		public void TestChangeValue(object value)
		{
			ChangeValue(value);
		}

		protected void SetValueSilent(object value)
		{
			_value = ProcessValue(value);
		}

		protected virtual object ProcessValue(object value)
		{
			return value;
		}

		/// <summary>
		/// IsBindingEnabled is read from the first selected item's property attribute. The
		/// selection must therefore be non-empty, and that item must have a property named
		/// PropertyName.
		/// </summary>
		protected void ChangeValue(object value, bool commitCommand = true)
		{
			bool isBindingEnabled = Workspace.Selection.SelectedItems.First().Item.Properties[PropertyName].Attribute.IsBindingEnabled;
			SetValueSilent(value);
			ChangeValue(PropertyName, value, commitCommand, isBindingEnabled);
		}

		protected void ChangeValue(string propertyName, object value, bool commitCommand = true, bool isBindable = true)
		{
			// The change is sent as a one-entry array with a null old value.
			ChangeValues(new [] {new CommandPropertyValue(propertyName, null, value) }, commitCommand, isBindable);
		}

		protected void ChangeValues(CommandPropertyValue[] values, bool commitCommand = true, bool isBindable = true)
		{
			PropertiesView.ChangeValues(values, commitCommand, isBindable);
		}

		protected void CommitCommand()
		{
			PropertiesView.CommitCommand();
		}

		/// <summary>
		/// PropertyName must already be set, for example serialized, because RegisterView and the
		/// label lookup use it here.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			ItemView = GetComponentInParent<EditorView>();
			ItemView.RegisterView(this);
			Label = GetLabel();
			// Editors whose GetLabel returns null get no label text.
			if (Label != null)
			{
				string label = ItemUtil.GetPropertyLabel(PropertyName);
				Label.text = label;
			}
			PropertiesView = GetComponentInParent<PropertiesView>();
		}

		protected virtual Text GetLabel()
		{
			// Looks for a child Text named "Label". Subclasses without a label override this to
			// return null.
			return this.GetComponentInChildren<Text>("Label", true);
		}

		/// <summary>
		/// Empty by default. EditorView calls it on every editor so that an editor can append extra
		/// changes to result.
		/// </summary>
		public virtual void AddAdditionalProperties(CommandPropertyValue[] values, List<CommandPropertyValue> result)
		{

		}

		/// <summary>
		/// Called by EditorView on every registered editor when the view is hidden.
		/// </summary>
		public virtual void OnHide()
		{

		}

		/// <summary>
		/// Called by EditorView.RefreshAll just before the new value is pushed in.
		/// </summary>
		public virtual void Refresh()
		{

		}
	}
}
