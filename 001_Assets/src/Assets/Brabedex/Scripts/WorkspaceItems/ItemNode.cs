/*
 * Keeps two trees in step: the ItemNode tree of Parent and Children, and the TreeNode tree that
 * the hierarchy shows. Initialize must run before a node is added anywhere, because AddChildAt
 * inserts the child's TreeNode into this node's tree nodes. AddChildAt detaches the child from any
 * earlier parent, inserts it at a clamped index and mirrors that insert in reverse order, and
 * RemoveChild undoes both. IsSelected and IsFocused raise their events only when the value really
 * changes.
 */
using System;
using System.Collections.Generic;
using Assets.Telriren.UnityTools.UnityExtensions;
using UIWidgets;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    /// <summary>
    /// An item's place in the items tree: its parent and children nodes, its selection and focus
    /// state, and the node that shows it in the hierarchy.
    /// </summary>
    public class ItemNode
    {
        private bool _isSelected;
        private bool _isFocused;

        public event Action<ItemNode> SelectionChangeEvent;
        public event Action<ItemNode> FocusChangeEvent;

        public ItemBase Item { get; private set; }
        public ItemNode Parent { get; private set; }
        public List<ItemNode> Children { get; } = new List<ItemNode>();
        public TreeNode<TreeViewItem> TreeNode { get; private set; }

        /// <summary>
        /// Needs a parent; gives the position in the parent's Children, or -1 when the parent does
        /// not list this node.
        /// </summary>
        public int Index => Parent.IndexOf(this);

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    // Setting the same value again raises no event, so listeners hear each change
                    // once.
                    SelectionChangeEvent.Dispatch(this);
                }
            }
        }

        public bool IsFocused
        {
            get { return _isFocused; }
            set
            {
                if (_isFocused != value)
                {
                    _isFocused = value;
                    FocusChangeEvent.Dispatch(this);
                }
            }
        }

        public void Initialize(ItemBase item)
        {
            Item = item;
            // The tree node takes the item's name as it stands now, so Item must be set first.
            TreeNode = CreateTreeNode();
        }

        protected virtual TreeNode<TreeViewItem> CreateTreeNode()
        {
            return new TreeNode<TreeViewItem>(new TreeViewItem(Item.ItemName), new ObservableList<TreeNode<TreeViewItem>>(), true);
        }

        public int IndexOf(ItemNode child)
        {
            return Children.IndexOf(child);
        }

        /// <summary>
        /// Whether this node is an ancestor of the other one, at any depth
        /// </summary>
        public bool IsParentOf(ItemNode other)
        {
            for (var current = other.Parent; current != null; current = current.Parent)
            {
                if (current == this)
                    return true;
            }
            return false;
        }

        public void AddChildAt(ItemNode child, int index)
        {
            // Detaching first keeps a node in one parent only. When a node moves within the same
            // parent, the index then counts the list without it.
            child.Parent?.RemoveChild(child);
            // An index past the end appends the child: with two children, index 7 becomes 2.
            index = Math.Min(index, Children.Count);
            Children.Insert(index, child);
            child.Parent = this;
            AddToTree(child, index);
        }

        public void RemoveChild(ItemNode child)
        {
            if (Children.Remove(child))
            {
                child.Parent = null;
                RemoveFromTree(child);
            }
        }

        protected virtual void AddToTree(ItemNode item, int index)
        {
            TreeNode.Nodes.Insert(GetTreeIndex(index), item.TreeNode);
        }

        /// <summary>
        /// Where the child added at the index stands among the tree nodes: the hierarchy lists the
        /// topmost child first
        /// </summary>
        protected virtual int GetTreeIndex(int index)
        {
            // With three tree nodes already present, a child added at index 0 goes to tree index
            // 3, the end, and one added at index 3, the top, goes to tree index 0.
            return TreeNode.Nodes.Count - index;
        }

        protected virtual void RemoveFromTree(ItemNode item)
        {
            TreeNode.Nodes.Remove(item.TreeNode);
        }

        public void Destroy()
        {
            SelectionChangeEvent = null;
            FocusChangeEvent = null;
            // Only the handlers and the tree node's link to its parent are dropped. Parent and
            // Children are left as they are.
            TreeNode.Parent = null;
        }
    }
}
