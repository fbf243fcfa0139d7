/*
 * Tests for setting properties on workspace items by name. Each test builds a text item, and
 * sometimes an artboard parent, through TestItems. The first test subscribes to both the item's
 * and the artboard's change events before it sets a value, so it can record the order in which
 * they are told. Values arrive as doubles, longs or strings and are checked against the item's
 * typed members. The last test compares two items property by property.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Xunit;

namespace Brabedex.Tests.WorkspaceItems
{
    public class ItemPropertiesTests : EngineHost
    {
        [Fact]
        public void SettingAPropertyChangesTheItemAndTellsItAndItsArtboard()
        {
            var artboard = TestItems.Artboard();
            var text = TestItems.Text();
            artboard.AddChild(text);
            var told = new List<string>();
            // Each handler records who was told and which property changed, so the assertion below
            // also checks the order: first the item, then its artboard.
            text.PropertyChangeEvent += (item, property) => told.Add("item " + property.Name);
            artboard.ItemPropertyChangeEvent += (item, property) => told.Add("artboard " + property.Name);

            text.SetPropertyValue("Text", "Hello");

            Assert.Equal("Hello", text.GetPropertyValue("Text"));
            Assert.Equal(new[] { "item Text", "artboard Text" }, told);
        }

        [Fact]
        public void ValuesAsAFileHoldsThemAreConverted()
        {
            var text = TestItems.Text();

            // Each input type differs from its target: double 12.5 becomes a float, the string
            // "-7" becomes -7f, long 20 becomes an int, and strings become a TextAnchor and a
            // bool.
            text.SetPropertyValue("X", 12.5);
            text.SetPropertyValue("Y", "-7");
            text.SetPropertyValue("FontSize", 20L);
            text.SetPropertyValue("Align", "MiddleCenter");
            text.SetPropertyValue("AlignByGeometry", "True");

            Assert.Equal(12.5f, text.X);
            Assert.Equal(-7f, text.Y);
            Assert.Equal(20, text.FontSize);
            Assert.Equal(UnityEngine.TextAnchor.MiddleCenter, text.Align);
            Assert.True(text.AlignByGeometry);
        }

        [Fact]
        public void PropertiesTheItemDoesNotHaveAreSkipped()
        {
            var text = TestItems.Text();
            var told = 0;
            text.PropertyChangeEvent += (item, property) => told++;

            // A text item has neither of these properties, so neither set stores a value or raises
            // the change event.
            text.SetPropertyValue("MaskVisible", true);
            text.SetPropertyValue("ShadowBlur", 3f);

            Assert.Null(text.GetPropertyValue("ShadowBlur"));
            Assert.Equal(0, told);
        }

        [Fact]
        public void HidingDeactivatesTheItemAndTellsOnlyOnChange()
        {
            var text = TestItems.Text();
            var told = 0;
            text.PropertyChangeEvent += (item, property) => told++;

            text.SetPropertyValue("IsHidden", true);
            // Setting the same value a second time raises no event, so the counter stays at 1.
            text.SetPropertyValue("IsHidden", true);

            Assert.False(text.gameObject.activeSelf);
            Assert.Equal(1, told);
            // The test expects the game object to stay inactive even after IsVisible is set to
            // true.
            text.IsVisible = true;
            Assert.False(text.gameObject.activeSelf);
        }
    
        [Fact]
        public void ItemsCompareEachPropertyByItsComparer()
        {
            var first = TestItems.Text();
            var second = TestItems.Text();
            // The rotations differ by exactly 360 and X differs by 0.00001, yet the assertion
            // below expects the items to count as identical.
            first.Rotation = 10f;
            second.Rotation = 370f;
            second.X = first.X + 0.00001f;
            var identical = first.IsPropertiesIdentical(second);

            // The text changes after the comparison is stored, so the stored result still reflects
            // the earlier state.
            second.Text = "Other";

            Assert.True(identical);
            Assert.Equal("Text", ItemUtil.FirstPropertyDifference(first, second).Name);
        }
    }
}
