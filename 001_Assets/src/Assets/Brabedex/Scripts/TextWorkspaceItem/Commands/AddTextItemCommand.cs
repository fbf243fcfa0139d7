/*
 * Command that adds a text item by the rectangle-adding command's steps, either on an artboard at
 * an optional position or under a parent after a given item. It overrides only which item is
 * created: Instantiate makes a TextItem for the workspace, and TextItem gives the base command's
 * Item as that type.
 */
using Assets.Brabedex.Scripts.Commands.RectangleCommands;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.TextWorkspaceItem.Commands
{
    /// <summary>
    /// Adds a new text item, as AddRectangleCommand adds a rectangle.
    /// </summary>
    public class AddTextItemCommand : AddRectangleCommand
    {
        public AddTextItemCommand(Workspace workspace, Artboard artboard, Vector2? position = null) : base(workspace, artboard, position)
        {
        }

        public AddTextItemCommand(Workspace workspace, ItemBase parent, ItemBase addAfter, Vector2 position) : base(workspace, parent, addAfter, position)
        {
        }

        public TextItem TextItem => (TextItem)Item;

        protected override Item Instantiate()
        {
            return TextItem.Instantiate(Workspace);
        }
    }
}
