/*
 * A fill of a Figma node; only solid fills carry a colour.
 */
// ReSharper disable InconsistentNaming

namespace Brabedex.Scripts.FigmaImport.Data.DataObjects
{
    public class FigmaPaint
    {
        public const string Solid = "SOLID";

        public string type;
        public bool visible = true;
        public float opacity = 1;
        public FigmaColor color;

        public bool IsVisibleSolid => visible && type == Solid && color != null;
    }
}
