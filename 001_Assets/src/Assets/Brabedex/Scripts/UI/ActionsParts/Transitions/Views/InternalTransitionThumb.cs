/*
 * Clickable thumb at the start of an internal transition that toggles the selection of its item's
 * actions. The first click selects them and opens the actions popup anchored on the thumb; a click
 * while they are selected deselects them. Selection appearance is delegated to the attached
 * PlaceholderColors.
 */
using Brabedex.Scripts.UI.ActionParts.Transitions.Views.Lines;
using Brabedex.Scripts.UI.Styles;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    public class InternalTransitionThumb : RectTransformBehaviour, IActionView, IPointerDownHandler, IPointerClickHandler
    {
        private PlaceholderColors _colors;
        private ItemBase _item;
        private Workspace _workspace;

        public bool IsSelected
        {
            // Reads and writes go straight to PlaceholderColors, which holds the state and the
            // highlight.
            get => _colors.IsSelected;
            set => _colors.IsSelected = value;
        }

        protected override void Awake()
        {
            base.Awake();
            _colors = this.GetComponent<PlaceholderColors>();
        }

        public void Initialize(Workspace workspace, ItemBase item)
        {
            _item = item;
            _workspace = workspace;
        }
        
        public void OnPointerClick(PointerEventData eventData)
        {
            // Branches on the item's actions, not on this thumb's own IsSelected.
            if (!_item.Actions.IsSelected)
            {
                _workspace.Selection.SelectTransition(_item.Actions);
                _workspace.Popups.TransitionActions.Show(_item.Actions, RectTransform);
            }
            else
            {
                _workspace.Selection.DeselectTransition();
            }
        }

        /// <summary>
        /// Left empty; implementing the pointer-down interface makes Unity deliver the press to
        /// this object instead of a pointer-down handler further up the hierarchy.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
        }
    }
}
