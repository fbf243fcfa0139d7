/*
 * Makes a frame nested in another into a rectangle with the frame's background that holds its
 * items, clipping them when the frame clips its content.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;

namespace Brabedex.Scripts.FigmaImport.Command
{
    public class FrameImporter : ItemImporterBase
    {
        public FrameImporter(ImportFromFigmaCommand command, FigmaImporterBase parent, Node node, Node frame)
            : base(command, parent, node, frame)
        {
        }

        protected override Item CreateNodeItem()
        {
            var rectangle = CreateRectangle();
            rectangle.MaskChildren = Node.clipsContent;
            return rectangle;
        }
    }
}
