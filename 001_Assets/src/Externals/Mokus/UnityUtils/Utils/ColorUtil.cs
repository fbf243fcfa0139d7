using UnityEngine;

namespace Externals.Mokus.UnityUtils.Utils
{
    public static class ColorUtil
    {
        private static readonly System.Random Random = new System.Random();

        // An opaque colour of random red, green and blue.
        public static Color RandomColor()
        {
            return new Color((float)Random.NextDouble(), (float)Random.NextDouble(), (float)Random.NextDouble(), 1f);
        }
    }
}
