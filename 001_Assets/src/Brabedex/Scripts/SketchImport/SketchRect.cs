/*
 * A rectangle of the Sketch export: the top-left corner and the size, y pointing down.
 */
using UnityEngine;

namespace Brabedex.Scripts.SketchImport
{
    public class SketchRect
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public Vector2 Postion => new Vector2(X, Y);

        public Vector2 Size => new Vector2(Width, Height);
    }
}
