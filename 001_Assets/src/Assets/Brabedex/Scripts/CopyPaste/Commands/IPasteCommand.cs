/*
 * Declares a command that reports the workspace items it pasted.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.CopyPaste.Commands
{
    public interface IPasteCommand
    {
        List<ItemBase> GetPastedItems();
    }
}
