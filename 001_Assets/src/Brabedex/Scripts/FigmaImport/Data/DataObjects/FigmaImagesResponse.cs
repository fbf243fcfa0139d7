/*
 * The answer of the Figma images API: for each node id the address of its rendered image, or
 * null where Figma could not render it.
 */
using System.Collections.Generic;

// ReSharper disable InconsistentNaming

namespace Brabedex.Scripts.FigmaImport.Data.DataObjects
{
    public class FigmaImagesResponse
    {
        public string err;
        public Dictionary<string, string> images;
    }
}
