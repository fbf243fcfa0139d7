// Stand-in for the Unity engine: UnityEngine.UI.ColorBlock, a Selectable's state colours.
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's ColorBlock also has pressed and selected colours, colorMultiplier and fadeDuration.
    /// </summary>
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }

        public Color highlightedColor { get; set; }

        public Color disabledColor { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white,
                    highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
                    disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f)
                };
            }
        }
    }
}
