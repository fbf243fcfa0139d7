/*
 * A rectangle of a Figma document (absoluteBoundingBox): the top-left corner on the canvas and the
 * size, y pointing down.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace Brabedex.Scripts.FigmaImport.Data.DataObjects
{
    public class FigmaRect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Vector2 position => new Vector2(x, y);

        public Vector2 size => new Vector2(width, height);
    }
}
