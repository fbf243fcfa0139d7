/*
 * Checks the undo and redo history of CommandsManager. Each test puts a text into an artboard,
 * makes a fresh manager and runs Change commands through it. Each Change sets one named property
 * from an old value to a new one. Each test then walks the history back and forth and asserts the
 * text's values, the manager's flags and step, the events raised and which commands were disposed.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UndoRedo;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;
using Brabedex.Tests.WorkspaceItems;
using Xunit;

namespace Brabedex.Tests.Commands
{
    public class CommandsManagerTests : EngineHost
    {
        // The selection that commands keep lives in the Main scene's workspace; here there is none.
        private class Change : ChangeItemPropertiesCommand
        {
            /// <summary>
            /// Set only by the Dispose override below, so a test can tell whether the manager
            /// disposed a command it dropped from its history.
            /// </summary>
            public bool IsDisposed;

            /// <summary>
            /// The property name and its two values go into one CommandPropertyValue; the base's
            /// first argument is passed as null.
            /// </summary>
            public Change(ItemBase item, string property, object oldValue, object newValue)
                : base(null, item, new CommandPropertyValue(property, oldValue, newValue))
            {
            }

            protected override bool KeepSelection => false;

            /// <summary>
            /// Records the call instead of running the base's dispose work, which leaves the flag
            /// as the only effect a test can observe.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                IsDisposed = true;
            }
        }

        /// <summary>
        /// The artboard parents the text, so the text's ParentArtboard is set when a test
        /// subscribes to that artboard's events.
        /// </summary>
        private static Assets.Brabedex.Scripts.TextWorkspaceItem.TextItem TextInArtboard()
        {
            var artboard = TestItems.Artboard();
            var text = TestItems.Text();
            artboard.AddChild(text);
            return text;
        }

        [Fact]
        public void UndoAndRedoWalkThePropertyChangesBackAndForth()
        {
            var text = TextInArtboard();
            var manager = new CommandsManager();

            manager.ExecuteCommand(new Change(text, "Text", text.Text, "First"));
            manager.ExecuteCommand(new Change(text, "FontSize", text.FontSize, 30));
            manager.Undo();
            manager.Undo();
            // Read after both undos, so it holds the values from before either change was made.
            var original = (text.Text, text.FontSize);
            manager.Redo();

            Assert.Equal(("Type something", 14), original);
            Assert.Equal(("First", 14), (text.Text, text.FontSize));
            Assert.True(manager.CanUndo);
            Assert.True(manager.CanRedo);
            // Two executes take the step to 2, two undos take it to 0, and one redo takes it to 1,
            // so one command remains on each side.
            Assert.Equal(1, manager.Step);
        }

        [Fact]
        public void ANewCommandDropsAndDisposesTheUndoneOnes()
        {
            var text = TextInArtboard();
            var manager = new CommandsManager();
            var undone = new Change(text, "Text", text.Text, "Undone");
            manager.ExecuteCommand(undone);
            manager.Undo();

            // Executing while an undone command waits for a redo cuts that command from the
            // history and disposes it.
            manager.ExecuteCommand(new Change(text, "Text", text.Text, "Kept"));

            Assert.False(manager.CanRedo);
            Assert.True(undone.IsDisposed);
            Assert.Equal("Kept", text.Text);
        }

        [Fact]
        public void EveryStepIsToldToTheManagerAndTheArtboard()
        {
            var text = TextInArtboard();
            var manager = new CommandsManager();
            var told = new List<Command>();
            var boundsChanges = 0;
            manager.ChangeEvent += told.Add;
            text.ParentArtboard.BoundsChangedEvent += a => boundsChanges++;
            var change = new Change(text, "X", text.X, 40f);

            manager.ExecuteCommand(change);
            manager.Undo();
            manager.Redo();

            // The same instance is reported once for each execute, undo and redo, and the
            // artboard's bounds event fires once for each of them too.
            Assert.Equal(new Command[] { change, change, change }, told);
            Assert.Equal(3, boundsChanges);
            Assert.Equal(40f, text.X);
        }
    }
}
