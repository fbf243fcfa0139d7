/*
 * Makes a node that Figma rendered into an image into a rectangle showing that image.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;
using UnityEngine;

namespace Brabedex.Scripts.FigmaImport.Command
{
    /// <summary>
    /// Colour is white here instead of the node's fill that CreateRectangle would use, so none of
    /// the node's fills or corner radius carry over.
    /// </summary>
    public class GraphicsImporter : ItemImporterBase
    {
        public GraphicsImporter(ImportFromFigmaCommand command, FigmaImporterBase parent, Node node, Node frame)
            : base(command, parent, node, frame)
        {
        }

        protected override Item CreateNodeItem()
        {
            var rectangle = Rectangle.Instantiate(Command.Workspace);
            rectangle.Color = Color.white;
            // A node with no entry in Command.Resources, looked up by node id, keeps a plain white
            // rectangle with no media file.
            if (Command.Resources.TryGetValue(Node.id, out var resource))
            {
                rectangle.MediaFile = resource.ResourceFileName;
            }

            return rectangle;
        }
    }
}
