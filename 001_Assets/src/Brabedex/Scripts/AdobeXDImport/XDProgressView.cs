/*
 * Adapts the Sketch progress view for XD. The import step runs the workspace's XD importer with
 * the view's cancellation source, and the folder and program name come from XD settings.
 */
using System.Threading.Tasks;
using Brabedex.Scripts.SketchImport;
using Brabedex.Scripts.SketchImport.UI;
using Assets.Brabedex.Scripts.Texts;

namespace Brabedex.Scripts.AdobeXDImport
{
    public class XDProgressView: SketchProgressView
    {
        protected override async Task ProcessImport(SketchContext context)
        {
            await Workspace.XDImport.Import(context, Cancellation);
        }

        protected override string ImportFolder => XDConstants.XDExportFolder;
        protected override string ProgramName => Messages.SyncImport.AdobeXD;
    }
}
