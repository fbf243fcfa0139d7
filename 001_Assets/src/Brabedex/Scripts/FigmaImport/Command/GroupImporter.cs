/*
 * Makes a Figma group into a transparent rectangle that holds the group's items.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;

namespace Brabedex.Scripts.FigmaImport.Command
{
    public class GroupImporter : ItemImporterBase
    {
        public GroupImporter(ImportFromFigmaCommand command, FigmaImporterBase parent, Node node, Node frame)
            : base(command, parent, node, frame)
        {
        }

        /// <summary>
        /// Unlike CreateRectangle, the group's own fills and corner radius are ignored: the
        /// rectangle takes the group colour and serves only as the container that
        /// ItemImporterBase.AddToParent puts the group's children in.
        /// </summary>
        protected override Item CreateNodeItem()
        {
            var rectangle = Rectangle.Instantiate(Command.Workspace);
            rectangle.Color = WorkspaceConstants.GroupColor;
            return rectangle;
        }
    }
}
