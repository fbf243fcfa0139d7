/*
 * Shared base for the lists in the bindings panel. Assigning ItemBindings makes the subclass
 * rebuild its rows through RefreshData, and the list also rebuilds and updates its scroll whenever
 * the workspace selection changes while bindings are being edited. Awake finds the owning
 * BindingsView, and Start subscribes to selection changes.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Bindings.Data;
using Brabedex.Scripts.Extensions;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Util;
using UIWidgets;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Brabedex.Scripts.Bindings
{
	/// <summary>
	/// Базовый класс списков биндингов
	/// </summary>
	public abstract class BindingsListViewBase<TComponent, TData> : ListViewCustomBase<TComponent, TData>
		where TComponent : ListViewItem<TData>
	{
		#region Fields

		/// <summary>
		/// Gates the selection-change subscription in Start through its Use call.
		/// </summary>
		private readonly Flag _addChangeListener = new Flag(true);
		private ItemBindings _itemBindings;

		#endregion
		#region Properties

		protected BindingsView Bindings { get; private set; }
		public ItemBindings ItemBindings
		{
			get { return _itemBindings; }
			set
			{
				_itemBindings = value;
				RefreshData();
			}
		}

		#endregion
		#region Methods

		protected abstract void RefreshData();

		/// <summary>
		/// Returns true only when something is selected, the first selected item is not the item
		/// being edited, and the current bindings are not yet bound to that item. selectedItem is
		/// that first item whenever the selection is non-empty, and null otherwise.
		/// </summary>
		protected bool ShouldAddDummyItem(List<PropertyKeyframesBase> data, out ItemBase selectedItem)
		{

			bool result = false;
			selectedItem = null;
			if(!Bindings.Workspace.Selection.IsEmpty)
			{
				selectedItem = Bindings.Workspace.Selection.SelectedItems.First().Item;
				result = selectedItem != Bindings.CurrentItem && !ItemBindings.IsBindedTo(selectedItem);
			}
			return result;
		}

		#region InitMethods

		protected override void Awake()
		{
			// Bindings is set before base.Awake runs.
			Bindings = GetComponentInParent<BindingsView>();
			base.Awake();
		}

		public override void Start()
		{
			base.Start();
			// The subscription is made only when a workspace was found.
			if(Bindings.Workspace != null && _addChangeListener.Use())
				Bindings.Workspace.Selection.SelectionChangeEvent += OnSelectionChange;
			ScrollRect.onValueChanged.AddListener(OnScroll);
		}

		private void OnScroll(Vector2 arg0)
		{
		}

		#endregion


		private void OnSelectionChange()
		{
			// Selection changes outside binding editing are ignored.
			if(!Bindings.Workspace.IsEditingBindings) return;
			RefreshData();
			ScrollUpdate();
		}

		#endregion
	}
}
