/*
 * Shared marker characters named for rasterize and skip. They are static but not readonly, so any
 * code can reassign them.
 */
using UnityEngine;

namespace Brabedex.Scripts.Constants
{
    public static class ImportConstants
    {
		public static char RasterizeMarker = '*';
		public static char SkipMarker = '-';
    }
}
