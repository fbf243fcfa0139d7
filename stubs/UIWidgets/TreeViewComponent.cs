// Stands in for the New UI Widgets package (not to be had): TreeViewComponent, the row of a
// TreeView: it shows the node's TreeViewItem name in Text (by default the first Text below it) and
// its icon in Icon.
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public class TreeViewComponent : TreeViewComponentBase<TreeViewItem>
    {
        public Text Text;
        public Image Icon;

        protected override void Awake()
        {
            base.Awake();
            if (Text == null)
            {
                Text = GetComponentInChildren<Text>(true);
            }
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            if (Text != null)
            {
                Text.text = Node.Item.Name;
            }
            if (Icon != null)
            {
                Icon.sprite = Node.Item.Icon;
            }
        }

        protected override void Coloring(Color primary, Color background, float fadeDuration = 0)
        {
            base.Coloring(primary, background, fadeDuration);
            if (Text != null)
            {
                Text.color = primary;
            }
        }
    }
}
