using Assets.Brabedex.Scripts.Names;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;

namespace Assets.Brabedex.Scripts.TextWorkspaceItem.Commands
{
    /// <summary>
    /// Changes a text item's text. An item that was never renamed by hand takes its new text as
    /// its name; an item of the artboard that already has that name gets another one.
    /// </summary>
    public class ChangeTextCommand : Command
    {
        private readonly TextItem _item;
        private readonly string _oldText;
        private readonly string _newText;
        private ItemAndName _oldName;
        private ItemAndName _replacedItem;

        public ChangeTextCommand(Workspace workspace, TextItem item, string oldText, string newText) : base(workspace)
        {
            _item = item;
            _oldText = oldText;
            _newText = newText;
        }

        public bool IsNameChanged { get; private set; }

        public string NewName => _item.ItemName;

        protected override void DoExecute()
        {
            _item.Text = _newText;
            IsNameChanged = !_item.WasRenamed && !string.IsNullOrEmpty(_newText) && _item.ItemName != _newText;
            if (IsNameChanged)
            {
                var names = _item.ParentArtboard.Names;
                _oldName = new ItemAndName(names, _item);
                _replacedItem = names.RenameItem(_item, _newText);
            }
        }

        protected override void DoUndo()
        {
            if (IsNameChanged)
            {
                _oldName.Apply();
                _replacedItem?.Apply();
            }
            _item.Text = _oldText;
        }
    }
}
