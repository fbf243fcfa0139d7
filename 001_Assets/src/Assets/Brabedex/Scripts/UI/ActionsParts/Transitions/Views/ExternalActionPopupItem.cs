/*
 * Popup row for an external action whose name can be edited in place. The field shows the current
 * name, and on end of edit the trimmed text becomes a rename command run through the workspace.
 * Blank input restores the old name instead. The popup closes in both cases.
 */
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Externals.Telriren.UnityUtils.Symbols.Actions;
using Brabedex.Scripts.Commands.Transitions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    public class ExternalActionPopupItem : PopupActionItem
    {
        
        private InputField _nameInputField;

        private ExternalAction ExternalAction => (ExternalAction) Data;

        protected override void Awake()
        {
            base.Awake();
            _nameInputField = this.GetComponentInChildren<InputField>("NameInputField");
            _nameInputField.onEndEdit.AddListener(OnNameEndEdit);
        }

        protected override void RefreshData()
        {
            base.RefreshData();
            // The base call sets the label first; this then fills the name field from the action.
            _nameInputField.text = ExternalAction.Name;
        }

        private void OnNameEndEdit(string value)
        {
            // Surrounding whitespace is dropped; e.g. "  Open  " becomes "Open", while "   " is
            // treated as blank.
            string newName = value.Trim();
            if (newName.IsEmpty())
            {
                // Blank input issues no command and just puts the existing name back into the
                // field.
                _nameInputField.text = ExternalAction.Name;
            }
            else
            {
                var command = new RenameExternalActionCommand(Popup.Workspace, ExternalAction, newName);
                Popup.Workspace.ExecuteCommand(command);
            }
            // Hides the popup whether or not a rename happened.
            Popup.Hide();
        }
    }
}
