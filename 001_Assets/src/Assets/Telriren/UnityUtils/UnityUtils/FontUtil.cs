/*
 * Helpers that turn font data into Unity terms: bold and italic flags into a FontStyle, a
 * PostScript-style name into its family, and the OS font list into sorted unique names.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityUtils
{
    public static class FontUtil
    {
        public static FontStyle GetFontStyle(bool isBold, bool isItalic)
        {
            if (isBold)
            {
                return isItalic ? FontStyle.BoldAndItalic : FontStyle.Bold;
            }
            return isItalic ? FontStyle.Italic : FontStyle.Normal;
        }

        // The family of a PostScript font name: "Arial-BoldMT" is "Arial".
        public static string FixFontName(string fontName)
        {
            // "ArialMT" has no dash, so the whole name is kept and the trailing "MT" is cut,
            // giving "Arial".
            int styleStart = fontName.IndexOf('-');
            var family = styleStart < 0 ? fontName : fontName.Substring(0, styleStart);
            return family.EndsWith("MT") ? family.Substring(0, family.Length - 2) : family;
        }

        public static IEnumerable<string> GetUniqueOSFonts()
        {
            // Duplicate names are removed before sorting. Distinct and OrderBy run only when the
            // result is enumerated.
            return Font.GetOSInstalledFontNames().Distinct().OrderBy(name => name);
        }
    }
}
