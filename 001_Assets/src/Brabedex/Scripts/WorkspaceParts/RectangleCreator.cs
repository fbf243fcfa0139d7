/*
 * Rectangle kind for ItemsCreator. Placement runs an AddRectangleCommand through the workspace,
 * while immediate creation calls the workspace's AddRectangle directly.
 */
using Assets.Brabedex.Scripts.Commands.RectangleCommands;
using Assets.Brabedex.Scripts.MouseCursors;
using static Assets.Brabedex.Scripts.MouseCursors.Cursors;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class RectangleCreator : ItemCreatorProcessorBase
    {
        /// <summary>
        /// Cursor shown while placing a rectangle; ItemsCreator reapplies it on every frame of
        /// creation mode.
        /// </summary>
        public override CursorData Cursor => Cursors.CreateRectangle;

        public override void CreateItem(Workspace workspace, ItemBase parent, ItemBase addAfter, Vector2 position)
        {
            var command = new AddRectangleCommand(workspace, parent, addAfter, position);
            workspace.ExecuteCommand(command);
        }

        public override void CreateImmediate(Workspace workspace)
        {
            workspace.AddRectangle();
        }
    }
}
