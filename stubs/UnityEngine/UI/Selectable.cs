// Stand-in for the Unity engine: UnityEngine.UI.Selectable, the base of the interactive UI components.
// Holds interactable, colours and navigation; a left press selects it through the EventSystem.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Colours are stored but never applied: the pointer and selection handlers are empty, whereas
    /// Unity tracks pointer state and runs the colour transition on targetGraphic.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        private bool _interactable = true;
        private Graphic _targetGraphic;
        private ColorBlock _colors = ColorBlock.defaultColorBlock;
        private Navigation _navigation = Navigation.defaultNavigation;

        protected Selectable()
        {
        }

        public bool interactable
        {
            get { return _interactable; }
            set
            {
                if (_interactable == value)
                {
                    return;
                }
                _interactable = value;
                if (!_interactable && EventSystem.current != null
                    && EventSystem.current.currentSelectedGameObject == gameObject)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                }
            }
        }

        public Graphic targetGraphic
        {
            get { return _targetGraphic; }
            set { _targetGraphic = value; }
        }

        public Image image
        {
            get { return _targetGraphic as Image; }
            set { _targetGraphic = value; }
        }

        public ColorBlock colors
        {
            get { return _colors; }
            set { _colors = value; }
        }

        public Navigation navigation
        {
            get { return _navigation; }
            set { _navigation = value; }
        }

        // Interactable when it is, and no CanvasGroup above it (up to one that ignores its parents) forbids it.
        public virtual bool IsInteractable()
        {
            // This walks the CanvasGroups on every call, while Unity caches the result when a
            // CanvasGroup changes.
            if (!_interactable)
            {
                return false;
            }
            Transform current = transform;
            while (current != null)
            {
                bool ignoreParents = false;
                foreach (CanvasGroup group in current.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                    ignoreParents |= group.ignoreParentGroups;
                }
                if (ignoreParents)
                {
                    break;
                }
                current = current.parent;
            }
            return true;
        }

        /// <summary>
        /// Unity's Select skips the call while the EventSystem is already selecting, and this one
        /// does not.
        /// </summary>
        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (IsInteractable() && navigation.mode != Navigation.Mode.None)
            {
                Select();
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }
    }
}
