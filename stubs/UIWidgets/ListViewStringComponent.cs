// Stands in for the New UI Widgets package (not to be had): ListViewStringComponent, the row of a
// ListView: it shows its string in Text (by default the first Text below it).
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public class ListViewStringComponent : ListViewItem
    {
        public Text Text;

        protected override void Awake()
        {
            base.Awake();
            if (Text == null)
            {
                Text = GetComponentInChildren<Text>(true);
            }
        }

        public void SetData(string text)
        {
            Text.text = text;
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
