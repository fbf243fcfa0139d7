/*
 * Test component that, whenever the Workspace on the same object starts a new project, reads a
 * Sketch layer from a JSON file in the debug import folder and runs an import command with it.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization.Json;
using Brabedex.Scripts.SketchImport;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.UI;
using System.IO;

namespace Assets.Brabedex.Scripts.Test
{
    public class SketchImportTest : RectTransformBehaviour
    {
        Workspace _workspace;

        protected override void Awake()
        {
            base.Awake();

            _workspace = GetComponent<Workspace>();
            // Subscribed in Awake and not removed here, so the import repeats for every new
            // project while this component exists.
            _workspace.NewProjectEvent += OnNewProject;
        }

        void OnNewProject()
        {
            var sketch = BrabedexJsonUtil.DeserializeFile<SketchLayer>(Path.Combine(DebugConstants.SketchImportFolder, BrabedexFileConstants.SketchXDDataFile));

            var command = new ImportFromSketchCommand(_workspace, sketch);
            _workspace.ExecuteCommand(command, false);
        }
    }
}
