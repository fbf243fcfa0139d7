/*
 * Receives files dropped onto the application window from outside through a Win32 drag-and-drop
 * hook and passes the acceptable ones to the workspace's ImportFile. A dropped path that is a file
 * is kept if its extension is one of the import image extensions, and a dropped folder contributes
 * its matching top-level files. The hook is installed and subscribed in Awake and uninstalled in
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityTools;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Threading;
using TELVOZO.Win32;

namespace Assets.Brabedex.Scripts.Import.Windows
{
    public class ExternalDragAndDrop : BehaviourBase
    {
        private const string Dot = ".";
        private UnityDragAndDropHook _hook;
        private Workspace _workspace;

        protected override void Awake()
        {
            base.Awake();

            _workspace = GetComponent<Workspace>();

            _hook = new UnityDragAndDropHook();
            _hook.InstallHook();
            _hook.OnDroppedFiles += OnFiles;
        }

        public override void OnDestroy()
        {
            _hook.UninstallHook();
        }
        
        private void OnFiles(List<string> files, POINT position)
        {
            try
            {
                AddFiles(files);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                // The exception is logged before being rethrown so it appears in the Unity log
                // whatever the hook does with it.
                throw;
            }
        }
        
        private void AddFiles(List<string> files)
        {
            var filesToImport = new List<string>();
            
            foreach (var file in files)
            {
                if (File.Exists(file))
                {
                    TryAddFile(file, filesToImport);
                }
                else if (Directory.Exists(file))
                {
                    AddFolder(file, filesToImport);
                }
            }

            // The FPS switcher is unpaused before importing, and the import is posted to the main
            // thread because ImportFiles shows dialogs and creates Unity objects.
            _workspace.RootLayer.FpsSwitcher.IsPaused = false;
            MainThread.Execute(() => _workspace.ImportFile.ImportFiles(filesToImport.ToArray()));
        }

        private static void TryAddFile(string file, List<string> filesToImport)
        {
            // Extensions are lowercased and stripped of their dot before matching, e.g.
            // "Photo.PNG" gives "png".
            var extencion = Path.GetExtension(file).ToLower().RemoveAtStart(Dot);
            if (BrabedexFileConstants.ImportImagesExtensions.Contains(extencion))
            {
                filesToImport.Add(file);
            }
        }

        private void AddFolder(string folder, List<string> filesToImport)
        {
            // Directory.EnumerateFiles without a search option lists only the folder's own files,
            // so subfolders are not imported.
            foreach (var file in Directory.EnumerateFiles(folder))
            {
                TryAddFile(file, filesToImport);
            }
        }
    }
}
