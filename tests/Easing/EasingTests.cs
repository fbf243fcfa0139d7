/*
 * Checks each easing preset by building a BezierEasing from the preset's two control points and
 * sampling it at given ratios, covering both the curves' end points and their shapes.
 */
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.Tweens;
using Xunit;

namespace Brabedex.Tests.Easing
{
    public class EasingTests
    {
        /// <summary>
        /// The curve is rebuilt from the data's control points, so each check exercises the
        /// presets' stored values together with the Bezier evaluation.
        /// </summary>
        private static float Ease(EasingData data, float ratio)
        {
            return new BezierEasing(data.StartControlPosition, data.EndControlPosition).Ease(ratio);
        }

        [Fact]
        public void PresetCurvesRunFromStartToEndWithTheirShape()
        {
            foreach (var preset in new[] { EasingPreset.Default, EasingPreset.EaseIn, EasingPreset.EaseOut, EasingPreset.EaseInOut, EasingPreset.Linear })
            {
                var data = Easings.GetEasing(preset);
                Assert.Equal(preset, data.Preset);
                // At ratios 0 and 1 every preset must give 0 and 1, to three decimals.
                Assert.Equal(0f, Ease(data, 0f), 3);
                Assert.Equal(1f, Ease(data, 1f), 3);
            }

            Assert.Equal(0.3f, Ease(Easings.Linear, 0.3f), 4);
            // At the midpoint, ease in lags below 0.4 and ease out runs ahead above 0.6.
            Assert.True(Ease(Easings.EaseIn, 0.5f) < 0.4f);
            Assert.True(Ease(Easings.EaseOut, 0.5f) > 0.6f);
            // Ease in-out is point symmetric around the middle, so the values at 0.25 and 0.75 add
            // up to 1.
            Assert.Equal(1f, Ease(Easings.EaseInOut, 0.25f) + Ease(Easings.EaseInOut, 0.75f), 3);
        }
    }
}
