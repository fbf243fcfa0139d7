using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Externals.Mokus.UnityUtils.Utils;
using UnityEngine;

namespace Brabedex.Scripts.WorkspaceParts.FileProcessors
{
    /// <summary>
    /// Opens a file, or a new file, in a new window of the program, unless this window holds an
    /// empty document, which is then replaced.
    /// </summary>
    public class FileProcessorMultiWindow : FileProcessorBase
    {
        public FileProcessorMultiWindow(FileManager fileManager) : base(fileManager)
        {
        }

        public override async Task LoadFile(string file)
        {
            if (FileManager.Workspace.IsEmptyFile)
                await FileManager.LoadFile(file);
            else
                StartWindow(CommandLineArguments.GetCommandLine(file));
        }

        public override void NewFile(Vector2? size)
        {
            StartWindow(size.HasValue ? CommandLineArguments.GetCommandLine(size.Value) : string.Empty);
        }

        private static void StartWindow(string arguments)
        {
            ProcessUtil.Run(PlatformSettings.AppFileName, arguments, false);
        }
    }
}
