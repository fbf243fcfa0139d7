/*
 * Stand-in for the TELVOZO Win32 UnityDragAndDropHook, which hooks the application window's
 * messages to receive files dropped on it from the desktop shell. There is no native window here:
 * InstallHook and UninstallHook add the hook to and remove it from the installed hooks, and the
 * host, standing in for the shell, calls DropFiles to deliver a drop to every installed hook.
 */
using System;
using System.Collections.Generic;

namespace TELVOZO.Win32
{
    public class UnityDragAndDropHook
    {
        private static readonly List<UnityDragAndDropHook> InstalledHooks = new List<UnityDragAndDropHook>();

        public event Action<List<string>, POINT> OnDroppedFiles;

        public void InstallHook()
        {
            if (!InstalledHooks.Contains(this))
            {
                InstalledHooks.Add(this);
            }
        }

        public void UninstallHook()
        {
            InstalledHooks.Remove(this);
        }

        public static void DropFiles(List<string> files, POINT position)
        {
            foreach (var hook in InstalledHooks.ToArray())
            {
                hook.OnDroppedFiles?.Invoke(files, position);
            }
        }
    }
}
