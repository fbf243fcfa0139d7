/*
 * An artboard of the Adobe XD export: its Translation is its place in the document and its
 * colour the artboard's fill.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public class XDArtboard : XDSceneNode
    {
        public Vector2 UnityPosition => Translation.Multiply(WorkspaceConstants.AxisDirection);

        public override Vector2? Size => LocalBounds.Size;

        public override ItemType? GetMatchingType()
        {
            return ItemType.Artboard;
        }
    }
}
