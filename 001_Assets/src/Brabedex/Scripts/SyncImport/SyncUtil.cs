/*
 * Derives resource ids from layer ids and reads image sizes in workspace units.
 */
using System.IO;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.SyncImport.Data;
using UnityEngine;

namespace Brabedex.Scripts.SyncImport
{
    public static class SyncUtil
    {
        public static string GetResourceFileName(string layerId, string importFolder)
        {
            // The layer id gets a .png extension, replacing any existing one (e.g. a.jpg becomes
            // a.png), and is then placed under the import folder.
            var resultingFileName = Path.ChangeExtension(layerId, ".png");
            return Path.Combine(importFolder, resultingFileName);
        }

        public static void SizeByImage(SyncCommandBase command, Rectangle rectangle, ISyncNode layer)
        {
            var size = GetSizeByImage(command, layer);
            rectangle.Width = size.x;
            rectangle.Height = size.y;

        }

        public static Vector2 GetSizeByImage(SyncCommandBase command, ISyncNode layer)
        {
            var id = GetResourceFileName(layer.Id, command.ImportFolder);
            // Pixel size divided by ScaleFactor; e.g. 200x100 at scale 2 gives 100x50.
            return command.Workspace.MediaManager.GetResourceById(id).Size / command.ScaleFactor;
        }
    }
}
