/*
 * A rectangle of the Adobe XD export.
 */
namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public class XDRectangle : XDGraphicNode
    {
    }
}
