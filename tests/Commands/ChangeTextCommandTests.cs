/*
 * These tests check that a ChangeTextCommand names its text item after the new text, unless the
 * item was renamed by hand, and that undo brings back both the text and every name it touched. Two
 * text items share one artboard, and the second is named "Hello" through the artboard's names
 * before each test. The commands run through a CommandsManager without a workspace, using a
 * subclass that keeps no selection.
 */
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.TextWorkspaceItem.Commands;
using Assets.Brabedex.Scripts.UndoRedo;
using Brabedex.Tests.WorkspaceItems;
using Xunit;

namespace Brabedex.Tests.Commands
{
    public class ChangeTextCommandTests : EngineHost
    {
        // The selection that commands keep lives in the Main scene's workspace; here there is none.
        private class ChangeText : ChangeTextCommand
        {
            /// <summary>
            /// The item's current text is passed as the old text, which undo puts back.
            /// </summary>
            public ChangeText(TextItem item, string newText) : base(null, item, item.Text, newText)
            {
            }

            protected override bool KeepSelection => false;
        }

        private readonly TextItem _text = TestItems.Text();
        private readonly TextItem _other = TestItems.Text();
        private readonly CommandsManager _manager = new CommandsManager();

        public ChangeTextCommandTests()
        {
            var artboard = TestItems.Artboard();
            artboard.AddChild(_text);
            artboard.AddChild(_other);
            artboard.Names.RenameItem(_other, "Hello");
        }

        [Fact]
        public void TextNamesItsItemAndUndoGivesBothNamesBack()
        {
            _manager.ExecuteCommand(new ChangeText(_text, "Hello"));
            // The names are captured before the undo, because the undo changes them.
            var names = (_text.ItemName, _other.ItemName);
            _manager.Undo();

            // The changed item takes the name "Hello", and the item that already had it is renamed
            // "Hello1".
            Assert.Equal(("Hello", "Hello1"), names);
            Assert.Equal(("Text", "Hello"), (_text.ItemName, _other.ItemName));
            // "Type something" is expected as the item's starting text, so the undo must bring it
            // back.
            Assert.Equal("Type something", _text.Text);
        }

        [Fact]
        public void ItemRenamedByHandKeepsItsName()
        {
            // Marked as renamed by hand, the item keeps its name, and only its text changes.
            _text.WasRenamed = true;

            _manager.ExecuteCommand(new ChangeText(_text, "Hello"));

            Assert.Equal("Hello", _text.Text);
            Assert.Equal("Text", _text.ItemName);
            Assert.Equal("Hello", _other.ItemName);
        }
    }
}
