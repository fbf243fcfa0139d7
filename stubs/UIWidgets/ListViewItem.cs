// Stands in for the New UI Widgets package (not to be had): ListViewItem, the base of the
// components that show one item of a list view. The list view sets Index and listens to the
// item's clicks and pointer enter and exit, which select and highlight it; a click with a
// click count of two also raises onDoubleClick with the index.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UIWidgets
{
    public class ListViewItemClick : UnityEvent<int>
    {
    }

    public class ListViewItem : UIBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler,
        ISelectHandler
    {
        public Image Background;
        public ListViewItemClick onDoubleClick = new ListViewItemClick();

        internal event Action<ListViewItem> Click;
        internal event Action<ListViewItem> PointerEnter;
        internal event Action<ListViewItem> PointerExit;

        public int Index { get; set; } = -1;

        public RectTransform RectTransform => transform as RectTransform;

        protected override void Awake()
        {
            base.Awake();
            if (Background == null)
            {
                Background = GetComponent<Image>();
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Click?.Invoke(this);
            if (eventData.clickCount == 2)
            {
                onDoubleClick.Invoke(Index);
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            PointerEnter?.Invoke(this);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            PointerExit?.Invoke(this);
        }

        /// <summary>
        /// Selection by the event system (keyboard focus) is not list selection: a click selects.
        /// </summary>
        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        internal void ApplyColoring(Color primary, Color background)
        {
            Coloring(primary, background);
        }

        protected virtual void Coloring(Color primary, Color background, float fadeDuration = 0)
        {
            if (Background != null)
            {
                Background.color = background;
            }
        }
    }
}
