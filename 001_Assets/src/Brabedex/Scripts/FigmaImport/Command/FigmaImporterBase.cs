/*
 * Makes one node of a Figma document into a workspace item and puts it in place; undo takes it
 * out again and redo puts the same item back.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.FigmaImport.Data.DataObjects;

namespace Brabedex.Scripts.FigmaImport.Command
{
    public abstract class FigmaImporterBase
    {
        public readonly Node Node;

        protected readonly ImportFromFigmaCommand Command;
        protected readonly FigmaImporterBase Parent;

        protected FigmaImporterBase(ImportFromFigmaCommand command, FigmaImporterBase parent, Node node)
        {
            Command = command;
            Parent = parent;
            Node = node;
        }

        public ItemBase Item { get; private set; }

        public void Execute()
        {
            if (Item == null)
            {
                Item = CreateItem();
                Item.ItemName = Node.name;
            }

            AddToParent();
        }

        public virtual void Undo()
        {
            Item.RemoveFromParent();
        }

        public virtual void AfterInitialImport()
        {
        }

        protected abstract ItemBase CreateItem();

        protected abstract void AddToParent();
    }
}
