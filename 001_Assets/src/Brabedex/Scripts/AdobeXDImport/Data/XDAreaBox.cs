/*
 * Holds a width and height as plain public floats, with no behaviour.
 */
namespace Brabedex.Scripts.AdobeXDImport.Data
{
    public class XDAreaBox
    {
        public float Width;
        public float Height;
    }
}
