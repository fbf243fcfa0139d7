/*
 * Caches OS fonts in a static dictionary keyed by family and size, so every caller asking for the
 * same pair shares one Font.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityUtils
{
    // The fonts of the system by family and size, each created once.
    public static class FontManager
    {
        private static readonly Dictionary<string, Font> Fonts = new Dictionary<string, Font>();

        public static Font GetFont(string family, int size)
        {
            // "Arial" at size 12 gives the key "Arial/12".
            var key = family + "/" + size;
            Font font;
            // A cached Font that Unity has destroyed compares equal to null, so it is created
            // again and the entry is replaced.
            if (!Fonts.TryGetValue(key, out font) || font == null)
            {
                font = Font.CreateDynamicFontFromOSFont(family, size);
                Fonts[key] = font;
            }
            return font;
        }
    }
}
