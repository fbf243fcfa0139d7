/*
 * The view of a context menu entry: shows its label; a click runs its action and closes the
 * menu, or, for an entry with children, opens its submenu, as does the pointer coming onto it.
 */
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls.Menu
{
    public class ContextMenuItem : RectTransformBehaviour, IDataComponent<ContextMenuItemData>, IPointerClickHandler, IPointerEnterHandler
    {
        private ContextMenuItemData _data;

        public ContextMenuItemData Data
        {
            get => _data;
            set
            {
                _data = value;
                var label = GetComponentInChildren<Text>(true);
                if (label != null)
                {
                    label.text = value.Name;
                }
                var selectable = GetComponent<Selectable>();
                if (selectable != null)
                {
                    selectable.interactable = value.IsInteractable;
                }
            }
        }

        private bool HasSubmenu => _data != null && _data.Children.Count > 0;

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (_data != null && _data.IsInteractable)
            {
                GetComponentInParent<ContextMenu>().ShowSubmenu(this);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_data == null || !_data.IsInteractable)
            {
                return;
            }
            var menu = GetComponentInParent<ContextMenu>();
            if (HasSubmenu)
            {
                menu.ShowSubmenu(this);
                return;
            }
            menu.Hide();
            _data.Action?.Invoke();
        }
    }
}
