/*
 * One row in the actions panel, holding an ActionId. Pressing it hands the row to the parent
 * Actions, which starts the drag and draws the arrow from ArrowStartPosition. Setting ActionId
 * runs Initialize again, so the row updates to its new action.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.UndoRedo.Actions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    [ResourcesPath("Prefabs/UI/Actions/ActionToggle")]
    public class ActionToggle : ToggleParts, IPointerDownHandler, IPointerUpHandler
    {
        private Actions _actions;
        private ActionId _actionId;

        public Vector2 ArrowStartPosition
        {
            // The arrow starts from the world position of the toggle's background graphic.
            get { return Background.rectTransform.position; }
        }

        public ActionId ActionId
        {
            get { return _actionId; }
            set
            {
                _actionId = value;
                Initialize();
            }
        }

        public void SetText(string value)
        {
            Label.text = value;
        }

        public bool IsOn
        {
            get { return Toggle.isOn; }
            set
            {
                // The setter skips a missing Toggle, so IsOn can be set safely before the toggle
                // is wired up; the getter has no such check.
                if (Toggle != null) 
                    Toggle.isOn = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Every toggle must sit under an Actions object, or the pointer-down handler has
            // nothing to call.
            _actions = GetComponentInParent<Actions>();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _actions.StartDragAction(this);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
