/*
 * Duplicates the workspace's root items. Each root is serialized right away into a
 * DuplicateItemData with an insert position under its own parent. All of them share one
 * DeserializationConfig, in which artboard position restoring is turned off. An optional
 * DragCommand, attached after construction, runs after the base execute and is undone before the
 * base undo.
 */
using System.Collections.Generic;
using Brabedex.Scripts.Commands;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.CopyPaste.Commands
{
    public class DuplicateCommand : PasteCommandBase
    {
        public readonly List<DuplicateItemData> Duplicates = new List<DuplicateItemData>();

        public Command DragCommand = null;

        public DuplicateCommand(Workspace workspace) : base(workspace)
        {
            // This must be set before the loop, because every DuplicateItemData is built with this
            // same config object.
            DeserializationConfig.RestorePositionInArtboard = false;
            List<ItemBase> rootItems = GroupingUtil.GetRootItems(workspace);

            // Insert positions come from one object built over all roots, so copies that share a
            // parent are placed together.
            var insertData = new DuplicateInsertData(workspace, rootItems);

            foreach (ItemBase item in rootItems)
            {
                InsertPosition insertPosition = insertData.GetInsertPosition(item.Parent);
                var duplicate = new DuplicateItemData(item, insertPosition, DeserializationConfig);
                Duplicates.Add(duplicate);
                AddItem(duplicate);
            }
        }

        protected override void DoExecute()
        {
            base.DoExecute();

            DragCommand?.Execute();
        }

        protected override void DoUndo()
        {
            DragCommand?.Undo();

            base.DoUndo();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            DragCommand?.Dispose();
        }
    }
}
