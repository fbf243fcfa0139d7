/*
 * Makes a frame placed straight on a Figma page into an artboard at the frame's place, with the
 * frame's background.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;

namespace Brabedex.Scripts.FigmaImport.Command
{
    public class ArtboardImporter : FigmaImporterBase
    {
        /// <summary>
        /// The parent passed to the base is null, because AddToParent puts the artboard on the
        /// symbol's root.
        /// </summary>
        public ArtboardImporter(ImportFromFigmaCommand command, Node node) : base(command, null, node)
        {
        }

        protected override ItemBase CreateItem()
        {
            var artboard = Command.Symbol.CreateArtboard();
            // The artboard takes the symbol's children offset, so its children are placed the same
            // way as the symbol's.
            artboard.ChildrenOffset = Command.Symbol.ChildrenOffset;
            // Figma's absolute position is multiplied component by component with the workspace
            // axis direction to map it into workspace coordinates.
            artboard.ArtboardPosition = Node.absoluteBoundingBox.position.Multiply(WorkspaceConstants.AxisDirection);
            var color = Node.FillColor;
            // A frame with no fill leaves the artboard's own colour as it is.
            if (color != null)
            {
                artboard.Color = color.Value;
            }

            return artboard;
        }

        protected override void AddToParent()
        {
            // The artboard is added straight to the symbol's root, not under another item.
            Command.Symbol.Root.AddChild(Item, false);
        }
    }
}
