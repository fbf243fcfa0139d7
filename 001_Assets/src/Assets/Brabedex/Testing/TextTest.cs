/*
 * Drives text items through the editor UI. Each test creates one with CreateTextItemWithAltClick
 * from the BrabedexTest base, then simulates clicks, double-clicks or key presses and asserts on
 * the resulting item or selection. Steps are awaited in order, with TestBehaviour.Wait between
 * some of them to give the UI time before the next action or check.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.UnityTestTools.Mokus;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using static UnityEngine.KeyCode;
using Object = UnityEngine.Object;

namespace Assets.Brabedex.Testing
{
    public class TextTest : BrabedexTest
    {
        protected override void Awake() {
            base.Awake();
        }

        [TestMethod]
        public async Task CreateText()
        {
            await CreateTextItemWithAltClick();
            // Finds the item under ScrollContainer instead of using the creation result, so the
            // test also checks that the item was placed there.
            var textItem = ScrollContainer.transform.Get<TextItem>();
            AssertNotNull(textItem);
        }
        
        [TestMethod]
        public async Task FitToSize()
        {
            var createdItem = await CreateTextItemWithAltClick();
            AssertNotNull(createdItem);
            
            await Properties.GetComponentInChildren<Button>("AdjustSizeButton").SimulateAreaClick(1);
            
            AssertFuzzyEquals(createdItem.Width, 116, 3, "Should adjust to 116 width");
        }
        
        [TestMethod]
        public async Task EditText()
        {
            await CreateTextItemWithAltClick();
            var createdItem = ScrollContainer.transform.Get<TextItem>();
            AssertNotNull(createdItem);
            
            await TestBehaviour.Wait();
            await createdItem.gameObject.SimulateAreaDoubleClick();

            // Focus is checked only after a further wait that follows the double-click.
            await TestBehaviour.Wait();
            AssertTrue(createdItem.Input.isFocused, "Input should be focused");

            await TestBehaviour.Wait();
        }
        
        [TestMethod]
        public async Task DeleteText()
        {
            var text = await CreateTextItemWithAltClick();
            await text.SimulateAreaClick(2);
            
            await PressKey(Delete);
            
            // After Delete, the test expects the same item to still be the first selected instead
            // of being removed.
            AssertEquals(FirstSelected, text, "Text still should be selected and on artboard");
        }
        
        [TestMethod]
        public async Task AutoRename()
        {
            var text = await CreateTextItemWithAltClick();
            await text.SimulateAreaDoubleClick();

            var textValue = "huj huj huj";
            // Sets the input text directly instead of typing it. The test expects that selecting
            // the artboard afterwards copies this text into ItemName.
            text.Input.text = textValue;
            await SelectArtboard(SelectedArtboard);
            
            AssertEquals(text.ItemName, textValue, "Text should be renamed");
        }
    }
}
