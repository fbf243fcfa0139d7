/*
 * Reads a UI Text's preferred width, the width its current string needs with its current font
 * settings.
 */
using UnityEngine.UI;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class TextExtensions
    {
        public static float GetTextWidth(this Text text)
        {
            return text.preferredWidth;
        }
    }
}
