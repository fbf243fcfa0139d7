// Stands in for the New UI Widgets package (not to be had): TreeViewCustom<TComponent, TItem>, a
// list view of a tree. It watches RootNode and, on every change of the tree, flattens it into its
// DataSource: each visible node below the root in order, followed by its children when it is
// expanded, with its depth (0 for the root's children). Setting Nodes puts them under a new root.
using System.Collections.Generic;
using System.Linq;

namespace UIWidgets
{
    public class TreeViewCustom<TComponent, TItem> : ListViewCustom<TComponent, ListNode<TItem>>
        where TComponent : TreeViewComponentBase<TItem>
    {
        private TreeNode<TItem> _rootNode;
        private bool _isFlattening;
        private bool _needFlatten;

        public TreeNode<TItem> RootNode
        {
            get => _rootNode;
            set
            {
                if (_rootNode != null)
                {
                    _rootNode.OnChange -= Flatten;
                }
                _rootNode = value;
                if (_rootNode != null)
                {
                    _rootNode.OnChange += Flatten;
                }
                Flatten();
            }
        }

        public ObservableList<TreeNode<TItem>> Nodes
        {
            get => _rootNode?.Nodes;
            set => RootNode = new TreeNode<TItem>(default(TItem), value, true);
        }

        public List<TreeNode<TItem>> SelectedNodes => SelectedItems.Select(n => n.Node).ToList();

        protected override void SetData(TComponent component, ListNode<TItem> item)
        {
            base.SetData(component, item);
            component.SetData(item.Node, item.Depth);
        }

        protected override int IndexOfItem(ListNode<TItem> item)
        {
            return DataSource.FindIndex(n => n.Node == item.Node);
        }

        private void Flatten()
        {
            // A change made while the rows are being refreshed flattens the tree once more after.
            if (_isFlattening)
            {
                _needFlatten = true;
                return;
            }
            _isFlattening = true;
            do
            {
                _needFlatten = false;
                var rows = new List<ListNode<TItem>>();
                if (_rootNode?.Nodes != null)
                {
                    AddRows(_rootNode.Nodes, 0, rows);
                }
                SetNewItems(new ObservableList<ListNode<TItem>>(rows));
            }
            while (_needFlatten);
            _isFlattening = false;
        }

        private static void AddRows(IEnumerable<TreeNode<TItem>> nodes, int depth, List<ListNode<TItem>> rows)
        {
            foreach (TreeNode<TItem> node in nodes)
            {
                if (!node.IsVisible)
                {
                    continue;
                }
                rows.Add(new ListNode<TItem>(node, depth));
                if (node.IsExpanded && node.Nodes != null)
                {
                    AddRows(node.Nodes, depth + 1, rows);
                }
            }
        }
    }
}
