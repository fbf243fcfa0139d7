/*
 * A rectangle of the Adobe XD export: the top-left corner and the size, y pointing down.
 */
using UnityEngine;

namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public class XDBounds
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public Vector2 Position => new Vector2(X, Y);

        public Vector2 Size => new Vector2(Width, Height);
    }
}
