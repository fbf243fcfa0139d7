using UnityEngine;

namespace Externals.Mokus.UnityUtils.UnityExtensions
{
    // Bold and italic switched on or off, the other kept (BoldAndItalic is Bold with Italic).
    public static class FontStyleExtensions
    {
        public static FontStyle InvertBold(this FontStyle style)
        {
            return (FontStyle)((int)style ^ (int)FontStyle.Bold);
        }

        public static FontStyle InvertItalic(this FontStyle style)
        {
            return (FontStyle)((int)style ^ (int)FontStyle.Italic);
        }
    }
}
