/*
 * Names the node type strings of the design service's documents and groups them into sets used
 * elsewhere.
 */
using System.Collections.Generic;

// ReSharper disable InconsistentNaming

namespace Brabedex.Scripts.FigmaImport
{
    /// <summary>
    /// Types of Figma nodes.
    /// </summary>
    public static class FigmaTypes
    {
        public static readonly string Vector = "VECTOR";
        public static readonly string Rectangle = "RECTANGLE";
        public static readonly string Frame = "FRAME";
        public static readonly string Group = "GROUP";
        public static readonly string Text = "TEXT";

        public static readonly string Document = "DOCUMENT";
        public static readonly string Canvas = "CANVAS";

        /// <summary>
        /// A lookup set of every type listed above.
        /// </summary>
        public static readonly HashSet<string> KnownTypes = new HashSet<string>
        {
            Vector, Text, Rectangle, Frame, Group, Document, Canvas
        };

        /// <summary>
        /// Only vector nodes are listed for rendering; vector, text and rectangle count as graphic
        /// types.
        /// </summary>
        public static readonly string[] TypesToRender = { Vector };
        public static readonly string[] GraphicTypes = { Vector, Text, Rectangle };
    }
}
