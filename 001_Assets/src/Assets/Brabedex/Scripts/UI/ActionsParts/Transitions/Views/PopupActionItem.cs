/*
 * Base popup row for one action: it shows the action's text and has a delete button. Setting Data
 * refreshes the row at once, and subclasses extend RefreshData. Delete runs a delete command
 * through the popup's workspace and then asks the popup to drop this row. The popup hides itself
 * when no rows remain.
 */
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Commands.Transitions;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    public class PopupActionItem : RectTransformBehaviour, IDataComponent<ItemActionBase>
    {
        protected TransitionActionsPopup Popup { get; private set; }
        private ItemActionBase _data;
        private Text _text;
        private Button _deleteButton;

        protected override void Awake()
        {
            base.Awake();
            _text = this.GetComponentInChildren<Text>("Text");
            _deleteButton = this.GetComponentInChildren<Button>();
            _deleteButton.onClick.AddListener(OnDeleteClick);
            // The enclosing popup is found once in Awake and serves for both the workspace and the
            // row removal.
            Popup = GetComponentInParent<TransitionActionsPopup>();
        }

        public ItemActionBase Data
        {
            get => _data;
            // Every assignment triggers RefreshData, so a subclass override sees the new action
            // already stored.
            set
            {
                _data = value;
                RefreshData();
            }
        }

        protected virtual void RefreshData()
        {
            // Needs Data to be set; the setter is the only caller here and assigns it first.
            _text.text = Data.Text;
        }

        private void OnDeleteClick()
        {
            var command = new DeleteActionCommand(Popup.Workspace, Data);
            Popup.Workspace.ExecuteCommand(command);
            // The command runs before the row is removed, so the popup lists actions only after
            // the workspace has processed the deletion.
            Popup.RemoveItem(this.Data);
        }
    }
}
