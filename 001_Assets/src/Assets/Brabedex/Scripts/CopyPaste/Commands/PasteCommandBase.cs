/*
 * Pastes items in two passes over a list of per-item paste data: the first pass executes each
 * item's paste against the workspace, and the second restores what depends on the items, so it
 * runs only after every item has executed. Items come either from serialized data, each paired
 * with its entry in the workspace's copy-paste insert data, or from a subclass calling AddItem.
 * Undo walks the items in reverse, and disposal disposes every item.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.Serialization;

namespace Assets.Brabedex.Scripts.CopyPaste.Commands
{
    /// <summary>
    /// Pastes serialized items, each at its insert position, and selects them.
    /// </summary>
    public abstract class PasteCommandBase : Command, IPasteCommand
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this config is ready when the
        /// serialized constructor hands it to each item; it asks for each item's position inside
        /// its artboard to be restored.
        /// </summary>
        protected readonly DeserializationConfig DeserializationConfig = new DeserializationConfig
        {
            RestorePositionInArtboard = true
        };

        private readonly List<PasteItemData> _items = new List<PasteItemData>();

        protected PasteCommandBase(Workspace workspace) : base(workspace)
        {
        }

        protected PasteCommandBase(Workspace workspace, List<ISerializedItemData> items) : base(workspace)
        {
            // Insert data is read once, when the command is built, and each serialized item looks
            // up its own entry in it.
            var insertData = workspace.CopyPaste.GetInsertData();
            foreach (var item in items)
            {
                AddItem(new PasteItemData(item, insertData.Get(item), DeserializationConfig));
            }
        }

        protected void AddItem(PasteItemData item)
        {
            _items.Add(item);
        }

        public List<ItemBase> GetPastedItems()
        {
            return _items.Select(i => i.PastedItem).ToList();
        }

        protected override void DoExecute()
        {
            foreach (var item in _items)
            {
                item.Execute(Workspace);
            }
            foreach (var item in _items)
            {
                // Runs after every item has executed, and receives the same WasUndone flag that
                // decides selection below.
                item.RestoreItemsDependent(Workspace, WasUndone);
            }
            if (!WasUndone)
            {
                // Selects the pasted items only while WasUndone is false.
                Workspace.Selection.SelectItems(GetPastedItems().Select(i => i.Selectable).ToList());
            }
        }

        protected override void DoUndo()
        {
            // Undoes in reverse of the order in which the items were executed.
            for (var i = _items.Count - 1; i >= 0; i--)
            {
                _items[i].Undo(Workspace);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Each item's paste data is disposed after the base, whatever the value of disposing.
            foreach (var item in _items)
            {
                item.Dispose();
            }
        }
    }
}
