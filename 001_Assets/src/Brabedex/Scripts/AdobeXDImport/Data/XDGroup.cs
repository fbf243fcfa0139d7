/*
 * A group of the Adobe XD export. In a mask group Mask is the child that clips the others.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public class XDGroup : XDSceneNode
    {
        public XDSceneNode Mask;

        public override ItemType? GetMatchingType()
        {
            return ItemType.Rectangle;
        }
    }
}
