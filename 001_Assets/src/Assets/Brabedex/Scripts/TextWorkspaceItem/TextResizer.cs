using Assets.Telriren.UnityUtils.UI;

namespace Assets.Brabedex.Scripts.TextWorkspaceItem
{
    /// <summary>
    /// While enabled, keeps a text item as large as the text it shows, so the box grows while
    /// the text is typed.
    /// </summary>
    public class TextResizer : RectTransformBehaviour
    {
        private TextItem _item;

        protected override void Awake()
        {
            base.Awake();
            _item = GetComponent<TextItem>();
        }

        public void RefreshSize()
        {
            _item.Resize(_item.GetAdjustedSize());
        }

        public void LateUpdate()
        {
            RefreshSize();
        }
    }
}
