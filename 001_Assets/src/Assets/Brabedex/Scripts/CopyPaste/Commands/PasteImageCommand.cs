/*
 * Pastes an image as a white rectangle on the selected artboard, reusing the add-rectangle command
 * to add it and undo it.
 */
using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Extensions;
using Assets.Brabedex.Scripts.Commands.RectangleCommands;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.CopyPaste.Commands
{
    public class PasteImageCommand : AddRectangleCommand, IPasteCommand
    {
        private MediaResource _image;

        public PasteImageCommand(Workspace workspace, MediaResource image) : base(workspace, workspace.SelectedArtboard)
        {
            Item.Color = Color.white;
            _image = image;
        }

        protected override void DoExecute()
        {
            base.DoExecute();
            // The media file and size are copied from the resource only on the first execution,
            // not when the command is redone after an undo.
            if (WasUndone == false)
            {
                Item.MediaFile = _image.ResourceFileName;
                Item.Width = _image.Size.x;
                Item.Height = _image.Size.y;
            }
        }

        public List<ItemBase> GetPastedItems()
        {
            return Item.ToOneItemList<ItemBase>();
        }
    }
}
