/*
 * Where an Adobe XD text alignment puts the text item's anchor (on the first line's top: left,
 * middle or right) and how it aligns the text in the item.
 */
using UnityEngine;

namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public static class XDTextAlignExtensions
    {
        public static Vector2 TextItemAnchor(this XDTextAlign align)
        {
            switch (align)
            {
                case XDTextAlign.right:
                    return new Vector2(1, 1);
                case XDTextAlign.center:
                    return new Vector2(0.5f, 1);
                default:
                    return new Vector2(0, 1);
            }
        }

        public static TextAnchor TextAnchor(this XDTextAlign align)
        {
            switch (align)
            {
                case XDTextAlign.right:
                    return UnityEngine.TextAnchor.UpperRight;
                case XDTextAlign.center:
                    return UnityEngine.TextAnchor.UpperCenter;
                default:
                    return UnityEngine.TextAnchor.UpperLeft;
            }
        }
    }
}
