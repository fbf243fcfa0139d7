/*
 * Tests loading, importing and serializing workspace files. Projects are loaded either from
 * streaming assets or from Resources text assets, and a JPEG is imported into the selected
 * artboard. TestSaveFileFormat builds a workspace with several item kinds and checks that its
 * serialized text holds no Unity field prefixes, assembly or namespace names.
 * TestSerializeDictionary round-trips a mixed-value dictionary through FullSerializer with
 * PropertiesDictionaryConverter.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using FullSerializer;
using Brabedex.Scripts.Commands.Assets;
using Brabedex.Scripts.Serialization.Converters;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Media.Commands;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.UnityTestTools.Mokus;
using UnityEngine;

namespace Assets.Brabedex.Testing
{
    public class FileTest : BrabedexTest
    {
        /// <summary>
        /// The path is relative: ImportFile takes it as is, and TestSaveFileFormat joins it onto
        /// Application.streamingAssetsPath.
        /// </summary>
        private static readonly string TestJpg = @"Test/testImage.jpg";

        [TestMethod]
        public async Task HiddenItem()
        {
            await LoadFromStreamingAssets("HiddenItem");
            AssertTrue(this.SelectedArtboard.HasChildren, "Should load children");
        }

        [TestMethod]
        public async Task ImportJpg()
        {
            await ImportFile(TestJpg);
            AssertImageCreated(0);
        }
        
        /// <summary>
        /// The `as` cast gives null when the child is not a Rectangle, so the first assertion also
        /// catches a wrong item type.
        /// </summary>
        private void AssertImageCreated(int index)
        {
            Rectangle image = SelectedArtboard.GetChild(index) as Rectangle;
            AssertNotNull(image, "Image should be created");
            AssertNotNull(image.MediaFile, "Image should be set");
        }

        /// <summary>
        /// Importing the same file twice must create a second image at index 1, not reuse the
        /// first. After a full undo/redo pass, both images must still exist and still carry their
        /// media.
        /// </summary>
        [TestMethod]
        public async Task ImportSameResource()
        {
            await ImportFile(TestJpg);
            AssertImageCreated(0);
            await ImportFile(TestJpg);
            AssertImageCreated(1);
            await FullUndoRedo();
            AssertImageCreated(0);
            AssertImageCreated(1);
        }
        
        
        [TestMethod]
        public async Task TestSaveFileFormat()
        {
            // Moves the first rectangle up 100 before creating the second, then creates bindings
            // between them and moves the second down 100.
            var firstRectangle = await CreateRectangleWithAltClick();
            await firstRectangle.SimulateDrag(0, -100);
            var secondRectangle = await CreateRectangleWithAltClick();

            await StartCreatingBindings(firstRectangle, secondRectangle);
            await secondRectangle.SimulateDrag(0, 100);
            
            // A text item, a symbol and an image are added as well, so the serialized text covers
            // each of these item kinds.
            await CreateTextItemWithAltClick();

            await CreateSymbol("a", false);
            var image = await CreateRectangleWithAltClick();
            string path = Path.Combine(Application.streamingAssetsPath, TestJpg);
            // The media import runs as a command. The resource is then looked up by the same full
            // path, and its file name is assigned directly to the image.
            ImportMediaCommand action = new ImportMediaCommand(Workspace, new AddResourceAction(Workspace, path, null));
            Workspace.ExecuteCommand(action);
            MediaResource resource = Workspace.MediaManager.GetResourceByFile(path);
            image.MediaFile = resource.ResourceFileName;
            string serialized = Workspace.FileManager.GetSerializedWorkspaceText();
            // "m_" is Unity's usual prefix for serialized fields, and the other words are assembly
            // and namespace names.
            string[] forbiddenWords = {"m_", "Assembly-CSharp", "Assets.Brabedex", "UnityEngine"};
            foreach (string word in forbiddenWords)
            {
                AssertFalse(serialized.Contains(word), "Serialization should be clear from "+word);
            }
        }
        
        [TestMethod]
        public async Task TestLoadFile()
        {
            // Resources.Load takes the path without its extension. Both files load one after the
            // other into the same workspace.
            await LoadFile(@"Test\LoadFileTest");
            await LoadFile(@"Test\LoadFileTest2");
        }

        [TestMethod]
        public async Task LoadFileWithSameResourcesSourcePaths()
        {
            await LoadFromStreamingAssets("SharedSourcesProject");
            AssertTrue(Workspace.Root.ArtboardsCount > 1, "Should have some artboards");
        }
        
        private async Task LoadFile(string file)
        {
            // Resources.Load returns null when no such asset exists, and reading .text on null
            // then throws.
            var asset = Resources.Load<TextAsset>(file);
            await Workspace.FileManager.LoadFileContent(asset.text);
            await TestBehaviour.Wait();
            AssertNotNull(Workspace.SelectedContainer);
        }
        
        [TestMethod]
        public async Task TestSerializeDictionary()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("huj", 5);
            dict.Add("huj2", "5");
            fsSerializer serializer = new fsSerializer();
            serializer.AddConverter(new PropertiesDictionaryConverter());
            // Serializing must succeed with no warnings.
            serializer.TrySerialize(dict, out fsData data).AssertSuccessWithoutWarnings();
            // Printing to JSON text and parsing it again makes deserialization work on real JSON
            // rather than the in-memory fsData. Only success without warnings is asserted, in both
            // directions.
            fsData parsedData = fsJsonParser.Parse(fsJsonPrinter.PrettyJson(data));
            Dictionary<string, object> deserialized = new Dictionary<string, object>();
            serializer.TryDeserialize(parsedData, ref deserialized).AssertSuccessWithoutWarnings();
        }
    }
}
