// Stands in for the New UI Widgets package (not to be had): TreeViewComponentBase<TItem>, the
// component showing one row of a tree view: its node, at a depth of PaddingPerLevel a level. Its
// Toggle button (by default a child named "Toggle"), shown when the node has children, expands or
// collapses the node.
using UnityEngine.UI;

namespace UIWidgets
{
    public class TreeViewComponentBase<TItem> : ListViewItem
    {
        public float PaddingPerLevel = 30;
        public Button Toggle;

        public TreeNode<TItem> Node { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            if (Toggle == null)
            {
                Toggle = transform.Find("Toggle")?.GetComponent<Button>();
            }
            if (Toggle != null)
            {
                Toggle.onClick.AddListener(ToggleNode);
            }
        }

        public virtual void SetData(TreeNode<TItem> node, int depth)
        {
            Node = node;
            if (Toggle != null)
            {
                Toggle.gameObject.SetActive(node.Nodes != null && node.Nodes.Count > 0);
            }
            UpdateView();
        }

        protected virtual void UpdateView()
        {
        }

        protected virtual void ToggleNode()
        {
            Node.IsExpanded = !Node.IsExpanded;
        }
    }
}
