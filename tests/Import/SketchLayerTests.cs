using System.Linq;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.SketchImport;
using Brabedex.Scripts.SyncImport.Data;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Import
{
    public class SketchLayerTests
    {
        private const string Export = @"{
  ""Name"": ""Page"",
  ""Children"": [
    { ""Id"": ""a1"", ""Name"": ""Home"", ""Type"": ""Artboard"", ""Origin"": { ""x"": 100, ""y"": 40 },
      ""Frame"": { ""X"": 0, ""Y"": 0, ""Width"": 375, ""Height"": 667 },
      ""Color"": { ""r"": 1, ""g"": 1, ""b"": 1, ""a"": 1 },
      ""Children"": [
        { ""Id"": ""s1"", ""Name"": ""Card"", ""Type"": ""Shape"", ""HasImage"": true,
          ""Frame"": { ""X"": 10, ""Y"": 20, ""Width"": 200, ""Height"": 120 },
          ""InfluenceRect"": { ""X"": 0, ""Y"": 10, ""Width"": 220, ""Height"": 140 } },
        { ""Id"": ""t1"", ""Name"": ""Title"", ""Type"": ""Text"", ""Text"": ""Hello"", ""IsVisible"": false }
      ] }
  ]
}";

        [Fact]
        public void ExportReadsIntoTheNodesThatMakeItems()
        {
            ISyncNode root = BrabedexJsonUtil.DeserializeText<SketchLayer>(Export);

            Assert.Null(root.GetMatchingType());
            var artboard = root.Children.Single();
            Assert.Equal("a1", artboard.Id);
            Assert.Equal(ItemType.Artboard, artboard.GetMatchingType());
            Assert.Equal(new Vector2(375, 667), artboard.Size);
            Assert.Equal(Color.white, artboard.Color);
            Assert.Equal(new Vector2(100, -40), ((SketchLayer)artboard).UnityOrigin);

            var children = artboard.Children.ToList();
            Assert.Equal(ItemType.Rectangle, children[0].GetMatchingType());
            Assert.True(children[0].HasGraphics);
            Assert.Equal(new Vector2(220, 140), children[0].Size);
            Assert.Null(children[0].Color);
            Assert.Equal(ItemType.Text, children[1].GetMatchingType());
            Assert.Equal("Hello", ((SketchLayer)children[1]).Text);
            Assert.False(children[1].IsVisible);
            Assert.Null(children[1].Size);
            Assert.Null(children[1].Children);
        }

        [Fact]
        public void MaskClipsTheLayersAboveItUntilOneBreaksTheChain()
        {
            var below = new SketchLayer();
            var mask = new SketchLayer { IsMask = true };
            var above = new SketchLayer();
            var breaking = new SketchLayer { BreakMaskChain = true };
            var group = new SketchLayer { Children = new[] { below, mask, above, breaking }.ToList() };

            Assert.False(below.IsMaskedIn(group));
            Assert.False(mask.IsMaskedIn(group));
            Assert.True(above.IsMaskedIn(group));
            Assert.False(breaking.IsMaskedIn(group));
            Assert.False(above.IsMaskedIn(null));
        }
    }
}
