/*
 * Makes a Figma rectangle into a rectangle with its fill colour and corner radius.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;

namespace Brabedex.Scripts.FigmaImport.Command
{
    public class RectangleImporter : ItemImporterBase
    {
        public RectangleImporter(ImportFromFigmaCommand command, FigmaImporterBase parent, Node node, Node frame)
            : base(command, parent, node, frame)
        {
        }

        protected override Item CreateNodeItem()
        {
            return CreateRectangle();
        }
    }
}
