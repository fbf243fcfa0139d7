using System.Linq;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.AdobeXDImport;
using Brabedex.Scripts.AdobeXDImport.Data;
using Brabedex.Scripts.SyncImport.Data;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Import
{
    public class XDExportTests
    {
        private const string Export = @"{
  ""name"": ""Document"",
  ""children"": [
    { ""$type"": ""Artboard"", ""id"": ""a1"", ""name"": ""Home"", ""translation"": { ""x"": 100, ""y"": 40 },
      ""localBounds"": { ""width"": 375, ""height"": 667 },
      ""children"": [
        { ""$type"": ""Rectangle"", ""id"": ""r1"", ""name"": ""Card"", ""localBounds"": { ""width"": 200, ""height"": 120 } },
        { ""$type"": ""Text"", ""id"": ""t1"", ""name"": ""Title"", ""text"": ""Hello"", ""isVisible"": false }
      ] }
  ]
}";

        [Fact]
        public void ExportReadsIntoTheNodesThatMakeItems()
        {
            var result = XDSerializer.Serializer.DeserializeText<XDSceneNode>(Export);
            result.Results.AssertSuccess();
            ISyncNode root = result.Object;

            Assert.Null(root.GetMatchingType());
            var artboard = (XDArtboard) root.Children.Single();
            Assert.Equal(ItemType.Artboard, artboard.GetMatchingType());
            Assert.Equal(new Vector2(375, 667), artboard.Size);
            Assert.Equal(new Vector2(100, 40), artboard.Translation);

            var children = ((ISyncNode) artboard).Children.ToList();
            Assert.IsType<XDRectangle>(children[0]);
            Assert.Equal(ItemType.Rectangle, children[0].GetMatchingType());
            Assert.True(children[0].HasGraphics);
            Assert.Equal(new Vector2(200, 120), children[0].Size);
            var text = Assert.IsType<XDText>(children[1]);
            Assert.Equal(ItemType.Text, text.GetMatchingType());
            Assert.Equal("Hello", text.Text);
            Assert.False(text.IsVisible);
        }
    }
}
