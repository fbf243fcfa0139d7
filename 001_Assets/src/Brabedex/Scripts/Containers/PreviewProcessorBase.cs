/*
 * Preview processor base that, once each offspring has its container, points any symbol item's
 * internal artboard at this same processor so nested content is handled alike.
 */
using System;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Brabedex.Scripts.Containers
{
    public abstract class PreviewProcessorBase : ContainerCreatorBase
    {
        protected PreviewProcessorBase(Type defaultContainer) : base(defaultContainer)
        {
        }

        protected override void OnOffspringAdded(ItemBase item)
        {
            base.OnOffspringAdded(item);
            var symbolItem = item as SymbolItem;
            if(symbolItem != null)
            {
                symbolItem.InternalArtboard.SetItemsProcessor(this);
            }
        }
    }
}
