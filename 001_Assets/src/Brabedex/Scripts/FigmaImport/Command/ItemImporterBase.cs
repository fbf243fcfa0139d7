/*
 * Imports a node inside an artboard. The item goes into its parent's item, or into the mask that
 * comes before it among its siblings, and is placed relative to that container's top-left corner.
 * A mask node made into a rectangle becomes the container of the siblings that follow it.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;

namespace Brabedex.Scripts.FigmaImport.Command
{
    public abstract class ItemImporterBase : FigmaImporterBase
    {
        private const float PercentsInOne = 100;

        protected ItemImporterBase(ImportFromFigmaCommand command, FigmaImporterBase parent, Node node, Node frame)
            : base(command, parent, node)
        {
        }

        protected override ItemBase CreateItem()
        {
            var item = CreateNodeItem();
            item.Width = Node.size.x;
            item.Height = Node.size.y;
            item.Opacity = Node.opacity * PercentsInOne;
            return item;
        }

        protected abstract Item CreateNodeItem();

        protected override void AddToParent()
        {
            var mask = Node.Mask != null ? Command.GetMask(Parent.Item) : null;
            (mask ?? Parent.Item).AddChild(Item, false);
            var containerNode = mask != null ? Node.Mask : Parent.Node;
            Item.LocalPosition = Node.GetPosition(containerNode).Multiply(WorkspaceConstants.AxisDirection);

            if (Node.isMask && Item is Rectangle rectangle)
            {
                rectangle.MaskChildren = true;
                Command.SetMask(rectangle, Parent.Item);
            }
        }

        protected Rectangle CreateRectangle()
        {
            var rectangle = Rectangle.Instantiate(Command.Workspace);
            rectangle.Color = Node.FillColor ?? WorkspaceConstants.GroupColor;
            rectangle.Radius = Node.cornerRadius;
            return rectangle;
        }
    }
}
