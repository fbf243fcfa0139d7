/*
 * Asks FileManager whether the current document can go before loading a file or starting a new one
 * in this same window; both paths go through CanReplaceDocument.
 */
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.UI;
using UnityEngine;

namespace Brabedex.Scripts.WorkspaceParts.FileProcessors
{
    /// <summary>
    /// Replaces the document in this window, once the user has saved or dropped its changes.
    /// </summary>
    public class FileProcessorSingleWindow : FileProcessorBase
    {
        public FileProcessorSingleWindow(FileManager fileManager) : base(fileManager)
        {
        }

        public override async Task LoadFile(string file)
        {
            if (await CanReplaceDocument())
                await FileManager.LoadFile(file);
        }

        public override async void NewFile(Vector2? size)
        {
            if (await CanReplaceDocument())
                FileManager.ClearFile(size);
        }

        private async Task<bool> CanReplaceDocument()
        {
            // With no unsaved changes SaveChanges is never called; otherwise its result decides,
            // and on false the document stays.
            return !FileManager.HasChangesInCurrentFile || await FileManager.SaveChanges();
        }
    }
}
