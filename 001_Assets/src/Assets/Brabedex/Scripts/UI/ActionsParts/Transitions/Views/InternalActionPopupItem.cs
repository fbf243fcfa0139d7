/*
 * Popup row for an internal action, with a combo box listing the target symbol's artboards.
 * Refreshing fills the list, selects the action's current artboard, and sets a caption of symbol
 * and artboard names. Choosing another artboard runs a change command through the source item's
 * workspace. It also tells the enclosing popup to ignore the next mouse click so the popup stays
 * open.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.Actions;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI.Controls;
using Brabedex.Scripts.Commands.Transitions;
using UIWidgets;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    public class InternalActionPopupItem : PopupActionItem
    {
        private ButtonComboBox _artboardComboBox;
        private TransitionActionsPopup _popup;

        private InternalAction Action => (InternalAction) Data;

        protected override void Awake()
        {
            base.Awake();
            _artboardComboBox = GetComponentInChildren<ButtonComboBox>();
            _artboardComboBox.SelectedItemChangeEvent += OnComboboxSelectionChange;
            _popup = GetComponentInParent<TransitionActionsPopup>();
        }

        protected override void RefreshData()
        {
            base.RefreshData();
            // The list order comes from ArtboardNames, and the current artboard's Index is used as
            // its position in that list.
            _artboardComboBox.DataSource = Action.Target.SymbolData.ArtboardNames.ToObservableList(true);
            _artboardComboBox.SelectedIndex = Action.Artboard.Index;
            // Caption format: dropdown glyph, space, symbol name, colon, artboard name.
            _artboardComboBox.SetText($"{Messages.DropdownCharBig} {Action.Target.SymbolName}:{Action.Artboard.ItemName}");
        }

        private void OnComboboxSelectionChange(ButtonComboBox obj)
        {
            // The artboard is looked up by the selected list item on the target symbol, not by
            // index.
            var artboard = Action.Target.Symbol.GetArtboard(_artboardComboBox.SelectedItem);
            Workspace workspace = (Workspace) Action.Source.Workspace;
            var command = new ChangeInternalActionArtboardCommand(workspace, Action, artboard);
            workspace.ExecuteCommand(command);
            // The popup's Update would otherwise treat the combo box click as a mouse press and
            // could close the popup; this makes it skip one press.
            _popup.DontCloseOnMouseClick();
        }
    }
}
