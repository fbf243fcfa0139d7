/*
 * A text of the Adobe XD export. Its Translation is the start of the first line's baseline;
 * its colour is the text's fill.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public class XDText : XDSceneNode
    {
        public string Text;
        public XDTextStyle Style = new XDTextStyle();
        public XDTextAlign TextAlign;
        public float LineSpacing;

        public override ItemType? GetMatchingType()
        {
            return ItemType.Text;
        }
    }
}
