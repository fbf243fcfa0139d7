/*
 * Lists left, right and center alignment for imported text.
 */
namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public enum XDTextAlign
    {
        left,
        right,
        center
    }
}
