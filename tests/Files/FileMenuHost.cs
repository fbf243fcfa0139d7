using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Scripts.UI.FileMenu;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Tests.Files
{
    /// <summary>
    /// The editor with its file menu, as a user picks its entries: the File toggle of the top panel, then
    /// each entry by its label (a submenu's entries after its own). Files go to a folder of the test's.
    /// </summary>
    public abstract class FileMenuHost : EditorHost
    {
        protected readonly string Folder;

        protected FileMenuHost()
        {
            Folder = Directory.CreateDirectory(Path.Combine(Application.temporaryCachePath, Path.GetRandomFileName())).FullName;
        }

        // The artboards of the shown document with their sizes, and its name as the document path shows it.
        protected string Document => string.Join(", ", ((IEnumerable<Artboard>)Workspace.Current.Root).Select(a => $"{a.Width}x{a.Height}"));

        protected string DocumentName => Workspace.SymbolsContoller.Path.DocumentName;

        protected async Task ClickFileMenu(params string[] entries)
        {
            var menu = Workspace.TopPanel.GetComponentInChildren<FileContextMenu>(true);
            // The press goes down in a frame of its own, as a user's does.
            await TestBehaviour.NextFrame();
            await Workspace.TopPanel.GetComponentsInChildren<Toggle>().First(t => t.name == "FileToggle").SimulateAreaClick();
            foreach (var entry in entries)
            {
                await menu.GetComponentsInChildren<ContextMenuItem>().Last(i => i.Data?.Name == entry).SimulateAreaClick();
            }
        }
    }
}
