/*
 * Checks, on one group holding four layers, that a mask clips only the layers stacked after it,
 * that a layer which breaks the chain ends the clipping for itself, and that no layer counts as
 * masked when the group is null.
 */
using System.Linq;
using Brabedex.Scripts.SketchImport;
using Xunit;

namespace Brabedex.Tests.Import
{
    public class SketchLayerTests
    {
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
