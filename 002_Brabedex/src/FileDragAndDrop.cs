/*
 * Logs files dropped onto the window. OnEnable installs a Win32 drop hook and subscribes OnFiles,
 * OnDisable uninstalls it, and subclasses override OnFiles to handle the paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TELVOZO.Win32;

public class FileDragAndDrop : MonoBehaviour
{
    UnityDragAndDropHook hook;
    void OnEnable() {
        hook = new UnityDragAndDropHook();
        hook.InstallHook();
        hook.OnDroppedFiles += OnFiles;
    }
    void OnDisable() {
        hook.UninstallHook();
    }
    protected virtual void OnFiles(List<string> files, POINT position) {
        Debug.Log("Dropped " + files.Count + " files at: " + position + "\n" +
            files.Aggregate((a, b) => a + "\n" + b));

    }
}
