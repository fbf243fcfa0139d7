/*
 * A shape of the Adobe XD export, rendered by the plugin into an image named after its id.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public class XDGraphicNode : XDSceneNode
    {
        public override Vector2? Size => LocalBounds.Size;

        public override bool HasGraphics => true;

        public override ItemType? GetMatchingType()
        {
            return ItemType.Rectangle;
        }
    }
}
