// Stands in for the New UI Widgets package (not to be had): TreeView, the tree view of
// TreeViewItem nodes shown by TreeViewComponent rows.
namespace UIWidgets
{
    public class TreeView : TreeViewCustom<TreeViewComponent, TreeViewItem>
    {
    }
}
