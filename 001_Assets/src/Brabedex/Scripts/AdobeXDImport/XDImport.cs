/*
 * Loads the XD export into the workspace. It reads the data file from XD's export folder as a
 * scene node tree and runs one import command over it.
 */
using System;
using System.IO;
using Brabedex.Scripts.AdobeXDImport.Data;
using Assets.Brabedex.Scripts.Constants;
using FullSerializer;
using Brabedex.Scripts.SketchImport;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using System.Threading;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Serialization.Json;

namespace Brabedex.Scripts.AdobeXDImport
{
    public class XDImport : RectTransformBehaviour
    {
        private Workspace _workspace;

        protected override void Awake()
        {
            base.Awake();
            // The Workspace must be on the same GameObject, because Import passes it to the
            // command.
            _workspace = GetComponent<Workspace>();
        }

        public async Task Import(SketchContext settings, CancellationTokenSource cancelation)
        {
            // Cancellation is checked only after this one-second wait; once reading starts, it is
            // not checked again.
            await Task.Delay(1000);
            if (cancelation.IsCancellationRequested)
            {
                return;
            }
            var path = Path.Combine(XDConstants.XDExportFolder, BrabedexFileConstants.SketchXDDataFile);

            var deserializationResult = XDSerializer.Serializer.DeserializeFile<XDSceneNode>(path);
            deserializationResult.Results.AssertSuccess();

            if (deserializationResult.Results.HasWarnings)
            {
                // Warnings are logged at error level, but the import still goes ahead.
                Debug.LogError(deserializationResult.Results.FormattedMessages);
            }

            var command = new ImportFromXDCommand(_workspace, deserializationResult.Object, settings.ResizeArtboards, XDConstants.XDExportFolder, settings.ScaleFactor);
            _workspace.ExecuteCommand(command, false);
        }
    }
}
