/*
 * Fixed values for the editing workspace: click count, minimum change thresholds, zoom factors,
 * artboard and symbol sizes, the default anchor and axis, and the base colors of artboards,
 * symbols, groups and masks.
 */
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Constants
{
    public static class WorkspaceConstants
    {
        public const int EditClickCount = 2;
        public const string RootName = null;
        public static readonly Color DefaultItemColor = Color.white;
        public static readonly float MinMovementDifference = 0.5f;
        public static readonly float MinRotationDifference = 0.05f;
        public static readonly float MinAnchorDifference = 0.01f;
        public static readonly Vector2 MinArtboardSize = new Vector2(10f, 10f);
        public static readonly float ZoomStep = 0.02f;
        public static readonly float ZoomMult = 2f;
        public static readonly float ZoomSpeed = 0.7f;
        public const float MaxOpacity = 100f;
        public const int PixelsPerUnit = 100;
        public static readonly Vector2 DefaultAnchor = new Vector2(0, 1);
        /// <summary>
        /// This flips the y sign against Unity's upward y axis: multiplying an offset (3, 4) by it
        /// gives (3, -4). It pairs with the top-left DefaultAnchor of (0, 1).
        /// </summary>
        public static readonly Vector2 AxisDirection = new Vector2(1, -1);
        /// <summary>
        /// Each transparent color is Change(alpha: 0f) applied to black or white, so only its alpha
        /// is set here.
        /// </summary>
        public static readonly Color BlankColor = Color.black.Change(alpha: 0f);
        public static readonly Vector2 DefaultSymbolSize = new Vector2(100, 100);
        public static readonly Color SymbolArtboardColor = Color.white.Change(alpha: 0f);
        public static readonly Color ArtboardColor = Color.white;
        public static readonly Color GroupColor = Color.white.Change(alpha: 0f);
        public static readonly Color MaskColor = Color.white.Change(alpha: 0f);
        public static readonly string DefaultFont = "Arial";
    }
}
