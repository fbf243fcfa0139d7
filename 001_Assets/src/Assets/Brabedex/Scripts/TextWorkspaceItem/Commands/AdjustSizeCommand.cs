/*
 * Undoable command that sizes each selected text item to fit its text; other selected items are
 * skipped by OfType. The items and their current sizes are captured when the command is
 * constructed, so execute and undo act on the same list, and undo resizes each item back, by
 * index, to the size captured then.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;
using UnityEngine;

namespace Assets.Brabedex.Scripts.TextWorkspaceItem.Commands
{
    /// <summary>
    /// Makes each selected text item as large as its text.
    /// </summary>
    public class AdjustSizeCommand : Command
    {
        private readonly List<TextItem> _items;
        private readonly List<Vector2> _oldSizes;

        public AdjustSizeCommand(Workspace workspace) : base(workspace)
        {
            _items = workspace.Selection.SelectedItems.Select(s => s.Item).OfType<TextItem>().ToList();
            _oldSizes = _items.Select(i => i.SizeAbs).ToList();
        }

        protected override void DoExecute()
        {
            foreach (var item in _items)
            {
                item.Resize(item.GetAdjustedSize());
            }
        }

        protected override void DoUndo()
        {
            for (var i = 0; i < _items.Count; i++)
            {
                _items[i].Resize(_oldSizes[i]);
            }
        }
    }
}
