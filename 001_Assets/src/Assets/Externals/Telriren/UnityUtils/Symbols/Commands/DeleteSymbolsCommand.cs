/*
 * Deletes the instances of the given symbols through ConflictingSymbolsCommandBase. For each
 * instance, that base creates one ItemDeleteData via CreateInstanceAction and hands it the parent
 * data and the previous sibling. Each ItemDeleteData removes the instance data from its parent's
 * children and detaches any live workspace item. On undo it puts both back after the recorded
 * previous sibling.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class DeleteSymbolsCommand : ConflictingSymbolsCommandBase<DeleteSymbolsCommand.ItemDeleteData>
    {
        public DeleteSymbolsCommand(Workspace workspace, List<SymbolData> symbols) : base(
            workspace,
            symbols)
        {
        }

        protected override ItemDeleteData CreateInstanceAction(SymbolItemData itemData, ItemBaseData parent, ItemBaseData previous)
        {
            return new ItemDeleteData(itemData, parent, previous);
        }

        public class ItemDeleteData : ISymbolInstanceAction
        {
            private readonly SymbolItemData _data;
            private readonly ItemBaseData _parent;
            private readonly ItemBaseData _insertAfter;
            private readonly ItemBase _itemParent;

            public ItemDeleteData(SymbolItemData data, ItemBaseData parent, ItemBaseData insertAfter)
            {
                _data = data;
                _parent = parent;
                _insertAfter = insertAfter;
                // The live parent is captured now, before Execute detaches the item. It is null
                // when the data has no loaded item, and then undo restores only the data.
                _itemParent = _data.Item?.Parent;
            }

            public void Execute(Workspace workspace)
            {
                _parent.Children.Remove(_data);
                _data.Item?.RemoveFromParent();
            }

            public void Undo(Workspace workspace)
            {
                // The index follows the previous sibling, or is 0 when there was none. Example: a
                // previous sibling at index 2 gives index 3.
                var index = _insertAfter == null ? 0 : _parent.Children.IndexOf(_insertAfter) + 1;
                _parent.Children.Insert(index, _data);
                if (_itemParent != null)
                {
                    // The live item is reinserted at the same index as the data, which presumes
                    // the two child lists line up.
                    _itemParent.AddChildAt(_data.Item, index, false);
                }
            }

            public void Dispose()
            {
            }
        }
    }
}
