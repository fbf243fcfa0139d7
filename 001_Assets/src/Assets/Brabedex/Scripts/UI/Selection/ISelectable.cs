/*
 * Describes a selectable workspace element. Through its base interfaces it carries a RectTransform
 * and a Selectable reference. It adds selection and enabled flags, its item, a context menu, a
 * pointer test, and focus and enter actions.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.UI.ContextMenu;
using UnityEngine;
using Assets.Brabedex.Scripts.UI.Selection;

namespace Assets.Brabedex.Scripts.UI.Selection
{
    public interface ISelectable : IRectTransform, ISelectableProvider
    {
        bool IsSelected { get; set; }
        bool IsEnabled { get; set; }
        bool IsEditingBindings { set; }
        bool IsFullCoverSelect { get; }
        ItemBase Item { get; }
        bool StealChildFocus { get; }
        WorkspaceItemContextMenuBase ContextMenu { get; }
        bool ContainsMousePointer();
        void Focus();
        void Enter();
    }
}
