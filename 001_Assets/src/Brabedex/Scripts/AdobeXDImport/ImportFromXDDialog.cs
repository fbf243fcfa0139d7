/*
 * Reuses the Sketch import dialog for XD imports, adding nothing of its own.
 */
using Brabedex.Scripts.SketchImport.UI;

namespace Brabedex.Scripts.AdobeXDImport
{
    public class ImportFromXDDialog: ImportFromSketchDialog
    {
    }
}
