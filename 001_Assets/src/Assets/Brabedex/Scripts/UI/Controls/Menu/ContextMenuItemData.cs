/*
 * One entry of a context menu: its label, the action that a click runs, and the entries of its
 * submenu. A null entry in a menu's list stands for a separator.
 */
using System;
using System.Collections.Generic;

namespace Assets.Brabedex.Scripts.UI.Controls.Menu
{
    public class ContextMenuItemData
    {
        public string Name { get; }
        public Action Action { get; }
        public object Data { get; }
        public List<ContextMenuItemData> Children { get; } = new List<ContextMenuItemData>();
        public bool IsInteractable { get; set; } = true;

        public ContextMenuItemData(string name, Action action = null)
        {
            Name = name;
            Action = action;
        }

        public ContextMenuItemData(string name, object data)
        {
            Name = name;
            Data = data;
        }
    }
}
