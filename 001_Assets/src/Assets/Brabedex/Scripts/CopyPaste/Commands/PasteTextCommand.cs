/*
 * Pastes plain text as a new text item on the selected artboard, reusing the add-text command to
 * add it and undo it.
 */
using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Extensions;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.TextWorkspaceItem.Commands;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.CopyPaste.Commands
{
    public class PasteTextCommand : AddTextItemCommand, IPasteCommand
    {
        public PasteTextCommand(Workspace workspace, string text) : base(workspace, workspace.SelectedArtboard)
        {
            TextItem.Text = text;
            // The resize comes after the text is set, so the adjusted size fits the pasted text.
            TextItem.Resize(TextItem.GetAdjustedSize());
        }

        public List<ItemBase> GetPastedItems()
        {
            return Item.ToOneItemList<ItemBase>();
        }
    }
}
