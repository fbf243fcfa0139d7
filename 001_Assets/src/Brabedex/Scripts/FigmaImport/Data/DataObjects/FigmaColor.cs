/*
 * A colour of a Figma document, channels from 0 to 1.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace Brabedex.Scripts.FigmaImport.Data.DataObjects
{
    public class FigmaColor
    {
        public float r;
        public float g;
        public float b;
        public float a = 1;

        public Color ToColor(float opacity = 1)
        {
            return new Color(r, g, b, a * opacity);
        }
    }
}
