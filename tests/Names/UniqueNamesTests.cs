/*
 * Tests UniqueNames with a bare INamedItem, so only its naming rules are in play. A taken name
 * gets a number after the highest one, and a rename onto a taken name moves the holder aside. That
 * rename returns a value whose Apply restores the holder's name, and renaming an item that was
 * never added throws.
 */
using Assets.Brabedex.Scripts.Names;
using Xunit;

namespace Brabedex.Tests.Names
{
    public class UniqueNamesTests
    {
        private class Named : INamedItem
        {
            public string ItemName { get; set; }
        }

        [Fact]
        public void TakenNameGetsTheNextNumberAfterTheHighest()
        {
            var names = new UniqueNames();
            names.AddItem(new Named { ItemName = "Rectangle" });
            names.AddItem(new Named { ItemName = "Rectangle9" });
            names.AddItem(new Named { ItemName = "Rectangle10" });

            var added = new Named { ItemName = "Rectangle" };
            // Worked: Rectangle, Rectangle9 and Rectangle10 are taken, and 10 is the highest
            // number, so the added item becomes Rectangle11 rather than the free Rectangle1.
            names.AddItem(added);

            Assert.Equal("Rectangle11", added.ItemName);
            Assert.Same(added, names.GetItem("Rectangle11"));
        }

        [Fact]
        public void RenameOntoATakenNameMovesTheOtherAndUndoGivesItBack()
        {
            var names = new UniqueNames();
            var first = new Named { ItemName = "Button" };
            var second = new Named { ItemName = "Label" };
            names.AddItem(first);
            names.AddItem(second);

            // second takes Button, and first is moved to Button1.
            var replaced = names.RenameItem(second, "Button");

            Assert.Same(second, names.GetItem("Button"));
            Assert.Equal("Button1", first.ItemName);
            // second is renamed back first, freeing Button, so Apply can give it back to first.
            names.RenameItem(second, "Label");
            replaced.Apply();
            Assert.Equal("Button", first.ItemName);
            Assert.Same(first, names.GetItem("Button"));
        }

        [Fact]
        public void RenamingAnItemThatIsNotThereFails()
        {
            Assert.Throws<NamesException.ItemDoesNotExist>(() => new UniqueNames().RenameItem(new Named { ItemName = "Ghost" }, "Other"));
        }
    }
}
