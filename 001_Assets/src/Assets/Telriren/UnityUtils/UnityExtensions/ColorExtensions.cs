using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class ColorExtensions
    {
        public static Color Change(this Color color, float? r = null, float? g = null, float? b = null, float? alpha = null)
        {
            return new Color(r ?? color.r, g ?? color.g, b ?? color.b, alpha ?? color.a);
        }
    }
}
