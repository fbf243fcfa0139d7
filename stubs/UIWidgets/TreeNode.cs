// Stands in for the New UI Widgets package (not to be had): TreeNode<TItem>, a node of a TreeView's
// data: an item, its child nodes in an ObservableList, its parent, and whether it is expanded and
// visible. A change of the node, of its item (when the item raises PropertyChanged), of its child
// list or of any node below it raises OnChange, so a TreeView that watches the root sees every
// change of the tree. Adding a node to another node's list makes that node its parent.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace UIWidgets
{
    public class TreeNode<TItem>
    {
        private TItem _item;
        private bool _isExpanded;
        private bool _isVisible;
        private TreeNode<TItem> _parent;
        private ObservableList<TreeNode<TItem>> _nodes;
        private readonly List<TreeNode<TItem>> _watchedNodes = new List<TreeNode<TItem>>();

        public event Action OnChange;

        public TreeNode(TItem item, ObservableList<TreeNode<TItem>> nodes = null, bool isExpanded = false,
            bool isVisible = true)
        {
            _isExpanded = isExpanded;
            _isVisible = isVisible;
            Item = item;
            Nodes = nodes;
        }

        public TItem Item
        {
            get => _item;
            set
            {
                if (_item is INotifyPropertyChanged oldItem)
                {
                    oldItem.PropertyChanged -= OnItemPropertyChanged;
                }
                _item = value;
                if (_item is INotifyPropertyChanged newItem)
                {
                    newItem.PropertyChanged += OnItemPropertyChanged;
                }
                Changed();
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    Changed();
                }
            }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    Changed();
                }
            }
        }

        public ObservableList<TreeNode<TItem>> Nodes
        {
            get => _nodes;
            set
            {
                if (_nodes == value)
                {
                    return;
                }
                if (_nodes != null)
                {
                    _nodes.OnCollectionChange -= OnNodesChange;
                }
                _nodes = value;
                if (_nodes != null)
                {
                    _nodes.OnCollectionChange += OnNodesChange;
                }
                OnNodesChange();
            }
        }

        /// <summary>
        /// Setting it moves the node: out of the old parent's list and to the end of the new
        /// parent's list, which is created when the new parent has none.
        /// </summary>
        public TreeNode<TItem> Parent
        {
            get => _parent;
            set
            {
                if (_parent == value)
                {
                    return;
                }
                _parent?._nodes?.Remove(this);
                if (value != null)
                {
                    if (value.Nodes == null)
                    {
                        value.Nodes = new ObservableList<TreeNode<TItem>>();
                    }
                    value.Nodes.Add(this);
                }
            }
        }

        private void OnNodesChange()
        {
            var current = _nodes != null ? new HashSet<TreeNode<TItem>>(_nodes) : new HashSet<TreeNode<TItem>>();
            foreach (TreeNode<TItem> node in _watchedNodes)
            {
                node.OnChange -= Changed;
                if (node._parent == this && !current.Contains(node))
                {
                    node._parent = null;
                }
            }
            _watchedNodes.Clear();
            foreach (TreeNode<TItem> node in current)
            {
                node._parent = this;
                node.OnChange += Changed;
                _watchedNodes.Add(node);
            }
            Changed();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Changed();
        }

        private void Changed()
        {
            OnChange?.Invoke();
        }
    }
}
