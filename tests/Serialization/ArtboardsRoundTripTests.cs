/*
 * Checks that a text item's data survives a JSON round trip inside an artboards tree, and that
 * pasting it back restores its persistent properties and id. SavedText builds a text item under an
 * artboard. RoundTrip wraps the item's serialized data in an ArtboardData named "Home", puts that
 * under an ArtboardsRootData, and sends it through SerializeToText and DeserializeText. Paste
 * takes the single child of "Home" and pastes it into a fresh text item that the config maps to
 * the saved item's name. The last test round-trips an artboard transition and resolves its target
 * through an artboard registered on the config.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.CopyPaste.Items;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Serialization;
using Brabedex.Tests.WorkspaceItems;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Serialization
{
    // A symbol's properties and a live artboard's look come from the Main scene's resources, so the
    // artboards' tree is written here as a symbol holds it, around a live text item's data.
    public class ArtboardsRoundTripTests : EngineHost
    {
        /// <summary>
        /// The values set here are the ones the tests check after pasting: Text is the property the
        /// second test ignores, and FontSize 22 is the one it expects to be restored.
        /// </summary>
        private static TextItem SavedText()
        {
            var artboard = TestItems.Artboard();
            var text = TestItems.Text();
            artboard.AddChild(text);
            text.Text = "Saved";
            text.FontSize = 22;
            text.Align = TextAnchor.MiddleRight;
            text.Color = Color.red;
            text.Anchor = new Vector2(0.5f, 0.5f);
            text.X = 15;
            text.IsLocked = true;
            return text;
        }

        private static ArtboardsRootData RoundTrip(TextItem text)
        {
            // The artboard node carries only its name, which Paste later looks up with
            // GetArtboard("Home").
            var artboard = new ArtboardData { Name = "Home" };
            artboard.Children.Add(text.Serialize());
            var artboards = new ArtboardsRootData();
            artboards.Children.Add(artboard);
            // Writing to text and reading back, instead of passing the data object along, makes
            // the test depend on what the JSON carries, including the concrete child type that
            // IsType checks.
            return BrabedexJsonUtil.DeserializeText<ArtboardsRootData>(BrabedexJsonUtil.SerializeToText(artboards));
        }

        /// <summary>
        /// By default the config maps the saved item's name to the new target, so the returned item
        /// is the one that received the data; when a caller passes its own config, that config's
        /// mapping decides which item is written, and the caller checks its own target.
        /// </summary>
        private static TextItem Paste(ArtboardsRootData artboards, string name, DeserializationConfig config = null)
        {
            var target = TestItems.Text();
            config = config ?? new DeserializationConfig(new Dictionary<string, ItemBase> { [name] = target });
            // Single throws unless the Home artboard holds exactly one child.
            artboards.GetArtboard("Home").Children.Cast<ItemBaseData>().Single().Paste(null, null, config);
            return target;
        }

        [Fact]
        public void ArtboardsComeBackAndTheirItemGetsEveryPropertyBack()
        {
            var text = SavedText();

            var artboards = RoundTrip(text);
            var restored = Paste(artboards, text.ItemName);

            Assert.IsType<TextItemData>(artboards.GetArtboard("Home").Children.Single());
            Assert.Equal(text.Id, restored.Id);
            // Only properties marked persistent are compared, and object.Equals compares the boxed
            // values through their own Equals.
            foreach (var property in text.Properties.Values.Where(p => p.Attribute.IsPersistent))
            {
                // The property's name is the failure message, so a failure names the property that
                // did not come back.
                Assert.True(Equals(property.GetValue(text), property.GetValue(restored)), property.Name);
            }
        }

        [Fact]
        public void PasteLeavesIgnoredPropertiesAndTheIdWhenToldTo()
        {
            var text = SavedText();
            var target = TestItems.Text();
            // RestoreId false keeps the target's own id, and IgnoreProperty skips Text while every
            // other property is still applied.
            var config = new DeserializationConfig(new Dictionary<string, ItemBase> { [text.ItemName] = target }) { RestoreId = false };
            config.IgnoreProperty(ItemProperty.Text);
            // The id is read before pasting so it can be compared afterwards.
            var id = target.Id;

            Paste(RoundTrip(text), text.ItemName, config);

            Assert.Equal(id, target.Id);
            // Text keeps its previous value while FontSize becomes 22, which shows that only the
            // named property was skipped.
            Assert.NotEqual("Saved", target.Text);
            Assert.Equal(22, target.FontSize);
        }

        [Fact]
        public void ATransitionComesBackWithItsSpeedAndDefaultDuration()
        {
            var home = TestItems.Artboard();
            var next = TestItems.Artboard();
            next.ItemName = "Next";
            var transition = new ArtboardTransition(home, next) { Speed = 2, DefaultDuration = 0.8f };

            var saved = new List<ArtboardTransitionData> { new ArtboardTransitionData(transition) };
            var data = BrabedexJsonUtil.DeserializeText<List<ArtboardTransitionData>>(BrabedexJsonUtil.SerializeToText(saved)).Single();
            // The config's item dictionary is empty, so the target can only be found through
            // AddArtboard under "Next", the name given to that artboard.
            var config = new DeserializationConfig(new Dictionary<string, ItemBase>());
            config.AddArtboard("Next", next);
            var restored = data.Deserialize(home, null, config);

            // Same, not Equal: the restored transition must point to the registered artboard
            // instance.
            Assert.Same(next, restored.Target);
            Assert.Equal(2, restored.Speed);
            Assert.Equal(0.8f, restored.DefaultDuration);
        }
    }
}
