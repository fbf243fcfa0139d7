/*
 * Text kind for ItemsCreator. Placement executes an AddTextItemCommand at the clicked position
 * under the given parent after the given sibling, and immediate creation calls the workspace's
 * AddText.
 */
using Assets.Brabedex.Scripts.MouseCursors;
using static Assets.Brabedex.Scripts.MouseCursors.Cursors;
using Assets.Brabedex.Scripts.TextWorkspaceItem.Commands;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class TextCreator : ItemCreatorProcessorBase
    {
        /// <summary>
        /// Text cursor, reapplied by ItemsCreator on every frame of creation mode.
        /// </summary>
        public override CursorData Cursor => Cursors.CreateText;

        public override void CreateItem(Assets.Brabedex.Scripts.UI.Workspace workspace, ItemBase parent, ItemBase addAfter, Vector2 position)
        {
            var command = new AddTextItemCommand(workspace, parent, addAfter, position);
            workspace.ExecuteCommand(command);
        }

        public override void CreateImmediate(Assets.Brabedex.Scripts.UI.Workspace workspace)
        {
            workspace.AddText();
        }
    }
}
