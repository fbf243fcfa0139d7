/*
 * Links a UIWidgets TreeView to the workspace selection in both directions. Tree selections become
 * workspace selections, and workspace selection events scroll the tree to the selected item. While
 * the tree's selection is being pushed out, the _settingSelection flag blocks the index-based
 * Select and Deselect. Drag-and-drop and renaming become commands that run on the Workspace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Assets.Brabedex.Scripts.UI.Hierarchy
{

	public class HierarchyView : RectTransformBehaviour, IPointerDownHandler
	{
		
		public TreeView Tree { get; private set; }
		public Workspace Workspace { get; private set; }

		private HierarchyDropSupport _dropSupport;
		private bool _settingSelection;
		
		public void Edit(Symbol current)
		{
			Tree.RootNode = current.Root.Node.TreeNode;
		}

		protected override void Awake()
		{
			base.Awake();
			Tree = GetComponentInChildren<TreeView>();
			Tree.OnSelectObject.AddListener(OnSelectObject);
			Tree.OnDeselect.AddListener(OnDeselectItem);
			Workspace = transform.root.GetComponentInChildren<Workspace>();
			Workspace.Selection.BeforeSelectionChangeEvent += OnBeforeSelectionChange;
			Workspace.Selection.SelectionChangeEvent += OnSelectionChange;
			Workspace.Selection.ItemSelectionChangeEvent += OnItemSelectionChange;
			
			_dropSupport = GetComponentInChildren<HierarchyDropSupport>();
			_dropSupport.NodePositionChangedEvent += OnNodeDragDrop;
		}

		private void OnItemSelectionChange(ISelectable selectable)
		{
			TryShowItem(selectable);
		}

		private void TryShowItem(ISelectable selectable)
		{
			if (selectable.IsSelected)
			{
				int index = selectable.Item.GetItemTreeIndex();
				Tree.ScrollTo(index);
			}
		}

		private void OnSelectionChange()
		{
			RefreshMultipleSelection();
			if (!Workspace.Selection.IsEmpty)
			{
				ISelectable first = Workspace.Selection.SelectedItems.Last();
				TryShowItem(first);
			}
		}

		public void Update()
		{
			RefreshMultipleSelection();
		}

		private void RefreshMultipleSelection()
		{
			// Multiselect stays on only while one of HierarchyEnableMultiselectKeys is held.
			// OnBeforeSelectionChange forces it on so that a selection of many items made in code
			// can reach the tree, and OnSelectionChange then restores the value set by the keys.
			Tree.Multiple =
				ControlsConstants.HierarchyEnableMultiselectKeys.IsAnyKey();
		}

		void OnDeselectItem(int arg0, ListViewItem item)
		{
			// Deselections that happen while the workspace is changing its own selection are
			// ignored, so they are not fed back into it.
			if (Workspace.Selection.IsSelecting)
			{
				return;
			}
			HierarchyViewComponent ht = (HierarchyViewComponent) item;
			if (ht?.WorkspaceItem?.Selectable != null)
			{
				Workspace.Selection.DeselectItem(ht.WorkspaceItem.Selectable);
			}
		}

		private void OnBeforeSelectionChange()
		{
			Tree.Multiple = true;
		}

		private void OnNodeDragDrop(List<ItemBase> items, InsertPosition insertPosition)
		{
			// The command is built from the workspace's root items, found through GroupingUtil,
			// and the drop position, and it runs through Workspace.ExecuteCommand.
			var items1 = GroupingUtil.GetRootItems(Workspace);
			var command = new ChangeItemsPositionCommand(Workspace, items1, insertPosition);
			Workspace.ExecuteCommand(command);
		}

		private static void ExpandAll(TreeNode<TreeViewItem> treeNode)
		{
			// Walks from the node up through its ancestors and expands each one, stopping after
			// the root, whose Parent is null.
			while (treeNode != null)
			{
				treeNode.IsExpanded = true;
				treeNode = treeNode.Parent;
			}
		}

		private void OnSelectObject(int index)
		{
			RefreshSelection();
		}

		private void RefreshSelection()
		{
			if (Workspace.Selection.IsSelecting)
			{
				return;
			}
			// While this flag is set, Select(int) and Deselect(int) leave the tree alone, so
			// workspace updates started here cannot reselect tree rows.
			_settingSelection = true;
			List<ISelectable> items = Tree.SelectedItems.Select(i => i.Node.Item().Selectable).ToList();
			// When every selected item is on one artboard, that artboard is selected before the
			// items themselves.
			if (!items.IsEmpty() && items.IsSameArtboard())
			{
				var artboard = items.First().Item.ParentArtboard;
				Workspace.SelectArtboard(artboard, true);
			}
			Workspace.Selection.SelectItems(items);
			_settingSelection = false;
		}

		public void Select(ItemBase item)
		{
			if (item.Selectable != null)
			{
				Workspace.Select(item);
			}
			else
			{
				Workspace.Selection.ClearSelection();
			}
		}

		public void RenameItem(ItemBase item, string newName)
		{
			var command = new RenameItemCommand(Workspace, item, newName);
			Workspace.ExecuteCommand(command);
		}

		internal void Select(int index)
		{
			if (!_settingSelection)
			{
				Tree.Select(index);
			}
		}

		public void Deselect(int index)
		{
			if (!_settingSelection)
			{
				Tree.Deselect(index);
			}
		}

		/// <summary>
		/// Because this handler exists, even with an empty body, Unity's event system delivers a
		/// pointer-down here and does not pass it on to the parents.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
		}
	}

	public class NodePositionChangeData
	{
		public readonly TreeNode<TreeViewItem> Node;
		public readonly NodePositionData OldPosition;
		public readonly NodePositionData NewPosition;
		
		public NodePositionChangeData(TreeNode<TreeViewItem> node, NodePositionData oldPosition)
		{
			Node = node;
			OldPosition = oldPosition;
			// NewPosition is read from the node's current place, so this constructor is meant to
			// be called after the move.
			NewPosition = new NodePositionData(Node);
		}

		public NodePositionChangeData(TreeNode<TreeViewItem> node, NodePositionData oldPosition, NodePositionData newPosition)
		{
			Node = node;
			OldPosition = oldPosition;
			NewPosition = newPosition;
		}
	}

	public class NodePositionData
	{
		public readonly TreeNode<TreeViewItem> Parent;
		public readonly int Index;

		public NodePositionData(TreeNode<TreeViewItem> node)
		{
			Parent = node.Parent;
			// The node must have a parent; IndexOf gives -1 if the node is not in the parent's
			// Nodes.
			Index = Parent.Nodes.IndexOf(node);
		}

		public NodePositionData(TreeNode<TreeViewItem> parent, int index)
		{
			Parent = parent;
			Index = index;
		}
	}
	
}
