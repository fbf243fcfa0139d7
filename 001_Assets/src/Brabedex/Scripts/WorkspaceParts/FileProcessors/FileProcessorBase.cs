using System.Threading.Tasks;
using Assets.Brabedex.Scripts.UI;
using UnityEngine;

namespace Brabedex.Scripts.WorkspaceParts.FileProcessors
{
    /// <summary>
    /// Decides where a file that the user opens, or a new file, goes.
    /// </summary>
    public abstract class FileProcessorBase
    {
        protected readonly FileManager FileManager;

        protected FileProcessorBase(FileManager fileManager)
        {
            FileManager = fileManager;
        }

        public abstract Task LoadFile(string file);

        public abstract void NewFile(Vector2? size);
    }
}
